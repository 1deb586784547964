/// <summary>
/// None or one of four compass directions; None is the default value.
/// </summary>
public enum Directional
{
    None,
    North,
    South,
    West,
    East
}
