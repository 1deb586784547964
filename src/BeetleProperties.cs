/// <summary>
/// Holds the state of one walk over the grid: its start point and direction, its current and next
/// steps, and the two sides' ids. The constructor sets the current values to the start values and
/// uses the attacker's id as the starting id; the next values and Position are left unset.
/// </summary>
public class BeetleProperties
{
    public bool Invert;
    public bool IsInvertStart;
    public Point2Int EndPivotInFrontOfInvert;

    public BeetleProperties(Point2Int startPivot, Directional startDirection, int attackerCsid, int defenderCsid)
    {
        StartPivot = startPivot;
        StartDirection = startDirection;
        AttackerCsid = attackerCsid;
        DefenderCsid = defenderCsid;
        StartCsid = attackerCsid;
        CurrentPivot = StartPivot;
        CurrentDirection = StartDirection;
        CurrentCsid = StartCsid;
    }

    public Point2Int StartPivot;
    public Point2Int CurrentPivot;
    public Point2Int NextPivot;

    public Directional StartDirection;
    public Directional CurrentDirection;
    public Directional NextDirection;

    public int AttackerCsid;
    public int DefenderCsid;

    public int StartCsid;
    public int CurrentCsid;
    public int? NextCsid;
    public BeetlePosition Position;
}
