/// <summary>
/// GUI modes, Off first so an unset value means Off.
/// </summary>
public enum GuiStates
{
    Off,
    Play,
    War,
    GameEnd
}
