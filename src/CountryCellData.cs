
/// <summary>
/// Holds one grid cell position, assigned by the constructor.
/// </summary>
public class CountryCellData
{
    public Point2Int  Position;


    public
    CountryCellData( Point2Int pos )
    {
        Position = pos;
    }
}
