/// <summary>
/// Value comparison for types that keep reference equality.
/// </summary>
public interface IHasSameValues
{
    bool HasSameValues(IHasSameValues other);
}
