using ProtoBuf;

/// <summary>
/// Saved row and column pair (map size, rock and fort pivots, rock cells), compared by value. A
/// struct, so an unset field is (0, 0) like Zero.
/// </summary>
[ProtoContract]
public struct Point2Int : IHasSameValues
{
    public static readonly Point2Int Zero = new Point2Int(0, 0);

    [ProtoMember(1)]
    public readonly int row;
    [ProtoMember(2)]
    public readonly int column;

    public Point2Int(int row, int column)
    {
        this.row = row;
        this.column = column;
    }

    public bool HasSameValues(IHasSameValues a)
    {
        Point2Int b = (Point2Int)a;
        return row == b.row && column == b.column;
    }

    public static bool operator ==(Point2Int a, Point2Int b)
    {
        return a.row == b.row && a.column == b.column;
    }

    public static bool operator !=(Point2Int a, Point2Int b)
    {
        return !(a == b);
    }

    public override bool Equals(object obj)
    {
        return obj is Point2Int && this == (Point2Int)obj;
    }

    public override int GetHashCode()
    {
        return (row * 397) ^ column;
    }

    public override string ToString()
    {
        return "(" + row + ", " + column + ")";
    }
}
