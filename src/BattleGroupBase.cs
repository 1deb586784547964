/*
 * Tracks one attacking group between two countries: who attacks whom, the cell the attack is aimed
 * at, its soldier totals and losses, and its attack and defense icons. The setters for soldiers
 * and pivot and each kill method end in RefreshLocalVariables, which recomputes alive soldiers and
 * attack power so those derived values stay in step. InitList must run before the pooled lists are
 * used, and DestroyCtrl hands them back to the pools. Subclasses supply the icon, view and rock
 * drawing.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using UnityEngine;

/// <summary>
/// The ProtoInclude tags 10 and 11 identify the subclass in serialized data, so changing them makes
/// data written earlier load as the wrong type.
/// </summary>
[ProtoContract]
[ProtoInclude(10, typeof(WarGroup))]
[ProtoInclude(11, typeof(RebelGroup))]
public abstract class BattleGroupBase
{
    public readonly LandscapeCountryCtrl Attacker;
    public readonly LandscapeCountryCtrl Defender;
    public readonly int AttackerLandId;
    public readonly int DefenderLandId;

    // Какие клетки были захвачены этим отрядом
    public List<GridPoint2> CapturedCellList;
    public List<List<GridPoint2>> BordersList { get; protected set; }

    public GridPoint2 AttackPivot { get; protected set; }
    public int TotalSoldierCount { get; protected set; }
    public int AliveSoldierCount { get; protected set; }
    public int AttackPower { get; protected set; }

    public int KilledSoldierCountByCross { get; protected set; }
    public int KilledSoldierCountByFort { get; protected set; }
    public int KilledSoldierCountBySword { get; protected set; }
    public int KilledDefenderSoldierCountBySword { get; protected set; }

    // Индексы по которым в нашей очереди можем обнаружить что на экран вышла наша волна
    public List<int> WaveIndexList;
    public int MustBeCapturedTerritorySize;

    #region Init
    protected BattleGroupBase(int atkLandId, int defLandId)
    {
        Attacker = Game.World.GetCountry(atkLandId, true);
        // The land ids are read from the countries that GetCountry returns, not copied from the
        // arguments.
        AttackerLandId = Attacker.LandId;
        Defender = Game.World.GetCountry(defLandId, true);
        DefenderLandId = Defender.LandId;
        BordersList = new List<List<GridPoint2>>();
    }

    public void InitList()
    {
        // Both lists come from shared pools and go back in DestroyCtrl; until this runs
        // CapturedCellList is null, which DestroyCtrl treats as never initialized.
        CapturedCellList = Game.Static.ListPool.Pop<GridPoint2>();
        WaveIndexList = Tool.Collection.PopListInt();
    }

    public abstract void SetAttackIcon(int value);
    public abstract void DestroyAttackIcon();
    #endregion

    #region Defense
    private IconDefense _iconDefense;

    public void InitDefenseIcon(int value)
    {
        // A second call without DestroyDefenseIcon is logged as an error, and the old icon
        // reference is then overwritten.
        if (_iconDefense != null)
        {
            LogUtils.Wtf();
        }

        Vector2 pos = Vector2.zero;
        var defPivots = Defender.IsNeighbour(AttackerLandId) ? Defender.GetBorderList(AttackerLandId) : Defender.GetBorderList();
        // Sorts border cells from nearest to farthest by squared distance to AttackPivot, so
        // squared distances 30, 4, 16 become 4, 16, 30.
        defPivots.Sort((a, b) => Comparer<float>.Default.Compare(Tool.Math.DistanceSqr(AttackPivot, a), Tool.Math.DistanceSqr(AttackPivot, b)));

        // If the farthest cell is beyond 25, the icon goes on the nearest cell beyond 25 (30 in
        // the example, skipping 4 and 16); otherwise every cell is close and the farthest one is
        // used.
        if(Tool.Math.DistanceSqr(AttackPivot, defPivots[defPivots.Count - 1]) > 25f)
        {
            for(int i = 0; i < defPivots.Count; ++i)
            {
                if (Tool.Math.DistanceSqr(AttackPivot, defPivots[i]) > 25f)
                {
                    pos = Tool.Convert.GetVector2(defPivots[i]);
                    break;
                }
            }
        }
        else
        {
            pos = Tool.Convert.GetVector2(defPivots[defPivots.Count - 1]);
        }

        var go = Game.MapDrawer.Icon.CreateDefenseIconForZoom(pos);
        // If no icon object is created, _iconDefense stays null and UpdateUiDefense does nothing.
        if (go == null)
        {
            return;
        }
        Game.CanvasWorldSpace.AddDefenseIcon(go);

        _iconDefense = go.GetComponent<IconDefense>();
        UpdateUiDefense(value);
    }

    public void UpdateUiDefense(int value)
    {
        if (_iconDefense != null)
        {
            _iconDefense.Count.text = string.Empty + value;
        }
    }
    #endregion

    #region Change AttackPivot, TotalSoldiers
    public virtual void SetAttackPivot(GridPoint2 pivot)
    {
        // A pivot change outside these states is logged but still applied.
        if (Game.Fsm.State != GameStates.PlayerMove && Game.Fsm.State != GameStates.AiMove && Game.Fsm.State != GameStates.War)
        {
            LogUtils.Wtf("GameStates=" + Game.Fsm.State + " must be PlayerMove, AiMove, War");
        }

        AttackPivot = pivot;
        // The pivot is stored first because RefreshRockIcon reads AttackPivot; the view is moved
        // last.
        RefreshLocalVariables();
        RefreshRockIcon();
        SetViewPivotInner(pivot);
    }

    public virtual void SetSoldiers(int value)
    {
        // Only the difference goes to the attacker's pool: a total of 10 set to 15 adds 5, and set
        // to 7 removes 3.
        var diff = value - TotalSoldierCount;
        if (diff > 0)
        {
            Attacker.Resources.AddAttackSoldiers(diff);
        }
        else
        {
            Attacker.Resources.RemoveAttackSoldiers(-diff);
        }

        TotalSoldierCount = value;
        RefreshLocalVariables();
    }

    public void ProcessAttackResult()
    {
        // Reports the group size and its losses (total minus alive) to the attacker, then zeroes
        // the total.
        Attacker.Resources.ProcessAttackResult(TotalSoldierCount, TotalSoldierCount - AliveSoldierCount);
        TotalSoldierCount = 0;
    }
    #endregion

    #region Kill soldier
    public void KillSoldiersByCross(int atkPower)
    {
        // A hit at least as strong as AttackPower kills every alive soldier. A weaker hit kills a
        // proportional share but leaves at least one: alive 10, power 20, hit 5 gives
        // (int)(10*5/20) = 2. Each call replaces this source's count instead of adding to it.
        KilledSoldierCountByCross = atkPower >= AttackPower ? AliveSoldierCount : Math.Min(AliveSoldierCount - 1, (int)(AliveSoldierCount * (float)atkPower / AttackPower));
        RefreshLocalVariables();
    }

    public void KillSoldiersByFort(int atkPower)
    {
        // Uses the same rule as KillSoldiersByCross, stored for the fort source.
        KilledSoldierCountByFort = atkPower >= AttackPower ? AliveSoldierCount : Math.Min(AliveSoldierCount - 1, (int)(AliveSoldierCount * (float)atkPower / AttackPower));
        RefreshLocalVariables();
    }

    public void KillSoldiersBySword(int atkPower, int killedDefenderSoldierCount)
    {
        // Defender losses are only stored here; they do not change this group's alive count.
        KilledDefenderSoldierCountBySword = killedDefenderSoldierCount;
        KilledSoldierCountBySword = atkPower >= AttackPower ? AliveSoldierCount : Math.Min(AliveSoldierCount - 1, (int)(AliveSoldierCount * (float)atkPower / AttackPower));
        RefreshLocalVariables();
    }
    #endregion

    #region Destroy
    public virtual void DestroyCtrl()
    {
        DestroyAttackIcon();
        DestroyDefenseIcon();

        // A null list means InitList never ran, so nothing goes back to the pools; soldiers still
        // in the group at that point are logged unless the level is closing.
        if(CapturedCellList == null)
        {
            if (Game.Fsm.State != GameStates.CloseLevel && TotalSoldierCount > 0)
            {
                LogUtils.Wtf();
            }
            return;
        }

        Game.Static.ListPool.Push<GridPoint2>(ref CapturedCellList);
        for (int i = 0; i < BordersList.Count; ++i)
        {
            var list = BordersList[i];
            // Each border list goes back to the pool through a local copy, and the outer list is
            // then cleared so no returned list stays reachable.
            Game.Static.ListPool.Push<GridPoint2>(ref list);
        }
        BordersList.Clear();
        Tool.Collection.PushListInt(ref WaveIndexList);
    }
    public void DestroyDefenseIcon()
    {
        if (_iconDefense == null)
        {
            return;
        }

        // The icon object goes back to the pool instead of being destroyed.
        Game.Static.GameObjectPool.Push(_iconDefense.gameObject);
        _iconDefense = null;
    }

    protected abstract void CreateView();
    protected abstract void SetViewPivotInner(GridPoint2 pivot);
    #endregion

    #region RockIcon
    private bool _drawRockIcon;

    private void RefreshRockIcon()
    {
        var cell = Game.MapCore.GetMapCell(AttackPivot);
        var lrlList = cell.GetLandscapeCtrlList<LandscapeRockCtrl>();
        var draw = lrlList.Count > 0;
        // DrawRockIcon runs only when the state changes; the flag starts false, so a first pivot
        // without rock draws nothing.
        if (_drawRockIcon == draw)
        {
            return;
        }
        _drawRockIcon = draw;

        DrawRockIcon(_drawRockIcon);
    }

    protected abstract void DrawRockIcon(bool isActive);
    #endregion

    #region For Debugging
    public override string ToString()
    {
        return string.Concat("AttLandId=", AttackerLandId, " DefLandId=", DefenderLandId,
            " TotalSoldier=", TotalSoldierCount, " AliveSoldier=", AliveSoldierCount, " AttackPower=", AttackPower,
            " KillSolByCross=", KilledSoldierCountByCross, " KillSolByFort=", KilledSoldierCountByFort, " KillSolBySword=", KilledSoldierCountBySword, " KillDefSolBySword=", KilledDefenderSoldierCountBySword,
            " MustBeCapturedSize=", MustBeCapturedTerritorySize);
    }
    #endregion

    #region Helpers
    private void RefreshLocalVariables()
    {
        // Alive is the total minus all three kill sources, so 20 - 3 - 2 - 5 = 10; attack power is
        // then recomputed from this updated state.
        AliveSoldierCount = TotalSoldierCount - KilledSoldierCountByCross - KilledSoldierCountByFort - KilledSoldierCountBySword;
        Tool.DataIntegrity.CheckPositive(AliveSoldierCount);
        AttackPower = Attacker.GetAttackPower(this);
    }
    #endregion
}
