/// <summary>
/// How a game ended. Saved in level triggers, so the order is fixed.
/// </summary>
public enum MarkEndType
{
    Defeat,
    Victory,
    MissionCompleted,
    Timeout
}
