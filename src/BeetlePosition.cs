/*
 * Builds a new lookup on each call from each of the four directions to a grid step and a pair of
 * side directions. In every entry the attacker direction is the key turned clockwise (North to
 * East, East to South), and the defender direction is its opposite.
 */
using System.Collections.Generic;

public class BeetlePosition
{
    public GridPoint2 DirectionPivot;
    public Directional DirectionAttacker;
    public Directional DirectionDefender;

    public static Dictionary<Directional, BeetlePosition> GetPositions()
    {
        var positions = new Dictionary<Directional, BeetlePosition>();
        positions.Add(Directional.North, new BeetlePosition { DirectionPivot = GridPoint2.NEXT_ROW, DirectionAttacker = Directional.East, DirectionDefender = Directional.West });
        positions.Add(Directional.South, new BeetlePosition { DirectionPivot = GridPoint2.PREV_ROW, DirectionAttacker = Directional.West, DirectionDefender = Directional.East });
        positions.Add(Directional.West, new BeetlePosition { DirectionPivot = GridPoint2.PREV_COLUMN, DirectionAttacker = Directional.North, DirectionDefender = Directional.South });
        positions.Add(Directional.East, new BeetlePosition { DirectionPivot = GridPoint2.NEXT_COLUMN, DirectionAttacker = Directional.South, DirectionDefender = Directional.North });
        return positions;
    }
}
