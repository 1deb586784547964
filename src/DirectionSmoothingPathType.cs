/// <summary>
/// Center asks a smoothing builder for the whole outline; the others for the edge piece shared
/// with a neighbour.
/// </summary>
public enum DirectionSmoothingPathType
{
    Center,
    NorthSouthWest,
    NorthSouthEast,
    EastNorthWest,
    EastSouthWest,
    SouthNorthEast,
    SouthNorthWest,
    WestSouthEast,
    WestNorthEast
}
