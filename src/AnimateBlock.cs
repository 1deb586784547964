/*
 * Describes the rectangular map region in which one war between an attacker land and a defender
 * land is animated. Both constructors pass the defender cells to Init. Init stores the ids and
 * wave indexes and finds the cells' bounding rows and columns. It then widens that box by one cell
 * on each side, clipped to the map size from Game.MapCore, and derives the animation grid size
 * from the widened box. Joint pairs two grid positions.
 */
using System.Collections.Generic;
using UnityEngine;

public class Joint
{
    public GridPoint2 MasterPos;

    public GridPoint2 NeighbourPos;

    /// <summary>
    /// Compares without regard to order, so a joint from A to B matches the pair (B, A) as well as
    /// (A, B).
    /// </summary>
    public bool HasSamePos(GridPoint2 pos1, GridPoint2 pos2)
    {
        return MasterPos.Equals(pos1) && NeighbourPos.Equals(pos2) ||
            MasterPos.Equals(pos2) && NeighbourPos.Equals(pos1);
    }
}

/// <summary>
/// Объемный блок, в котором проигрывается одна война
/// </summary>
public class AnimateBlock
{
    public AnimateBlock(int attackerLandId,
                        int defenderLandId,
                        List<GridPoint2> defenderCellList,
                        List<int> waveIndexes)
    {
        // The list is copied into an array, so later changes to the caller's list do not reach
        // this block.
        Init(attackerLandId, defenderLandId, defenderCellList.ToArray(), waveIndexes);
    }
    public AnimateBlock(int attackerLandId,
                        int defenderLandId,
                        GridPoint2[] defenderCellArray,
                        List<int> waveIndexes)
    {
        Init(attackerLandId, defenderLandId, defenderCellArray, waveIndexes);
    }

    public int MinColumn { get; private set; }

    public int MaxColumn { get; private set; }

    public int MinRow { get; private set; }

    public int MaxRow { get; private set; }

    /// <summary>
    /// Расширеные координаты области проигрывания анимации. MinColumn минус 1 и Max column
    /// плюс 1.
    /// </summary>
    public int BlockColumnMin { get; private set; }
    
    public int BlockColumnMax { get; private set; }

    /// <summary>
    /// Расширеные координаты области проигрывания анимации. MinRow минус 1 и Max row
    /// плюс 1.
    /// </summary>
    public int BlockRowMin { get; private set; }
    
    public int BlockRowMax { get; private set; }

    /// <summary>
    /// Must hold at least one cell, because Init reads element 0 before checking the length.
    /// </summary>
    public GridPoint2[] DefenderCellArray { get; private set; }

    public List<int> WaveIndexes { get; private set; }

    public Point2Int AnimMapSize { get; private set; }

    public int DefenderLandId { get; private set; }

    public int AttackerLandId { get; private set; }


    /// <summary>
    /// Both constructors end here, so bounds and AnimMapSize are computed once and never change
    /// afterwards.
    /// </summary>
    private void Init(int attackerLandId,
                      int defenderLandId,
                      GridPoint2[] defenderCellArray,
                      List<int> waveIndexes)
    {
        AttackerLandId = attackerLandId;
        DefenderLandId = defenderLandId;
        DefenderCellArray = defenderCellArray;
        WaveIndexes = waveIndexes;

        // The first cell seeds both the minimum and the maximum. The loop then only widens them,
        // starting at index 1.
        MaxRow = MinRow = DefenderCellArray[0].row;
        MaxColumn = MinColumn = DefenderCellArray[0].column;
        for (int i = 1; i < DefenderCellArray.Length; i++)
        {
            if (MaxRow < DefenderCellArray[i].row)
            {
                MaxRow = DefenderCellArray[i].row;
            }
            else if (MinRow > DefenderCellArray[i].row)
            {
                MinRow = DefenderCellArray[i].row;
            }
            if (MaxColumn < DefenderCellArray[i].column)
            {
                MaxColumn = DefenderCellArray[i].column;
            }
            else if (MinColumn > DefenderCellArray[i].column)
            {
                MinColumn = DefenderCellArray[i].column;
            }
        }


        // Clamping keeps the one-cell margin inside the map. For example, if MinColumn is 0,
        // BlockColumnMin stays 0 instead of becoming -1.
        BlockColumnMin = Mathf.Max(MinColumn - 1, 0);
        BlockColumnMax = Mathf.Min(MaxColumn + 1, Game.MapCore.Size.column - 1);
        BlockRowMin = Mathf.Max(MinRow - 1, 0);
        BlockRowMax = Mathf.Min(MaxRow + 1, Game.MapCore.Size.row - 1);

        // Sizes are inclusive, hence the +1. For example, rows 3..5 widen to 2..6, which gives 5
        // rows.
        AnimMapSize = new Point2Int(BlockRowMax - BlockRowMin + 1, BlockColumnMax - BlockColumnMin + 1);
    }
}
