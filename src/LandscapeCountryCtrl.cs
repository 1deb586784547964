/*
 * Runs one country's turn on the landscape map: its AI choices, its forts, and how it defends its
 * land when enemy battle groups attack. Each turn the caller must run the five Tick methods in a
 * fixed order (AI, attack result, declare war, declare peace, economy), which hand work to the
 * CountryPolicy and CountryResources objects built in Init. ProcessAttackForLand either pushes an
 * attack back or lets each group take cells in growing waves out from its attack point. Captured
 * cells are marked in the MapCore buffer map, which the capture helpers read and
 * ProcessAttackForLand clears once the capture is done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LandscapeCountryCtrl : LandscapeLandCtrl
{
    /// <summary>
    /// The Tick phase expected next; as an enum field it starts at Ai, so the first call must be
    /// TickAi.
    /// </summary>
    private State _debugNextState;
    /// <summary>
    /// Each Tick method checks that its own phase is the expected one, then points to the next,
    /// forming the cycle Ai → AttackResult → DeclareWar → DeclarePeace → Economy → Ai.
    /// </summary>
    private enum State
    {
        Ai,
        AttackResult,
        DeclareWar,
        DeclarePeace,
        Economy,
    }

    private LandscapeCountryData _data;
    private int _dataSoldierAttack;

    public LandscapeCountryCtrl(LandscapeData data)
        : base(data)
    {
        // A null argument passes the cast and reaches the check below, while data of another
        // LandscapeData type throws at the cast itself.
        _data = (LandscapeCountryData)data;
        if (null == _data)
            throw new ArgumentNullException("data");
    }

    public byte CountryId { get { return ((LandscapeCountryData)LandscapeData).CountryId; } }
    public override string LandName { get { return Constants.GetCountryName(CountryId); } }
    public Color Color { get { return Constants.GetCountryColor(CountryId); } }
    public CountryResources Resources { get; private set; }
    public CountryPolicy Policy { get; private set; }
    public string DebugInfo { get; private set; }
    public int CapturedCount { get; private set; }
    public List<LandscapeFortCtrl> FortCtrls { get; private set; }

    public override string ToString()
    {
        return base.ToString() + " CountryId=" + ((LandscapeCountryData)LandscapeData).CountryId;
    }

    public bool IsDead()
    {
        // A country counts as dead as soon as either its land count or its population reaches
        // zero.
        return 0 == Resources.Get_Cs_Land() || 0 == Resources.Get_Cs_Population();
    }

    //======================================================================
    // ~ Ticks ~~~
    //======================================================================
    public void TickAi()
    {
        // A call out of phase is only logged through LogUtils.Wtf; the tick still runs.
        if (State.Ai != _debugNextState)
            LogUtils.Wtf(_debugNextState);
        _debugNextState = State.AttackResult;

        // The cycle advances even when the AI is switched off, so the phase order stays valid.
        if (Constants.AI_ENABLED)
            ProcessAi();
    }

    public void TickAttackResult()
    {
        if (State.AttackResult != _debugNextState)
            LogUtils.Wtf(_debugNextState);
        _debugNextState = State.DeclareWar;
        Policy.ProcessAttackResult();
    }
    public void TickDeclareWar()
    {
        if (State.DeclareWar != _debugNextState)
            LogUtils.Wtf(_debugNextState);
        _debugNextState = State.DeclarePeace;
        Policy.ProcessDeclareWar();
    }
    public void TickDeclarePeace()
    {
        if (State.DeclarePeace != _debugNextState)
            LogUtils.Wtf(_debugNextState);
        _debugNextState = State.Economy;
        Policy.ProcessDeclarePeace();
    }
    public void TickEconomy()
    {
        if (State.Economy != _debugNextState)
            LogUtils.Wtf(_debugNextState);
        _debugNextState = State.Ai;
        // The economy runs before the forts take their turn, and the debug text is rebuilt
        // afterwards so it shows the values after the turn.
        Resources.ProcessEconomy();

        for (int i = 0; i < FortCtrls.Count; i++)
            FortCtrls[i].Turn();

        RefreshDebugString();
    }

    //======================================================================
    // Relation
    //======================================================================
    public void RemoveRelationship(int cid)
    {
        // Only the first entry for that land id is removed; the loop stops right after the
        // removal.
        for (int i = 0; i < _data.RelationshipArray.Length; ++i)
            if (_data.RelationshipArray[i].LandId == cid)
            {
                Tool.Collection.RemoveAt(ref _data.RelationshipArray, i);
                break;
            }
    }

    /// <summary>
    /// Groups each fort under attack: a group counts for a fort when its attack power is positive
    /// and its attack pivot is in that fort's attack range. One group can be listed under several
    /// forts, and the dictionary is made only on the first match, so result stays null and the
    /// method returns false when no group qualifies.
    /// </summary>
    public bool TryGetAttackerWarGroupListByFort(List<WarGroup> wgList, out Dictionary<LandscapeFortCtrl, List<WarGroup>> result)
    {
        result = null;
        for (int i = 0; i < FortCtrls.Count; i++)
        {
            var fortCtrl = FortCtrls[i];
            for (int j = 0; j < wgList.Count; j++)
            {
                if (0 >= wgList[j].AttackPower || false == fortCtrl.InRangeOfAttack(wgList[j].AttackPivot))
                    continue;

                if (null == result)
                    result = new Dictionary<LandscapeFortCtrl, List<WarGroup>>();

                if (false == result.ContainsKey(fortCtrl))
                    result.Add(fortCtrl, new List<WarGroup>());
                result[fortCtrl].Add(wgList[j]);
            }
        }
        return null != result;
    }

    public void RefreshNeighbours()
    {
        for (int i = 0; i < _data.RelationshipArray.Length; ++i)
            if (false == IsNeighbour(_data.RelationshipArray[i].LandId))
                if (false == _data.RelationshipArray[i].Peace)
                {
                }
    }

    public void RefreshSaveData()
    {
        var data = (LandscapeCountryData)LandscapeData;
        // Writes the map line data built from the current land list into the save data, so it must
        // run after the land changes and before saving.
        data.MapLineDataArray = Tool.Country.GetMapLineDataArray(GetLandList());
    }

    public override void Init()
    {
        base.Init();
        // Resources must exist before Policy, which takes it as an argument, and before
        // RefreshDebugString, which reads it.
        Resources = new CountryResources(this, _data);
        Policy = new CountryPolicy(this, _data, Resources);
        // The fort list is created before InitForts fills it and before anything reads it in a
        // tick.
        FortCtrls = new List<LandscapeFortCtrl>();
        RefreshDebugString();

        InitForts();
    }

    public override void DestroyCtrl()
    {
        // Forts are torn down first, then the helper objects and the base; _data is cleared last
        // because the steps before it may still read it.
        for (int i = 0; i < FortCtrls.Count; i++)
            FortCtrls[i].DestroyCtrl();

        Resources.DestroyCtrl();
        Policy.DestroyCtrl();
        base.DestroyCtrl();
        _data = null;
    }

    /// <summary>
    /// Starts from a multiplier of 1 and raises it to the largest AttackPowerMultiplier among forts
    /// whose range covers the group's pivot, then divides by the pivot cell's rock defence
    /// coefficient when that is positive. Example: 100 alive soldiers, best fort multiplier 1.5 and
    /// rock coefficient 2 give (int)(100 × 1.5 × 0.5) = 75.
    /// </summary>
    public int GetAttackPower(BattleGroupBase battleGroup)
    {
        float mult = 1f;
        for (int i = 0; i < FortCtrls.Count; i++)
        {
            if (FortCtrls[i].InRangeOfAttack(battleGroup.AttackPivot))
                mult = Math.Max(mult, FortCtrls[i].AttackPowerMultiplier);
        }

        var attCell = Game.MapCore.GetMapCell(battleGroup.AttackPivot.index);
        float rockMult = (0f < attCell.RockDefenseCoef) ? (1f / attCell.RockDefenseCoef) : 1f;
        return (int)(battleGroup.AliveSoldierCount * mult * rockMult);
    }

    /// <summary>
    /// Adds a fort from ready-made data: the controller is built, set to building and initialised
    /// first, then the data is appended to the saved array.
    /// </summary>
    public void CreateFort(LandscapeFortData fortData)
    {
        if (null == _data.FortDataArray)
            _data.FortDataArray = new LandscapeFortData[0];

        CreateFortCtrl(fortData);

        Tool.Collection.Add(ref _data.FortDataArray, fortData);
    }

    public void CreateFort(GridPoint2 pivot, string configId)
    {
        // The pivot should lie in this country's land; if not, LogUtils.Wtf is called with the
        // land that owns it.
        if (Game.MapCore.GetLandId(pivot) != LandId)
            LogUtils.Wtf("You cannot create a Fort. "+ pivot + " belongs to " + Game.World.GetLandCtrl(Game.MapCore.GetLandId(pivot)).LandName); 

        if (null == _data.FortDataArray)
            _data.FortDataArray = new LandscapeFortData[0];

        // New fort data starts with Building set, so the fort begins under construction.
        var fortData = LandscapeFortCtrl.CreateFortData(pivot, configId);
        fortData.Building = true;
        CreateFortCtrl(fortData);

        Tool.Collection.Add(ref _data.FortDataArray, fortData);
    }

    public void DestroyAndRemoveFort(LandscapeFortCtrl fortCtrl)
    {
        // Removes the controller from the list by SystemId, then the matching entry from the saved
        // data, and destroys the controller last.
        Tool.Collection.Remove(FortCtrls, fortCtrl.SystemId, true);

        for (int i = 0; i < _data.FortDataArray.Length; i++)
            if (_data.FortDataArray[i].SystemId == fortCtrl.SystemId)
                Tool.Collection.RemoveAt(ref _data.FortDataArray, i);

        fortCtrl.DestroyCtrl();
    }
    /// <summary>
    /// Linear search by pivot cell; returns null when no fort of this country stands there.
    /// </summary>
    public LandscapeFortCtrl GetFort(GridPoint2 pivot)
    {
        for (int i = 0; i < FortCtrls.Count; i++)
            if (FortCtrls[i].Pivot == pivot)
                return FortCtrls[i];
        return null;
    }

    private void InitForts()
    {
        // Saved forts are not restored while Constants.UPDATE_VERSION_1_0 is set, and there are
        // none to restore when the array is null.
        if (Constants.UPDATE_VERSION_1_0)
            return;

        if (null == _data.FortDataArray)
            return;

        for (int i = 0; i < _data.FortDataArray.Length; i++)
            InitFortCtrl(_data.FortDataArray[i]);
    }
    private void InitFortCtrl(LandscapeFortData fortData)
    {
        // Loaded forts are only initialised, while CreateFortCtrl also calls StartBuilding before
        // Init for new ones.
        var fortCtrl = new LandscapeFortCtrl(fortData, this);
        fortCtrl.Init();
        FortCtrls.Add(fortCtrl);
    }
    private void CreateFortCtrl(LandscapeFortData fortData)
    {
        var fortCtrl = new LandscapeFortCtrl(fortData, this);
        fortCtrl.StartBuilding();
        fortCtrl.Init();
        FortCtrls.Add(fortCtrl);
    }

    //======================================================================
    // ~ View ~~~
    //======================================================================
    protected override string ViewPrefabPathInRes { get { return "Prefabs/LandscapeCountryView"; } }

    //======================================================================
    // War ~~~
    //======================================================================
    public void ProcessAttackForLand(params BattleGroupBase[] groupArray)
    {
        // ++ Attack Result ----------------
        var defenderPower = GetDefenderPower();
        // Defender power is the country's free soldiers, the same count GetKilledDefenderCount
        // caps losses with.
        Tool.DataIntegrity.CheckPositive(defenderPower);
        int attackPowerTotal = 0;
        for (int i = 0; i < groupArray.Length; ++i)
            attackPowerTotal += groupArray[i].AttackPower;

        // The attack is resolved in two stages: if the defenders are at least as strong as all
        // attackers together the attack is repulsed; otherwise each group's surviving soldiers set
        // how many cells it must take.
        SendLogWarInfoOfBattleGroups(groupArray, "--- ProcessAttackForLand (" + LandName + ") ---");

        if (ToRepulseAttack(groupArray, defenderPower, attackPowerTotal))
            return;

        int territoryCaptureTotal = 0;
        ToCaptureTerritory(groupArray, defenderPower, attackPowerTotal, ref territoryCaptureTotal);

        // CapturedCount collects every cell taken in this attack, by ToCaptureCell and
        // CaptureBonusCells.
        CapturedCount = 0;

        bool exit = false;
        // Each pass takes one cell per group that still has work; the loop ends after a pass in
        // which no group took a cell.
        while (false == exit)
        {
            exit = true;
            for (int i = 0; i < groupArray.Length; ++i)
            {
                BattleGroupBase battleGroup = groupArray[i];

                // A group with no borders left has finished or was dropped in ToCaptureTerritory.
                if (0 == battleGroup.BordersList.Count)
                    continue;

                Tool.DataIntegrity.CheckGreaterThanZero(battleGroup.MustBeCapturedTerritorySize);

                // IsEmpty also moves the group to its next wave when its current front is used up.
                if (IsEmpty(battleGroup))
                    continue;

                exit = false;

                // The first cell of the current front is taken; ToCaptureCell then grows the
                // fronts from it.
                ToCaptureCell(battleGroup.BordersList[0][0], battleGroup);

                // Once the group's quota is used up, small enclosed pockets next to its borders
                // are taken as a bonus, its border lists go back to the pool, and the last wave is
                // recorded.
                if (0 == battleGroup.MustBeCapturedTerritorySize)
                {
                    CaptureBonusCells(battleGroup);
                    for (int m = 0; m < battleGroup.BordersList.Count; m++)
                    {
                        var border = battleGroup.BordersList[m];
                        Game.Static.ListPool.Push(ref border);
                    }
                    battleGroup.BordersList.Clear();

                    AddWaveIndex(battleGroup);
                }
            }
        }

        // The buffer marks are only needed while the fronts grow, so they are cleared once every
        // group is done.
        Game.MapCore.ClearBufferMap();
    }

    private bool ToRepulseAttack(IList<BattleGroupBase> groupList, int defenderPower, int totalAttackPower)
    {
        // The defenders win ties: with defender power 100 and total attack 100 the attack is still
        // repulsed.
        if (defenderPower < totalAttackPower)
            return false;

        int killedDefenders;
        for (int i = 0; i < groupList.Count; i++)
        {
            // Each group loses up to its own attack power, capped at the free defenders;
            // KillSoldiersBySword gets the full defender power too. Example: defender 100 against
            // groups of 30 and 40 gives killed counts of 30 and 40.
            killedDefenders = GetKilledDefenderCount(groupList[i].AttackPower);
            groupList[i].KillSoldiersBySword(defenderPower, killedDefenders);
            groupList[i].InitList();
        }

        // Defender losses are the total attack capped at the free soldiers, 70 in the example
        // above.
        Resources.KilledDefenders = GetKilledDefenderCount(totalAttackPower);
        Tool.DataIntegrity.CheckPositive(Resources.KilledDefenders);

        // The loss is turned into a short to match SoldierCount's type.
        _data.SoldierCount -= Tool.Convert.GetShort(Resources.KilledDefenders);
        Tool.DataIntegrity.CheckPositive(_data.SoldierCount);

        SendLogWarInfoOfBattleGroups(groupList, "-- ToRepulseAttack --");

        return true;
    }

    public int GetDefenderPower()
    {
        return Resources.GetFreeSoldiersToAttack();
    }

    private int GetKilledDefenderCount(int attackPower)
    {
        return Math.Min(Resources.GetFreeSoldiersToAttack(), attackPower);
    }

    /// <summary>
    /// Splits the defenders' power between groups by their share of the total attack, kills
    /// soldiers on both sides and gives each surviving group a number of cells to capture.
    /// </summary>
    private void ToCaptureTerritory(IList<BattleGroupBase> groupList, int defenderPower, int totalAttackPower, ref int territoryCaptureTotal)
    {
        int killedDefenders;
        for (int i = 0; i < groupList.Count; i++)
        {
            int pivotLandId = Game.MapCore.GetMapCell(groupList[i].AttackPivot).LandId;
            // A group whose attack pivot is no longer in the land it is attacking gets no
            // territory: its border lists go back to the pool and it is skipped.
            if (pivotLandId != groupList[i].DefenderLandId)
            {
                if (0 != groupList[i].BordersList.Count)
                    LogUtils.Wtf();

                for (int j = 0; j < groupList[i].BordersList.Count; j++)
                {
                    var border = groupList[i].BordersList[j];
                    Game.Static.ListPool.Push(ref border);
                }
                groupList[i].BordersList.Clear();

                continue;
            }

            // The group's first front holds only its attack pivot, so the capture spreads out from
            // there.
            var lst = Game.Static.ListPool.Pop<GridPoint2>();
            lst.Add(groupList[i].AttackPivot);
            groupList[i].BordersList.Add(lst);

            // Example: defender power 60 against groups of 90 and 30 (total 120) gives powers of
            // (int)(60 × 90/120) = 45 and 15.
            int power = (int)(defenderPower * ((float)groupList[i].AttackPower / totalAttackPower));
            killedDefenders = GetKilledDefenderCount(power);
            groupList[i].KillSoldiersBySword(power, killedDefenders);

            // The cell quota comes from the soldiers still alive after this fight, through the
            // world's land-per-soldier setting.
            int mustBeCapturedTerritorySize = BalanceCalculator.War.ConvertSoldiersToConquerSquares(
                groupList[i].AliveSoldierCount, Game.World.Conquer_Land_By_Soldier);
            groupList[i].MustBeCapturedTerritorySize = mustBeCapturedTerritorySize;
            groupList[i].InitList();
            territoryCaptureTotal += mustBeCapturedTerritorySize;
        }

        // Defender losses are the whole defender power, capped at the free soldiers.
        Resources.KilledDefenders = GetKilledDefenderCount(defenderPower);
        Tool.DataIntegrity.CheckPositive(Resources.KilledDefenders);
        _data.SoldierCount -= Tool.Convert.GetShort(Resources.KilledDefenders);
        Tool.DataIntegrity.CheckPositive(_data.SoldierCount);

        SendLogWarInfoOfBattleGroups(groupList, "-- ToCaptureTerritory --");
    }

    /// <summary>
    /// Takes one cell for a group and sorts the unmarked own-land neighbours of that cell into two
    /// fronts: BordersList[0] for the current wave and BordersList[1] for the next.
    /// </summary>
    private void ToCaptureCell(GridPoint2 pivot, BattleGroupBase battleGroup)
    {
        // захватываем непосредственно клетку (метим ее в массиве g_map_recalc)
        Game.MapCore.SetLandIdInBufferMap(1, pivot);
        battleGroup.CapturedCellList.Add(pivot);

        // уменьшаем количество клеток для захвата и общий счетчик
        battleGroup.MustBeCapturedTerritorySize--;
        CapturedCount++;

        // ищем границу                
        List<GridPoint2> newBorder;
        // The next-wave list is made the first time it is needed and then kept for later cells.
        if (1 == battleGroup.BordersList.Count)
        {
            newBorder = Game.Static.ListPool.Pop<GridPoint2>();
            battleGroup.BordersList.Add(newBorder);
        }
        else
            newBorder = battleGroup.BordersList[1];

        List<GridPoint2> crossCells = Game.Static.ListPool.Pop<GridPoint2>();
        AddCrossCellsSafely(crossCells, pivot);

        // Distances are measured between cell centres, hence the 0.5 added to column and row.
        Vector2 wavePivot = new Vector2(battleGroup.AttackPivot.column + 0.5f, battleGroup.AttackPivot.row + 0.5f);
        var wavesCount = battleGroup.WaveIndexList.Count;

        for (int i = 0; i < crossCells.Count; ++i)
        {
            Vector2 readyBorderCell = new Vector2(crossCells[i].column + 0.5f, crossCells[i].row + 0.5f);
            float dist = Vector2.Distance(wavePivot, readyBorderCell);
            // The number of recorded waves acts as a radius: neighbours at least that far from the
            // attack pivot go to the next wave. Example: with 2 waves recorded, a neighbour at
            // distance 2.2 goes to the next wave and one at 1.4 stays in the current one; with no
            // waves every neighbour has distance ≥ 0 and goes to the next wave.
            if (wavesCount <= dist)
                newBorder.Add(crossCells[i]);
            else
                battleGroup.BordersList[0].Add(crossCells[i]);
        }

        Game.Static.ListPool.Push(ref crossCells);

        // The taken cell leaves the current front; Remove takes out only its first occurrence.
        battleGroup.BordersList[0].Remove(pivot);
    }

    /// <summary>
    /// Adds the up to four side-by-side neighbours of pivot, with bounds checks so no cell outside
    /// the map is read.
    /// </summary>
    private void AddCrossCellsSafely(List<GridPoint2> lst, GridPoint2 pivot)
    {
        if (pivot.row < Game.MapCore.Size.row - 1)
            AddToListSafely(lst, GridPoint2.Get(pivot, GridPoint2.NEXT_ROW));
        if (0 < pivot.row)
            AddToListSafely(lst, GridPoint2.Get(pivot, GridPoint2.PREV_ROW));
        if (pivot.column < Game.MapCore.Size.column - 1)
            AddToListSafely(lst, GridPoint2.Get(pivot, GridPoint2.NEXT_COLUMN));
        if (0 < pivot.column)
            AddToListSafely(lst, GridPoint2.Get(pivot, GridPoint2.PREV_COLUMN));
    }

    private void AddToListSafely(List<GridPoint2> lst, GridPoint2 pos)
    {
        // Only cells of this land that are not yet marked in the buffer map and not already in the
        // list are added.
        if (Game.MapCore.GetLandId(pos) == LandId)
            // если буффер не проинициализован - LandId будет -1. Отсечет.
            if (MapCoreSystem.BUFF_MAP_CLEAR_VALUE == Game.MapCore.GetLandIdFromBufferMap(pos) && false == lst.Contains(pos))
                lst.Add(pos);
    }

    /// <summary>
    /// For each unmarked border cell, a bounded flood fill over own-land unmarked cells collects
    /// the region around it; a region that closes off with five cells or fewer is marked and added
    /// to the group's captures. Example: an enclosed pocket of 3 cells is taken, while a region
    /// that reaches 6 cells stops the fill and is left alone.
    /// </summary>
    private void CaptureBonusCells(BattleGroupBase battleGroup)
    {
        GridPoint2 pt, npt;
        for (int k = 0; k < battleGroup.BordersList.Count; k++)
        {
            for (int p = 0; p < battleGroup.BordersList[k].Count; p++)
            {
                pt = battleGroup.BordersList[k][p];
                if (MapCoreSystem.BUFF_MAP_CLEAR_VALUE != Game.MapCore.GetLandIdFromBufferMap(pt))
                    continue;

                // Тут стандартная волна заполнения
                var pocketCells = Game.Static.ListPool.Pop<GridPoint2>();
                var pocketFront = Game.Static.ListPool.Pop<GridPoint2>();

                pocketFront.Add(pt);
                // The fill stops as soon as a sixth cell is collected, so large open regions cost
                // at most six steps.
                while (0 != pocketFront.Count && 5 >= pocketCells.Count)
                {
                    npt = pocketFront[0];
                    pocketCells.Add(npt);

                    AddCrossCellsSafely(pocketFront, npt);

                    // Cells already collected are taken out of the front so the fill does not
                    // visit them again.
                    for (int extIdx = 0; extIdx < pocketCells.Count; extIdx++)
                        pocketFront.Remove(pocketCells[extIdx]);

                    pocketFront.Remove(npt);
                }

                Game.Static.ListPool.Push(ref pocketFront);

                if (5 >= pocketCells.Count)
                {
                    for (int i = 0; i < pocketCells.Count; i++)
                        Game.MapCore.SetLandIdInBufferMap(1, pocketCells[i]);

                    battleGroup.CapturedCellList.AddRange(pocketCells);
                    CapturedCount += pocketCells.Count;
                }

                Game.Static.ListPool.Push(ref pocketCells);
            }
        }
    }

    /// <summary>
    /// Removes, in place, every border cell already marked in the buffer map; the index only moves
    /// on when nothing was removed.
    /// </summary>
    private void CleanedOfCaptured(IList<List<GridPoint2>> borderList)
    {
        for (int i = 0; i < borderList.Count; ++i)
        {
            int j = 0;
            while (j < borderList[i].Count)
                if (MapCoreSystem.BUFF_MAP_CLEAR_VALUE != Game.MapCore.GetLandIdFromBufferMap(borderList[i][j]))
                    borderList[i].RemoveAt(j);
                else
                    ++j;
        }
    }

    /// <summary>
    /// Returns false while the group's current front still has free cells. When it is used up, the
    /// wave is recorded, the front goes back to the pool and the next-wave list takes its place;
    /// the group counts as empty when there is no next list or that list, once cleaned, is empty
    /// too, and then all its lists go back to the pool.
    /// </summary>
    private bool IsEmpty(BattleGroupBase battleGroup)
    {
        CleanedOfCaptured(battleGroup.BordersList);
        if (0 < battleGroup.BordersList[0].Count)
            return false;

        AddWaveIndex(battleGroup);

        var border = battleGroup.BordersList[0];
        Game.Static.ListPool.Push(ref border);
        battleGroup.BordersList.RemoveAt(0);

        // ---------------
        if (0 == battleGroup.BordersList.Count)
            return true;

        CleanedOfCaptured(battleGroup.BordersList);
        if (0 < battleGroup.BordersList[0].Count)
            return false;

        for (int i = 0; i < battleGroup.BordersList.Count; i++)
        {
            var border1 = battleGroup.BordersList[i];
            Game.Static.ListPool.Push(ref border1);
        }
        battleGroup.BordersList.Clear();

        return true;
    }

    private void AddWaveIndex(BattleGroupBase battleGroup)
    {
        // The wave index is the index of the group's last captured cell; with no captures there is
        // nothing to record.
        int waveIndexCandidate = battleGroup.CapturedCellList.Count - 1;

        if (0 > waveIndexCandidate)
            return;

        // The same index is not recorded twice in a row, so WaveIndexList.Count only grows when
        // cells were taken since the last wave; ToCaptureCell uses that count as its wave radius.
        if (0 == battleGroup.WaveIndexList.Count || battleGroup.WaveIndexList[battleGroup.WaveIndexList.Count - 1] != waveIndexCandidate)
            battleGroup.WaveIndexList.Add(waveIndexCandidate);
    }

    private void RefreshDebugString()
    {
        // The text is only built when Constants.DEBUG is set; otherwise DebugInfo keeps its last
        // value.
        if (Constants.DEBUG)
            DebugInfo =
                string.Concat(
                    "============================>", Constants.GetCountryName(CountryId), " (", _data.Id, ")",
                    "\n landMax: ", Game.MapCore.Size.row * Game.MapCore.Size.column,
                    "\n land: ", Resources.Get_Cs_Land(),
                    "\n army: ", _data.SoldierCount, " / ", Resources.Get_Cs_Soldiers_Max(),
                    "\n pop : ", Resources.Get_Cs_Population(), " / ", Resources.Get_Cs_Population_Max(),
                    "\n farm: ", Resources.Get_Cs_Farmers_Reserved() > 0 ?
                    string.Concat(string.Empty, Resources.Get_Cs_Farmers_Free(), " (", Resources.Get_Cs_Farmers_Reserved(), ") / ", Resources.Get_Cs_Farmers_Max()) :
                    string.Concat(string.Empty, Resources.Get_Cs_Farmers_Free(), " / ", Resources.Get_Cs_Farmers_Max()),
                    "\n foodStored: ", Resources.Cs_Foodstorage, " / ", Resources.Get_Cs_Foodstorage_Max(),
                    "\n foodProduct: ", Resources.Get_Farm_Food(),
                    "\n foodConsume: ", Resources.Get_Pop_Consume_Food() + Resources.Get_Pop_Gen_Food(),
                    "\n f2s: ", Resources.FarmersToSoldiers, "/", Resources.Get_Pop_Move_Max());
    }

    /// <summary>
    /// Counts down relationship cooldowns for every country, the player included; only computer
    /// countries then go on to declare war or peace, attack, build or upgrade forts and shift the
    /// farmer-to-soldier rate.
    /// </summary>
    private void ProcessAi()
    {
        RefreshDebugString();
        
        if (Constants.DEBUG_LOG_AI)
            LogUtils.Log(DebugInfo);

        // Уменьшение задержки действий
        for (int i = 0; i < _data.RelationshipArray.Length; ++i)
            if (0 < _data.RelationshipArray[i].Cooldown)
                _data.RelationshipArray[i].Cooldown--;

        // Игрок не имеет ИИ
        if (Game.World.Player == this)
            return;

        var neighbourLandIdArray = Game.World.GetNeighbourCountryLandIdArray(LandId);
        // Neighbours are visited in random order so no neighbour is always handled first.
        Tool.Collection.Shuffle(neighbourLandIdArray);

        // Создаем атаки из нейтрального состояния
        for (int i = 0; i < neighbourLandIdArray.Length; i++)
        {
            var neighbourLandId = neighbourLandIdArray[i];
            // Neighbours already under attack by this country are left out.
            if (Policy.AttackExists(neighbourLandId))
                continue;

            var landscapeNeighbourCountryCtrl = Game.World.GetCountry(neighbourLandId);
            var points = Game.Static.AiActionManager.GetPoints(AiActionType.DeclareWar, this, landscapeNeighbourCountryCtrl, null);
            // The sign of the score picks the action: positive declares war, negative declares
            // peace, zero does nothing. Either declaration targets a random cell of the
            // neighbour's border facing this country.
            if (0 < points)
            {
                // Объявляем войну  
                if (false == Policy.CanDeclareWar(neighbourLandId))
                    continue;
                Policy.AddDeclareWar(neighbourLandIdArray[i], Game.World.GetCountry(neighbourLandId).GetRandomBorderCellPosition(LandId));
            }
            else if (0 > points)
            {
                // Объявляем мир
                if (false == Policy.CanDeclarePeace(neighbourLandIdArray[i]))
                    continue;
                Policy.AddDeclarePeace(neighbourLandIdArray[i], Game.World.GetCountry(neighbourLandId).GetRandomBorderCellPosition(LandId));
            }
        }

        // Начинаем атаковать в состоянии войны
        Tool.Collection.Shuffle(neighbourLandIdArray);

        for (int i = 0; i < neighbourLandIdArray.Length; i++)
        {
            var neighbourLandId = neighbourLandIdArray[i];
            if (Policy.AttackExists(neighbourLandId))
                continue;

            // Attacks only go to neighbours at war that have no peace declaration pending.
            if (Policy.IsRelationWar(neighbourLandId))
                if (false == Policy.IsDeclarePeace(neighbourLandId))
                {
                    var landscapeNeighbourCountryCtrl = Game.World.GetCountry(neighbourLandId);
                    var border = landscapeNeighbourCountryCtrl.GetBorderList(LandId);
                    List<LandscapeFortCtrl> enemyFortList = new List<LandscapeFortCtrl>();

                    HashSet<GridPoint2> enemyFortCellHashset = new HashSet<GridPoint2>();
                    var enemyCountryFortListRef = landscapeNeighbourCountryCtrl.FortCtrls;
                    // Collects the enemy border cells covered by any enemy fort's attack range,
                    // and each such fort once.
                    for (int k = 0; k < border.Count; k++)
                    {
                        var pt = border[k];
                        for (int j = 0; j < enemyCountryFortListRef.Count; j++)
                            if (enemyCountryFortListRef[j].InRangeOfAttack(pt))
                            {
                                enemyFortCellHashset.Add(pt);

                                if (false == enemyFortList.Contains(enemyCountryFortListRef[j]))
                                    enemyFortList.Add(enemyCountryFortListRef[j]);
                            }
                    }

                    bool attacked = false;
                    if (enemyFortList.Count > 0)
                    {
                        // One covering fort is picked at random and scored; a positive score sends
                        // that fraction of the free soldiers at a random border cell inside that
                        // fort's range.
                        var targetFortCtrl = enemyFortList[UnityEngine.Random.Range(0, enemyFortList.Count)];

                        var points = Game.Static.AiActionManager.GetPoints(AiActionType.AttackFort, this, landscapeNeighbourCountryCtrl, targetFortCtrl);
                        if (0 < points)
                        {
                            List<GridPoint2> attackFortRequirePointList = new List<GridPoint2>();
                            foreach (var enemyCell in enemyFortCellHashset)
                                if (targetFortCtrl.InRangeOfAttack(enemyCell))
                                    attackFortRequirePointList.Add(enemyCell);

                            // Example: 200 free soldiers and a score of 0.25 send 50 soldiers.
                            Policy.SetSoldiersToAttack(neighbourLandIdArray[i], (int)(Resources.GetFreeSoldiersToAttack() * points), attackFortRequirePointList[UnityEngine.Random.Range(0, attackFortRequirePointList.Count)]);
                            attacked = true;
                        }
                    }

                    if (false == attacked)
                    {
                        // Without a fort attack, cells covered by enemy forts are dropped and a
                        // plain attack goes at a random remaining border cell, if any are left.
                        border.RemoveAll(item => enemyFortCellHashset.Contains(item));
                        if (border.Count > 0)
                        {
                            var points = Game.Static.AiActionManager.GetPoints(AiActionType.Attack, this, landscapeNeighbourCountryCtrl);
                            if (0 < points)
                                Policy.SetSoldiersToAttack(neighbourLandIdArray[i], (int)(Resources.GetFreeSoldiersToAttack() * points), border[UnityEngine.Random.Range(0, border.Count)]);
                        }
                    }
                }
        }

        if (false == Constants.UPDATE_VERSION_1_0)
        {
            // Each turn either tries to build a new fort or to upgrade one, with equal odds.
            if (UnityEngine.Random.value > 0.5f)
            {
                var pointsBuildUpgradeFort = Game.Static.AiActionManager.GetPoints(AiActionType.BuildUpgradeFort, this, null, LandscapeFortCtrl.GetNeedFarmersToBuild());

                if (0 < pointsBuildUpgradeFort)
                {
                    List<GridPoint2> borderList = new List<GridPoint2>();
                    for (int i = 0; i < neighbourLandIdArray.Length; i++)
                        borderList.AddRange(GetBorderList(neighbourLandIdArray[i]));

                    // Only border cells far enough from every existing fort are candidates; the
                    // fort is placed on one of them at random.
                    var forfBorder = GetPointsForFortBuilding(borderList);

                    if (forfBorder.Count > 0)
                    {
                        var pt = forfBorder[UnityEngine.Random.Range(0, forfBorder.Count)];
                        CreateFort(pt, "f01");
                    }
                }
            }
            else
            {
                if (FortCtrls.Count > 0)
                {
                    // Проводим апгрейд случайного форта, если хватает еды и фермеров для его осуществления
                    List<LandscapeFortCtrl> fortUpgradeList = new List<LandscapeFortCtrl>();
                    for (int i = 0; i < FortCtrls.Count; i++)
                        if (FortCtrls[i].CanUpgrade())
                            fortUpgradeList.Add(FortCtrls[i]);

                    // One upgradable fort is picked at random and scored against the farmers its
                    // upgrade needs.
                    if (fortUpgradeList.Count > 0)
                    {
                        var upgradeFort = fortUpgradeList[UnityEngine.Random.Range(0, fortUpgradeList.Count)];
                        var pointsUpgradeFort = Game.Static.AiActionManager.GetPoints(AiActionType.BuildUpgradeFort, this, null, upgradeFort.GetNeedFarmersToUpgrade());
                        if (0 < pointsUpgradeFort)
                            upgradeFort.StartUpgrading();
                    }
                }
            }
        }

        // Изменение конверсии фермеров в солдат (на 1 пункт в любую сторону)
        var pointsFarmersToSoldiers = Game.Static.AiActionManager.GetPoints(AiActionType.FarmersToSoldiers, this);
        if (0 > pointsFarmersToSoldiers || 0 < pointsFarmersToSoldiers)
        {
            // A positive score moves farmers to soldiers and a negative one moves soldiers to
            // farmers, each bounded by its own maximum.
            var maxOffset = 0 < pointsFarmersToSoldiers ? Resources.GetMaxPossibleFarmersToSoldiers() : Resources.GetMaxPossibleSoldiersToFarmers();

            if (0 < maxOffset)
            {
                // The score scales the maximum, and a result truncated to zero is turned into one
                // step in the score's direction. Example: maximum 10 and score 0.25 give 2; score
                // 0.05 gives 0 and becomes 1; score -0.3 gives -3.
                var valueForAction = (int)(maxOffset * pointsFarmersToSoldiers);
                if (0 == valueForAction)
                    valueForAction = 0 < pointsFarmersToSoldiers ? 1 : -1;
                Resources.SetFarmersToSoldiers(valueForAction);
            }
        }
    }

    /// <summary>
    /// Keeps each border cell whose centre is at least one fort diameter from the pivot of every
    /// fort on the map, of all countries. Example: with diameter 5, a cell at distance exactly 5
    /// from the nearest fort pivot is kept, one at 4.9 is not.
    /// </summary>
    private List<GridPoint2> GetPointsForFortBuilding(IList<GridPoint2> borderList)
    {
        List<GridPoint2> result = new List<GridPoint2>();

        float diameter = LandscapeFortCtrl.GetDiameter();
        List<GridPoint2> pivotList = LandscapeFortCtrl.GetPivotsFromAllForts();
        for (int k = 0; k < borderList.Count; k++)
        {
            Vector2 v1 = new Vector2(borderList[k].column + 0.5f, borderList[k].row + 0.5f);

            bool valid = true;
            for (int i = 0; i < pivotList.Count; i++)
            {
                Vector2 v2 = new Vector2(pivotList[i].column + 0.5f, pivotList[i].row + 0.5f);

                float dist = Vector2.Distance(v1, v2);

                if (diameter > dist)
                {
                    valid = false;
                    break;
                }
            }

            if (valid)
                result.Add(borderList[k]);
        }

        return result;
    }
    

    private string ToStringDefender()
    {
        // Power is printed from the same free-soldier count used as defender power in
        // GetDefenderPower.
        return "DefLandId=" + LandId + " FreeSoldiersToAttack=" + Resources.GetFreeSoldiersToAttack() + " KilledDefenders=" + Resources.KilledDefenders + " Cs_Soldiers=" + Resources.Cs_Soldiers + " Power=" + Resources.GetFreeSoldiersToAttack();
    }

    private void SendLogWarInfoOfBattleGroups(IList<BattleGroupBase> groupList, string title = "")
    {
        // War logging is only built when Constants.DEBUG_LOG_WAR is set.
        if (!Constants.DEBUG_LOG_WAR)
            return;

        var log = new System.Text.StringBuilder();
        log.AppendLine(title);
        log.AppendLine("Defender:");
        log.AppendLine("-" + ToStringDefender());
        log.AppendLine("Attackers:");
        for (int i = 0; i < groupList.Count; i++)
        {
            log.AppendLine("-" + groupList[i]);
        }

        LogUtils.Log(log.ToString());
    }
}
