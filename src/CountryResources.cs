/*
 * Tracks and changes one country's soldiers, free and reserved farmers, food and pending
 * farmer/soldier transfer. The counts live in the shared data object, and the caps come from
 * BalanceCalculator. The constructor slices a shared, lazily parsed float table into per-country
 * AI multiplier arrays. A turn follows a phase order that is only logged, never blocked:
 * ProcessAttackResult, then ProcessAttackResultDone, then ProcessEconomy. ProcessEconomy applies
 * the pending transfer, clamps to caps, adds or consumes food, starves people on a deficit and
 * grows farmers from the food left over.
 */
using System;
using System.Collections.Generic;
using static Tool;
using Math = System.Math;
using Resources = UnityEngine.Resources;
using UnityEngine;

public class CountryResources {
    //--------------------------------------------------------
    private static float[] multiplierArr;

    //--------------------------------------------------------
    private LandscapeCountryCtrl _owner;
    /// <summary>
    /// Holds the stored counts. DestroyCtrl sets it to null, after which any member that reads or
    /// writes it fails.
    /// </summary>
    private LandscapeCountryData _data;

    //--------------------------------------------------------
    private State _debugNextState = State.ApplyAttackResult;

    //--------------------------------------------------------

    public CountryResources(LandscapeCountryCtrl ctrl, LandscapeCountryData data) {
        DataIntegrity.CheckArgumentNullException(ctrl);
        DataIntegrity.CheckArgumentNullException(data);

        _owner = ctrl;
        _data = data;

        // The arrays are built only when the data does not already hold them. The property reads
        // through _data.
        if (MultiplierOffsetForAttack == null) {
            if (multiplierArr == null) {
                TextAsset aiAsset = Resources.Load<TextAsset>("AI");
                // Splits on comma, space and newline. Empty tokens from consecutive separators are
                // dropped, as are tokens that do not parse as invariant-culture floats, so the
                // array keeps only the numbers in file order.
                string[] tokens = aiAsset.text.Split(new[] { ',', ' ', '\n' });
                List<float> values = new List<float>(tokens.Length);
                for (int i = 0; i < tokens.Length; i++) {
                    float value;
                    if (!string.IsNullOrEmpty(tokens[i]) && float.TryParse(tokens[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value)) {
                        values.Add(value);
                    }
                }
                multiplierArr = values.ToArray();
            }

            // Each country owns a contiguous block of multiplierCount floats laid out as Attack,
            // DeclareWar, FarmersToSoldiers. Example: with 4, 2 and 3 actions, multiplierCount is
            // 9 and Id 2 starts at 18, so it copies 18–21, 22–23 and 24–26.
            int multiplierCount = (Game.Static.AiActionManager.GetActionCount(AiActionType.Attack)
                                   + Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar)
                                   + Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers));
            int offset = _data.Id * multiplierCount;

            _data.MultiplierOffsetForAttack =
                Collection.Create1DArray<float>(Game.Static.AiActionManager.GetActionCount(AiActionType.Attack));
            // Array.Copy throws if the table holds fewer than (Id + 1) * multiplierCount values.
            Array.Copy(multiplierArr, offset, _data.MultiplierOffsetForAttack, 0,
                       Game.Static.AiActionManager.GetActionCount(AiActionType.Attack));
            offset += Game.Static.AiActionManager.GetActionCount(AiActionType.Attack);

            _data.MultiplierOffsetForDeclareWar =
                Collection.Create1DArray<float>(Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar));
            Array.Copy(multiplierArr, offset, _data.MultiplierOffsetForDeclareWar, 0,
                       Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar));
            offset += Game.Static.AiActionManager.GetActionCount(AiActionType.DeclareWar);

            _data.MultiplierOffsetForF2S =
                Collection.Create1DArray<float>(Game.Static.AiActionManager.GetActionCount(
                                                    AiActionType.FarmersToSoldiers));
            Array.Copy(multiplierArr, offset, _data.MultiplierOffsetForF2S, 0,
                       Game.Static.AiActionManager.GetActionCount(AiActionType.FarmersToSoldiers));
        }
    }

    #region Properties

    public int Cs_Soldiers {
        get { return _data.SoldierCount; }
        // The stored value is a short, so counts pass through Tool.Convert.GetShort.
        private set { _data.SoldierCount = Tool.Convert.GetShort(value); }
    }

    /// <summary>
    /// Unlike soldiers and farmers, food is stored as int without short conversion.
    /// </summary>
    public int Cs_Foodstorage {
        get { return _data.Food; }
        private set { _data.Food = value; }
    }

    /// <summary>
    /// Pending transfer applied in ProcessEconomy. A positive value moves free farmers to soldiers,
    /// a negative one moves soldiers to free farmers, and zero means none. Until it is applied, the
    /// earmarked people are excluded by GetFreeFarmersWithoutF2S and GetFreeSoldiersToAttack.
    /// </summary>
    public int FarmersToSoldiers { get; private set; }
    /// <summary>
    /// The last value accepted by SetFarmersToSoldiers. ProcessEconomy does not reset it, so
    /// SetFarmersToSoldiersOnPrevValue can repeat it next turn.
    /// </summary>
    public int PrevFarmersToSoldiers { get; private set; }
    /// <summary>
    /// Soldiers committed to attacks. ProcessAttackResult lowers it, and ProcessAttackResultDone
    /// and ProcessEconomy require it to be zero.
    /// </summary>
    public int SoldiersToAttack { get; private set; }
    /// <summary>
    /// Set by ProcessAttackResult. Both kill counters are cleared near the end of ProcessEconomy.
    /// </summary>
    public int KilledAttakers { get; set; }
    public int KilledDefenders { get; set; }

    /// <summary>
    /// ProcessEconomyStats takes a snapshot and ProcessEconomyStatsDone turns it into before/after
    /// differences. EcoStatsStarve is written instead by ProcessStarve.
    /// </summary>
    public int EcoStatsSoldiers { get; private set; }
    public int EcoStatsFarmers { get; private set; }
    public int EcoStatsFood { get; private set; }
    public int EcoStatsStarve { get; private set; }

    public int Rebels { get; private set; }

    /// <summary>
    /// Per-country slices of the multiplier table filled by the constructor.
    /// </summary>
    public float[] MultiplierOffsetForAttack { get { return _data.MultiplierOffsetForAttack; } }
    public float[] MultiplierOffsetForDeclareWar { get { return _data.MultiplierOffsetForDeclareWar; } }
    public float[] MultiplierOffsetForF2S { get { return _data.MultiplierOffsetForF2S; } }

    public float[] MultiplierOffsetForAttackFort { get { return _data.MultiplierOffsetForAttackFort; } }

    public float[] MultiplierOffsetForBuildUpgradeFort { get { return _data.MultiplierOffsetForBuildUpgradeFort; } }

    #endregion

    #region GET Country

    public int Get_Cs_Land() {
        return _owner.LandSize;
    }

    /// <summary>
    /// Reserved farmers count toward totals and caps. The removal methods here only ever take free
    /// farmers.
    /// </summary>
    public int Get_Cs_Farmers() {
        return Get_Cs_Farmers_Free() + Get_Cs_Farmers_Reserved();
    }

    public int Get_Cs_Farmers_Free() {
        return _data.FarmerFreeCount;
    }

    public int Get_Cs_Farmers_Reserved() {
        return _data.FarmerReservedCount;
    }

    public int Get_Cs_Population() {
        return Cs_Soldiers + Get_Cs_Farmers();
    }

    public int Get_Cs_Population_Max() {
        return BalanceCalculator.Country.Get_Cs_Population_Max(this);
    }

    public int Get_Cs_Soldiers_Max() {
        return BalanceCalculator.Country.Get_Cs_Soldiers_Max(this, Game.World.Coef_Land_To_Pop);
    }

    public int Get_Cs_Farmers_Max() {
        return BalanceCalculator.Country.Get_Cs_Farmers_Max(this, Game.World.Coef_Land_To_Pop);
    }

    public int Get_Cs_Foodstorage_Max() {
        return BalanceCalculator.Country.GetFoodMax(this);
    }

    #endregion

    #region GET Pop

    /// <summary>
    /// Food that growth would spend, worked out like the growth step of ProcessEconomy but without
    /// first clamping storage to its maximum. Example: storage 50, farm 30, consume 20, foodneed
    /// 10, gen max 3, farmer room 5 gives freeFood 60 and min(6, 3, 5) = 3, so it returns 30.
    /// </summary>
    public int Get_Pop_Gen_Food() {
        int freeFood = Cs_Foodstorage + Get_Farm_Food() - Get_Pop_Consume_Food();

        // No surplus means no growth. This also keeps the count below from going negative.
        if (freeFood <= 0) {
            return 0;
        }

        int res = Mathf.Min((freeFood / Get_Pop_Gen_Foodneed()), Get_Pop_Gen_Max(),
                            Get_Cs_Farmers_Max() - Get_Cs_Farmers());
        return res * Get_Pop_Gen_Foodneed();
    }

    public int Get_Pop_Gen_Foodneed() {
        return BalanceCalculator.Country.Get_Pop_Gen_Foodneed();
    }

    public int Get_Pop_Gen_Max() {
        return BalanceCalculator.Country.Get_Pop_Gen_Max(this);
    }

    public int Get_Pop_Move_Max() {
        return BalanceCalculator.Country.Get_Pop_Move_Max(this);
    }

    public int Get_Pop_Consume_Food() {
        return BalanceCalculator.Country.Get_Pop_Consume_Food(this, Game.MapCore.Size);
    }

    public int Get_Farm_Food() {
        // Only free farmers not earmarked for conversion work the farms, capped so that workers
        // plus reserved farmers stay within the farmer maximum. Example: 40 free, F2S 10, max 45,
        // reserved 8 gives min(30, 37) = 30 workers.
        int maxSetableFarmers = Mathf.Min(GetFreeFarmersWithoutF2S(), Get_Cs_Farmers_Max() - Get_Cs_Farmers_Reserved());
        return BalanceCalculator.Country.Get_Farm_Food(maxSetableFarmers);
    }

    #endregion

    /// <summary>
    /// True when the last transfer equals any of the limits that bound it in its direction, judged
    /// with the current counts. SetFarmersToSoldiersOnPrevValue then follows the new limit rather
    /// than the old number. A zero previous value returns false.
    /// </summary>
    public bool IsMaxFarmersToSoldiers() {
        bool result = false;

        if (PrevFarmersToSoldiers > 0) {
            result |= (PrevFarmersToSoldiers == Get_Cs_Farmers());
            result |= (PrevFarmersToSoldiers == Get_Cs_Soldiers_Max() - Cs_Soldiers);
            result |= (PrevFarmersToSoldiers == Get_Pop_Move_Max());

            result |= (PrevFarmersToSoldiers == GetMaxPossibleFarmersToSoldiers());
        }
        else if (PrevFarmersToSoldiers < 0) {
            result |= (PrevFarmersToSoldiers == -(Cs_Soldiers - SoldiersToAttack));
            result |= (PrevFarmersToSoldiers == -(Get_Cs_Farmers_Max() - Get_Cs_Farmers()));
            result |= (PrevFarmersToSoldiers == -Get_Pop_Move_Max());

            result |= (PrevFarmersToSoldiers == -GetMaxPossibleSoldiersToFarmers());
        }

        return result;
    }

    /// <summary>
    /// Releases only the data reference; _owner stays set.
    /// </summary>
    public void DestroyCtrl() {
        _data = null;
    }

    #region Modify FSR

    /// <summary>
    /// Moves farmers from free to reserved with the total unchanged. The amount may not exceed free
    /// farmers minus a positive pending transfer, so earmarked farmers are not reserved.
    /// </summary>
    public void ReservFarmers(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        DataIntegrity.CheckGreaterOrEqualThan(GetFreeFarmersWithoutF2S(), value);

        Add_Cs_Farmers_Reserved(value);
        Remove_Cs_Farmers_Free(value);
    }

    /// <summary>
    /// Returns reserved farmers to the free pool. If the total now exceeds the farmer cap, free
    /// farmers are cut to fit. Example: free 30, reserved 10, max 35, unreserve 10 gives free 40,
    /// which is cut to 35, so 5 are lost.
    /// </summary>
    public void UnReservFarmers(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        DataIntegrity.CheckLessOrEqualThan(value, Get_Cs_Farmers_Reserved());

        Remove_Cs_Farmers_Reserved(value);
        Add_Cs_Farmers_Free(value);

        if (Get_Cs_Farmers() > Get_Cs_Farmers_Max()) {
            Set_Cs_Farmers_Free(Get_Cs_Farmers_Max() - Get_Cs_Farmers_Reserved());
            DataIntegrity.CheckPositive(Get_Cs_Farmers_Free());
        }
    }

    /// <summary>
    /// The largest soldier-to-farmer move, bounded by soldiers not committed to attacks, room under
    /// the farmer cap and the per-turn move cap. CheckPositive rejects a negative minimum, for
    /// example when farmers already exceed their cap.
    /// </summary>
    public int GetMaxPossibleSoldiersToFarmers() {
        int soldiersDiff = Cs_Soldiers - SoldiersToAttack;
        int farmersDiff = Get_Cs_Farmers_Max() - Get_Cs_Farmers();
        int result = Mathf.Min(soldiersDiff, farmersDiff, Get_Pop_Move_Max());
        DataIntegrity.CheckPositive(result);
        return result;
    }

    /// <summary>
    /// Bounded by free farmers (reserved ones excluded), room under the soldier cap (held in
    /// farmersDiff) and the move cap. Example: 20 free, 50 of 60 soldiers, move cap 15 gives
    /// min(20, 10, 15) = 10.
    /// </summary>
    public int GetMaxPossibleFarmersToSoldiers() {
        int farmersDiff = Get_Cs_Soldiers_Max() - Cs_Soldiers;
        int result = Mathf.Min(Get_Cs_Farmers_Free(), farmersDiff, Get_Pop_Move_Max());
        DataIntegrity.CheckPositive(result);
        return result;
    }

    #endregion

    /// <summary>
    /// A negative pending transfer adds nothing here because it has not been applied yet.
    /// </summary>
    public int GetFreeFarmersWithoutF2S() {
        int result = Get_Cs_Farmers_Free();
        if (FarmersToSoldiers > 0) {
            result -= FarmersToSoldiers;
        }
        return result;
    }

    /// <summary>
    /// Soldiers neither committed to attacks nor earmarked by a negative transfer. Example: 50
    /// soldiers, 20 attacking, F2S -5 gives 25. A failed check logs the counts and rethrows.
    /// </summary>
    public int GetFreeSoldiersToAttack() {
        int freeAttack = Cs_Soldiers - SoldiersToAttack;
        int f2s = (FarmersToSoldiers < 0) ? -FarmersToSoldiers : 0;

        int result = freeAttack - f2s;
        try {
            DataIntegrity.CheckPositive(result);
        }
        catch (Exception e) {
            Debug.LogWarning(Cs_Soldiers + "/" + Get_Cs_Soldiers_Max() + " " + SoldiersToAttack + " "
                             + FarmersToSoldiers);
            throw;
        }

        return result;
    }

    public void AddAttackSoldiers(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        DataIntegrity.CheckLessOrEqualThan(value, GetFreeSoldiersToAttack());
        SoldiersToAttack += value;
    }

    public void RemoveAttackSoldiers(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        DataIntegrity.CheckPositive(SoldiersToAttack - value);
        SoldiersToAttack -= value;
    }

    /// <summary>
    /// No clamp here. Soldiers can exceed the cap until ProcessEconomy clamps them.
    /// </summary>
    public void AddSoldiers(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        Cs_Soldiers += value;
    }

    /// <summary>
    /// Anything above the soldier cap is discarded.
    /// </summary>
    public void AddSoldiersAndClamp(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        Cs_Soldiers += value;
        if (Cs_Soldiers > Get_Cs_Soldiers_Max()) {
            Cs_Soldiers = Get_Cs_Soldiers_Max();
        }
        DataIntegrity.CheckLessOrEqualThan(Cs_Soldiers, Get_Cs_Soldiers_Max());
    }

    public void RemoveSoldiersAndClamp(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        // Removes at most the free soldiers, so committed and earmarked soldiers stay. The rest of
        // value is ignored.
        Cs_Soldiers -= (GetFreeSoldiersToAttack() < value) ? GetFreeSoldiersToAttack() : value;
        DataIntegrity.CheckPositive(Cs_Soldiers);
    }

    /// <summary>
    /// If adding would pass the farmer cap, free farmers are set so that free plus reserved equals
    /// the cap. Example: max 100, free 70, reserved 20, add 15: the room is 10 &lt; 15, so free
    /// becomes 80.
    /// </summary>
    public void AddFarmersAndClamp(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        int diff = (Get_Cs_Farmers_Max() - Get_Cs_Farmers());
        if (diff < value) {
            Set_Cs_Farmers_Free(Get_Cs_Farmers_Max() - Get_Cs_Farmers_Reserved());
        }
        else {
            Add_Cs_Farmers_Free(value);
        }

        DataIntegrity.CheckPositive(Get_Cs_Farmers_Free());
        DataIntegrity.CheckLessOrEqualThan(Get_Cs_Farmers_Free(), Get_Cs_Farmers_Max());
    }

    public void RemoveFarmersAndClamp(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        // Takes only free farmers not earmarked by a positive transfer, ignoring any excess.
        Remove_Cs_Farmers_Free((GetFreeFarmersWithoutF2S() < value) ? GetFreeFarmersWithoutF2S() : value);
        DataIntegrity.CheckPositive(Get_Cs_Farmers_Free());
    }

    public void AddFoodAndClamp(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        Cs_Foodstorage += value;
        if (Cs_Foodstorage > Get_Cs_Foodstorage_Max()) {
            Cs_Foodstorage = Get_Cs_Foodstorage_Max();
        }
        DataIntegrity.CheckLessOrEqualThan(Cs_Foodstorage, Get_Cs_Foodstorage_Max());
    }

    public void RemoveFoodAndClamp(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        // Never goes below zero; a larger request just empties storage.
        Cs_Foodstorage -= (Cs_Foodstorage < value) ? Cs_Foodstorage : value;
        DataIntegrity.CheckPositive(Cs_Foodstorage);
    }

    /// <summary>
    /// Checks a pending transfer against the same per-direction limits that IsMaxFarmersToSoldiers
    /// compares with, then stores it. It confirms that applying the transfer leaves soldiers and
    /// free farmers non-negative and records it as the previous value. Zero skips the limit checks
    /// and clears the transfer.
    /// </summary>
    public void SetFarmersToSoldiers(int value) {
        if (value > 0) {
            DataIntegrity.CheckLessOrEqualThan(value, Get_Cs_Farmers_Free());
            DataIntegrity.CheckLessOrEqualThan(value, Get_Cs_Soldiers_Max() - Cs_Soldiers);
            DataIntegrity.CheckLessOrEqualThan(value, Get_Pop_Move_Max());

            DataIntegrity.CheckLessOrEqualThan(value, GetMaxPossibleFarmersToSoldiers());
        }
        else if (value < 0) {
            DataIntegrity.CheckGreaterOrEqualThan(value, -(Cs_Soldiers - SoldiersToAttack));

            DataIntegrity.CheckGreaterOrEqualThan(value, -(Get_Cs_Farmers_Max() - Get_Cs_Farmers()));

            DataIntegrity.CheckGreaterOrEqualThan(value, -Get_Pop_Move_Max());

            DataIntegrity.CheckGreaterOrEqualThan(value, -GetMaxPossibleSoldiersToFarmers());
        }
        FarmersToSoldiers = value;

        // If this fails, FarmersToSoldiers is already set while PrevFarmersToSoldiers keeps its
        // old value.
        try {
            DataIntegrity.CheckPositive(Cs_Soldiers + FarmersToSoldiers);
            DataIntegrity.CheckPositive(Get_Cs_Farmers_Free() - FarmersToSoldiers);
        }
        catch (Exception e) {
            Debug.LogWarning("s=" + Cs_Soldiers + " f=" + Get_Cs_Farmers_Free() + " f2s=" + FarmersToSoldiers);
            throw e;
        }
        SetPrevF2S(value);
    }

    /// <summary>
    /// Reapplies last turn's transfer against the current limits. A transfer that sat on a limit
    /// takes the new maximum in the same direction; otherwise it is trimmed to that maximum.
    /// Example: prev 8, not at a limit, new max 5 sets 5. Both maxima are computed first, so either
    /// check can throw. A zero previous value leaves the transfer unchanged.
    /// </summary>
    public void SetFarmersToSoldiersOnPrevValue() {
        int maxAllowedFarmersToSoldiers = GetMaxPossibleFarmersToSoldiers();
        int maxAllowedSoldiersToFarmers = -GetMaxPossibleSoldiersToFarmers();
        if (IsMaxFarmersToSoldiers()) {
            if (PrevFarmersToSoldiers > 0) {
                SetFarmersToSoldiers(maxAllowedFarmersToSoldiers);
            }
            else if (PrevFarmersToSoldiers < 0) {
                SetFarmersToSoldiers(maxAllowedSoldiersToFarmers);
            }
            else {
                LogUtils.Wtf("s=" + maxAllowedFarmersToSoldiers + " f=" + maxAllowedSoldiersToFarmers);
            }
        }
        else {
            if (PrevFarmersToSoldiers > 0) {
                SetFarmersToSoldiers(Math.Min(PrevFarmersToSoldiers, maxAllowedFarmersToSoldiers));
            }
            else if (PrevFarmersToSoldiers < 0) {
                SetFarmersToSoldiers(Math.Max(PrevFarmersToSoldiers, maxAllowedSoldiersToFarmers));
            }
        }
    }

    /// <summary>
    /// Applies one attack result. Finished soldiers leave the committed pool and the killed leave
    /// the total, so survivors rejoin the free pool. Example: 30 committed, 10 finish, 4 killed
    /// gives 20 committed and 4 fewer soldiers. The phase is not advanced, so repeated calls stay
    /// in ApplyAttackResult.
    /// </summary>
    public void ProcessAttackResult(int soldiersToAttackFinished, int killed) {
        if (_debugNextState != State.ApplyAttackResult) {
            LogUtils.Wtf(_debugNextState);
        }

        DataIntegrity.CheckPositive(soldiersToAttackFinished);
        DataIntegrity.CheckPositive(killed);

        KilledAttakers = killed;

        if (soldiersToAttackFinished != 0) {
            SoldiersToAttack -= soldiersToAttackFinished;
            Cs_Soldiers -= killed;
            DataIntegrity.CheckPositive(SoldiersToAttack);
            DataIntegrity.CheckPositive(Cs_Soldiers);
        }
        else {
            // ход "стоять на месте"
            DataIntegrity.CheckZeroInt(killed);
        }

        // Confirms that the pending transfer still fits after the losses.
        try {
            DataIntegrity.CheckPositive(Cs_Soldiers + FarmersToSoldiers);
            DataIntegrity.CheckPositive(Get_Cs_Farmers_Free() - FarmersToSoldiers);
        }
        catch (Exception e) {
            Debug.LogWarning(e + " s=" + Cs_Soldiers + " f=" + Get_Cs_Farmers_Free() + " f2s=" + FarmersToSoldiers);
            throw;
        }
    }

    /// <summary>
    /// Ends the attack phase: the expected phase becomes Economy and every committed soldier must
    /// be resolved.
    /// </summary>
    public void ProcessAttackResultDone() {
        if (_debugNextState != State.ApplyAttackResult) {
            LogUtils.Wtf(_debugNextState);
        }

        _debugNextState = State.Economy;

        DataIntegrity.CheckZeroInt(SoldiersToAttack);
        DataIntegrity.CheckPositive(Cs_Soldiers);
        DataIntegrity.CheckPositive(Get_Cs_Farmers());
    }

    public void ProcessRebelSoldier(int value) {
        DataIntegrity.CheckPositive(value);
        // Rebels come only from soldiers that are neither committed nor earmarked.
        DataIntegrity.CheckLessOrEqualThan(value, GetFreeSoldiersToAttack());
        Cs_Soldiers -= value;
        DataIntegrity.CheckPositive(Cs_Soldiers);
        DataIntegrity.CheckPositive(GetFreeSoldiersToAttack());
    }

    public void ProcessRebelFarmers(int value) {
        DataIntegrity.CheckPositive(value);
        // Only free farmers not earmarked for conversion can rebel.
        DataIntegrity.CheckLessOrEqualThan(value, GetFreeFarmersWithoutF2S());
        Remove_Cs_Farmers_Free(value);

        DataIntegrity.CheckPositive(Get_Cs_Farmers());
        DataIntegrity.CheckPositive(GetFreeFarmersWithoutF2S());
    }

    /// <summary>
    /// Takes rebels from the free pools, farmers first; soldiers join only once free farmers run
    /// out. Example: free soldiers 10, free farmers 6, value 9: soldiers lose 3 and farmers lose 6.
    /// </summary>
    public void ProcessRebel(int value) {
        DataIntegrity.CheckGreaterThanZero(value);
        int freeSoldier = GetFreeSoldiersToAttack();
        int freeFarmer = GetFreeFarmersWithoutF2S();
        int free = freeSoldier + freeFarmer;
        DataIntegrity.CheckLessOrEqualThan(value, free);

        // An exact match empties both free pools.
        if (free == value) {
            Cs_Soldiers -= freeSoldier;
            Remove_Cs_Farmers_Free(freeFarmer);
            DataIntegrity.CheckZeroInt(GetFreeSoldiersToAttack());
            DataIntegrity.CheckZeroInt(GetFreeFarmersWithoutF2S());
        }
        else if (freeSoldier == 0) {
            Remove_Cs_Farmers_Free(value);
            DataIntegrity.CheckPositive(GetFreeFarmersWithoutF2S());
        }
        else if (freeFarmer == 0) {
            Cs_Soldiers -= value;
            DataIntegrity.CheckPositive(GetFreeSoldiersToAttack());
        }
        else {
            if (value <= freeFarmer) {
                Remove_Cs_Farmers_Free(value);
                DataIntegrity.CheckPositive(GetFreeFarmersWithoutF2S());
            }
            else {
                Cs_Soldiers -= (value - freeFarmer);
                Remove_Cs_Farmers_Free(freeFarmer);
                DataIntegrity.CheckPositive(GetFreeSoldiersToAttack());
                DataIntegrity.CheckZeroInt(GetFreeFarmersWithoutF2S());
            }
        }
    }

    public void ProcessEconomy() {
        if (_debugNextState != State.Economy) {
            LogUtils.Wtf(_debugNextState);
        }
        _debugNextState = State.ApplyAttackResult;

        DataIntegrity.CheckZeroInt(SoldiersToAttack);
        DataIntegrity.CheckPositive(Cs_Soldiers);
        DataIntegrity.CheckPositive(Get_Cs_Farmers());
        // A country with no land loses all soldiers and farmers and returns early. Food storage is
        // left as it is.
        if (Get_Cs_Land() == 0) {
            SoldiersToAttack = 0;
            SoldiersToAttack = FarmersToSoldiers = Cs_Soldiers = 0;
            Set_Cs_Farmers_Free(0);
            Set_Cs_Farmers_Reserved(0);
            Debug.LogWarning("no territory");
            return;
        }

        // Applies the pending transfer in either direction and clears it. PrevFarmersToSoldiers
        // keeps the value for next turn.
        if (FarmersToSoldiers != 0) {
            DataIntegrity.CheckPositive(Cs_Soldiers);
            DataIntegrity.CheckPositive(Get_Cs_Farmers_Free());
            Cs_Soldiers += FarmersToSoldiers;
            Set_Cs_Farmers_Free(Get_Cs_Farmers_Free() - FarmersToSoldiers);
            try {
                DataIntegrity.CheckPositive(Cs_Soldiers);
                DataIntegrity.CheckPositive(Get_Cs_Farmers_Free());
            }
            catch (Exception e) {
                Debug.LogWarning(e + " " + Cs_Soldiers + " " + Get_Cs_Farmers_Free() + " " + FarmersToSoldiers);
                throw;
            }

            FarmersToSoldiers = 0;
        }

        // The caps may be lower than the counts, so both are clamped before food is computed.
        // Extra farmers come out of the free pool only.
        if (Cs_Soldiers > Get_Cs_Soldiers_Max()) {
            Cs_Soldiers = Get_Cs_Soldiers_Max();
        }

        if (Get_Cs_Farmers() > Get_Cs_Farmers_Max()) {
            Set_Cs_Farmers_Free(Get_Cs_Farmers_Max() - Get_Cs_Farmers_Reserved());
            DataIntegrity.CheckPositive(Get_Cs_Farmers_Free());
        }

        // Farm output after clamping is compared with consumption. A surplus fills storage up to
        // its maximum, and a shortfall is paid from storage. Example: farm 20, consume 35, storage
        // 10 gives a shortfall of 15 and a debt of 5. Storage exactly equal to the shortfall takes
        // the debt branch with debt 0.
        if (Get_Farm_Food() > Get_Pop_Consume_Food()) {
            int givedFood = Get_Farm_Food() - Get_Pop_Consume_Food();
            Cs_Foodstorage += givedFood;
            if (Cs_Foodstorage > Get_Cs_Foodstorage_Max()) {
                Cs_Foodstorage = Get_Cs_Foodstorage_Max();
            }
        }
        else {
            int remainCs_Foodstorage = Get_Pop_Consume_Food() - Get_Farm_Food();
            if (Cs_Foodstorage > remainCs_Foodstorage) {
                Cs_Foodstorage = Cs_Foodstorage - remainCs_Foodstorage;
            }
            else {
                int debt = remainCs_Foodstorage - Cs_Foodstorage;
                int populationStarve = BalanceCalculator.Country.Get_Pop_Starve(debt);
                ProcessStarve(populationStarve);
                Cs_Foodstorage = 0;
            }
        }

        // Leftover storage buys new free farmers at Get_Pop_Gen_Foodneed each, up to
        // Get_Pop_Gen_Max and the farmer room, and their cost is deducted. Example: storage 47,
        // foodneed 10, gen max 3, room 10 gives 3 farmers and leaves 17.
        int foodGenPopulation = Mathf.Min(Cs_Foodstorage / Get_Pop_Gen_Foodneed(), Get_Pop_Gen_Max(),
                                          Get_Cs_Farmers_Max() - Get_Cs_Farmers());
        Add_Cs_Farmers_Free(foodGenPopulation);
        DataIntegrity.CheckLessOrEqualThan(Get_Cs_Farmers(), Get_Cs_Farmers_Max());
        Cs_Foodstorage -= (foodGenPopulation * Get_Pop_Gen_Foodneed());
        DataIntegrity.CheckPositive(Cs_Foodstorage);

        // The kill counters are cleared for the next turn.
        KilledAttakers = 0;
        KilledDefenders = 0;

        DataIntegrity.CheckLessOrEqualThan(Get_Cs_Population(), Get_Cs_Population_Max());
    }

    /// <summary>
    /// Starvation is reset to zero, so only a ProcessStarve call during the bracketed step shows
    /// up.
    /// </summary>
    public void ProcessEconomyStats() {
        EcoStatsSoldiers = Cs_Soldiers;
        EcoStatsFarmers = Get_Cs_Farmers();
        EcoStatsFood = Cs_Foodstorage;
        EcoStatsStarve = 0;
    }

    public void ProcessEconomyStatsDone() {
        EcoStatsSoldiers = Cs_Soldiers - EcoStatsSoldiers;
        EcoStatsFarmers = Get_Cs_Farmers() - EcoStatsFarmers;
        EcoStatsFood = Cs_Foodstorage - EcoStatsFood;
    }

    public float GetFortsFood() {
        float foodForts = 0;
        // Sums GetConsumeFood over every fort of the owning country.
        for (int j = 0; j < _owner.FortCtrls.Count; j++) {
            foodForts += _owner.FortCtrls[j].GetConsumeFood();
        }
        return foodForts;
    }

    //--------------------------------------------------------

    public void ProcessStarve(int populationStarve) {
        // Kills populationStarve people, soldiers first and then free farmers; reserved farmers
        // are untouched. If the count reaches the whole population, or all soldiers plus free
        // farmers, both pools are emptied and EcoStatsStarve records how many were in them.
        // Example: 5 soldiers, 20 free farmers, starve 8 gives 0 soldiers and 17 free farmers.
        DataIntegrity.CheckPositive(populationStarve);
        if (Get_Cs_Population() <= populationStarve
            || Get_Cs_Farmers_Free() + Cs_Soldiers <= populationStarve) {
            EcoStatsStarve = Get_Cs_Farmers_Free() + Cs_Soldiers;
            Cs_Soldiers = 0;
            Set_Cs_Farmers_Free(0);
            return;
        }

        if (Cs_Soldiers == 0) {
// фермеры
            EcoStatsStarve = Math.Min(populationStarve, Get_Cs_Farmers_Free());
            Remove_Cs_Farmers_Free(populationStarve);
            if (Get_Cs_Farmers_Free() < 0) {
                Set_Cs_Farmers_Free(0);
            }
        }
        else if (Get_Cs_Farmers_Free() == 0) {
// вояки
            EcoStatsStarve = Math.Min(populationStarve, Cs_Soldiers);
            Cs_Soldiers -= populationStarve;
            if (Cs_Soldiers < 0) {
                Cs_Soldiers = 0;
            }
        }
        else {
// фермеры и вояки
            int tmpTotalS = Cs_Soldiers;
            // Soldiers starve first, and any remainder comes from free farmers.
            if (populationStarve <= tmpTotalS) {
                Cs_Soldiers -= populationStarve;
            }
            else {
                Cs_Soldiers = 0;
                Remove_Cs_Farmers_Free(populationStarve - tmpTotalS);
            }

            DataIntegrity.CheckPositive(Cs_Soldiers);
            DataIntegrity.CheckPositive(Get_Cs_Farmers_Free());
            EcoStatsStarve = populationStarve;
        }
    }

    #region Private Functions

    private void SetPrevF2S(int value) {
        PrevFarmersToSoldiers = value;
    }

    /// <summary>
    /// Every free and reserved change goes through these setters, so the short conversion is
    /// applied in one place.
    /// </summary>
    private void Add_Cs_Farmers_Free(int value) {
        int result = Get_Cs_Farmers_Free() + value;
        Set_Cs_Farmers_Free(result);
    }

    private void Remove_Cs_Farmers_Free(int value) {
        int result = Get_Cs_Farmers_Free() - value;
        Set_Cs_Farmers_Free(result);
    }

    private void Set_Cs_Farmers_Free(int value) {
        _data.FarmerFreeCount = Tool.Convert.GetShort(value);
    }

    private void Add_Cs_Farmers_Reserved(int value) {
        int result = Get_Cs_Farmers_Reserved() + value;
        Set_Cs_Farmers_Reserved(result);
    }

    private void Remove_Cs_Farmers_Reserved(int value) {
        int result = Get_Cs_Farmers_Reserved() - value;
        Set_Cs_Farmers_Reserved(result);
    }

    private void Set_Cs_Farmers_Reserved(int value) {
        _data.FarmerReservedCount = Tool.Convert.GetShort(value);
    }

    #endregion

    /// <summary>
    /// The two turn phases that _debugNextState cycles through.
    /// </summary>
    private enum State {
        ApplyAttackResult,
        Economy
    }
}
