/// <summary>
/// Two kinds of declaration between sides: War (the default) or Peace.
/// </summary>
public enum DeclareType
{
    War,
    Peace
}
