/// <summary>
/// Intro background; Black comes first so an unset value is a valid one.
/// </summary>
public enum IntroType
{
    Black,
    WindowFrameBackground
}
