/// <summary>
/// Map size and country count choice. GuiMsPanelCustomGame casts its radio button index to it, so
/// the order is the buttons' order.
/// </summary>
public enum Size
{
    Small,
    Medium,
    Large
}
