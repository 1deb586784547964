/*
 * Runs one fort on the map: a circle of cells around its pivot, a power value that attackers use
 * up and that regenerates each turn, and a build and upgrade cycle driven by fort configs. The
 * constructor picks the current and next-level configs from the saved data, caches the circle
 * cells and writes them back as map lines. The base Init then registers those same cells, hooks
 * the fort into each map cell and creates its icon view. Turn advances building or regeneration,
 * ProcessAttack and BonusAttack lower power, and every view refresh is skipped while no view
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LandscapeFortCtrl : LandscapeCtrl, ISystemId {
    public readonly LandscapeCountryCtrl OwnerCountry;
    public GridPoint2 Pivot { get; private set; }

    public string ConfigId {
        get {
            return _config.ConfigId;
        }
    }
    public int Radius {
        get {
            return _config.Radius;
        }
    }
    public float AttackPowerMultiplier {
        get {
            return _config.Multiplier;
        }
    }
    public int PowerMax {
        get {
            return _config.Power;
        }
    }
    public string ImageName {
        get {
            return _config.ImageName;
        }
    }

    public long SystemId {
        get {
            return _data.SystemId;
        }
    }
    public string FortId {
        get {
            return _data.Id;
        }
    }
    public int Power {
        get {
            return _data.Power;
        }
    }
    public bool Ready {
        get {
            return !_data.Building;
        }
    }
    public bool IsMission {
        get {
            return _data.Mission;
        }
    }

    /// <summary>
    /// This static initializer reads the config keyed "f01" the first time the type is used, so the
    /// config database must be loaded before then. GetRadius and GetDiameter read it, not the
    /// instance's current config.
    /// </summary>
    private static readonly ConfigFort CacheStartConfigFort = Game.Static.ConfigDb.GetConfig<ConfigFort>("f01");

    public LandscapeFortView View { get; private set; }

    private readonly LandscapeFortData _data;

    /// <summary>
    /// Cells within Radius of the pivot, filled once in the constructor from the config current at
    /// that time; Turn does not refill it when the config changes.
    /// </summary>
    private readonly HashSet<GridPoint2> _cellHashSet = new HashSet<GridPoint2>();

    /// <summary>
    /// Countries now attacking. Because it is a set, adding the same country twice still needs only
    /// one removal to clear it.
    /// </summary>
    private readonly HashSet<LandscapeCountryCtrl> _attackersHashSet = new HashSet<LandscapeCountryCtrl>();

    private ConfigFort _config;

    /// <summary>
    /// Config the next build finishes into, or null when the current config names no upgrade. While
    /// a level-0 fort is being built for the first time it equals _config.
    /// </summary>
    private ConfigFort _configNextLvl;

    public byte Level {
        get {
            return _data.Level;
        }
    }

    public int UpgradingInPercent { get; private set; }

    public LandscapeFortCtrl(LandscapeData data, LandscapeCountryCtrl owner) : base(data) {
        Tool.DataIntegrity.CheckArgumentNullException(owner);
        _data = data as LandscapeFortData;
        Tool.DataIntegrity.CheckArgumentNullException(_data);
        OwnerCountry = owner;
        Pivot = GridPoint2.Get(_data.Pivot.row, _data.Pivot.column);
        _config = Game.Static.ConfigDb.GetConfig<ConfigFort>(_data.ConfigId);
        // Level 0 marks a fort whose first build is not finished; a finished fort saved without a
        // level takes its config's star count.
        if (_data.Level == 0 && !_data.Building) {
            _data.Level = _config.Stars;
        }
        // A level that is still 0 here means the first build is under way, so the build target is
        // the fort's own config rather than its upgrade.
        if (_data.Level == 0)
        {
        _configNextLvl = _config;
        }
        else
        {
        _configNextLvl = string.IsNullOrEmpty(_config.UpgradeConfigId) ? null : 
                         Game.Static.ConfigDb.GetConfig<ConfigFort>(_config.UpgradeConfigId);
        }
        // Must come after the config lookup, because the circle uses Pivot and Radius, and Radius
        // reads _config.
        CreateCacheCellsInRange();
        // A fort that is not building reports 100, which the view takes as the signal to hide its
        // progress label.
        UpgradingInPercent = _data.Building ? GetUpgradingInPercent() : 100;
        // Overwrites the saved map lines with the cached circle, so base Init builds the land set
        // from exactly these cells.
        _data.MapLineDataArray = Tool.Country.GetMapLineDataArray(new List<GridPoint2>(_cellHashSet));
    }

    /// <summary>
    /// Reserves farmers for the pending build and does nothing unless the data is marked Building;
    /// Turn unreserves the same config's FarmersToBuild when the build ends.
    /// </summary>
    public void StartBuilding() {
        if (_data.Building) {
            OwnerCountry.Resources.ReservFarmers(_configNextLvl.FarmersToBuild);
        }
    }

    /// <summary>
    /// Base Init must run first to create the land set; each covered map cell then gets this fort
    /// added, and the view is created last.
    /// </summary>
    public override void Init() {
        base.Init();
        foreach (var cellPos in _cellHashSet) {
            var mapCell = Game.MapCore.GetMapCell(cellPos);
            mapCell.AddLandscapeCtrl(this);
        }
        CreateView();
    }

    public override void DestroyCtrl() {
        foreach (var cellPos in _cellHashSet) {
            var mapCell = Game.MapCore.GetMapCell(cellPos);
            mapCell.RemoveLandscapeCtrl(this);
        }
        DestroyView();
    }

    public void DestroyView() {
        if (View == null) {
            return;
        }
        View.DestroyView();
        Game.Static.GameObjectPool.Push(View.gameObject);
        View = null;
    }

    public static LandscapeFortData CreateFortData(GridPoint2 pivot, string configId) {
        ConfigFort cFort = Game.Static.ConfigDb.GetConfig<ConfigFort>(configId);
        return new LandscapeFortData {
            ConfigId = configId,
            Pivot = new Point2Int(pivot.row, pivot.column),
            Power = cFort.Power,
            Id = Tool.Time.GetNowToString()
        };
    }

    public static bool IsConfigId(string configId) {
        List<string> configIdList = Game.Static.ConfigDb.GetConfigKeyList<ConfigFort>();
        return configIdList.Contains(configId);
    }

    public static List<GridPoint2> GetPivotsFromAllForts() {
        List<GridPoint2> pivots = new List<GridPoint2>();
        LandscapeCountryCtrl[] countryCtrls = Game.World.CountryCtrls;
        foreach (var country in countryCtrls) {
            List<LandscapeFortCtrl> countryForts = country.FortCtrls;
            for (int i = 0; i < countryForts.Count; i++) {
                pivots.Add(countryForts[i].Pivot);
            }
        }
        return pivots;
    }

    public static float GetDiameter() {
        return GetRadius() * 2;
    }

    /// <summary>
    /// Radius of the start config, usable before any fort instance exists; an instance's Radius
    /// follows its current config instead.
    /// </summary>
    public static float GetRadius() {
        return CacheStartConfigFort.Radius;
    }

    public static int GetNeedFarmersToBuild() {
        ConfigFort cFort = Game.Static.ConfigDb.GetConfig<ConfigFort>("f01");
        return cFort.FarmersToBuild;
    }

    public int GetNeedFarmersToUpgrade() {
        return _configNextLvl.FarmersToBuild;
    }

    public float GetConsumeFood() {
        // A fort under construction consumes nothing; a ready fort consumes its current config's
        // FarmersToBuild.
        return Ready ? _config.FarmersToBuild : 0;
    }

    /// <summary>
    /// A level-0 fort, whose first build is not done, is never in range of attack, even on its own
    /// cells.
    /// </summary>
    public bool InRangeOfAttack(GridPoint2 cell) {
        return _data.Level != 0 && InRangeOfLand(cell);
    }

    public bool InRangeOfLand(GridPoint2 cell) {
        return _cellHashSet.Contains(cell);
    }

    /// <summary>
    /// The attacker is recorded even on a level-0 fort, but only a fort with a level turns its
    /// border red.
    /// </summary>
    public void AddAttackerListener(LandscapeCountryCtrl attacker) {
        _attackersHashSet.Add(attacker);

        if (_data.Level == 0) { return; }
        SwitchBorderColorToRed();
    }

    public void RemoveAttackerListener(LandscapeCountryCtrl attacker) {
        _attackersHashSet.Remove(attacker);
        // Only the departure of the last attacker returns the border to blue.
        if (_attackersHashSet.Count == 0) {
            SwitchBorderColorToBlue();
        }
    }

    /// <summary>
    /// Needs an upgrade target, no build in progress, and at least the target's FarmersToBuild
    /// free, counted by GetFreeFarmersWithoutF2S.
    /// </summary>
    public bool CanUpgrade() {
        return _configNextLvl != null && !_data.Building && !
               (OwnerCountry.Resources.GetFreeFarmersWithoutF2S() < _configNextLvl.FarmersToBuild);
    }

    public void StartUpgrading() {
        if (!CanUpgrade()) {
            LogUtils.Wtf(null);
        }
        // Building starts at 0 percent; Turn then advances TurnToBuildPassed until it equals the
        // next config's TurnToBuild.
        _data.Building = true;
        OwnerCountry.Resources.ReservFarmers(_configNextLvl.FarmersToBuild);
        UpgradingInPercent = 0;
        RefreshUpgradingInfo();
    }

    public void RefreshViewPower() {
        if (View == null) {
            return;
        }
        View.RefreshPower();
    }

    public void RefreshStars() {
        if (View == null) {
            return;
        }
        View.RefreshStars();
    }

    public void RefreshUpgradingInfo() {
        if (View == null) {
            return;
        }
        View.RefreshUpgradingInfo();
    }

    public void RefreshModel() {
        if (View == null) {
            return;
        }
        View.RefreshModel();
    }

    public void SwitchBorderColorToRed() {
        if (View == null) {
            return;
        }
        if (View.IsBorderColorRed) { return; }
        View.DrawBorderSplineColorToRed();
    }

    public void SwitchBorderColorToBlue() {
        if (View == null) {
            return;
        }
        if (!View.IsBorderColorRed) { return; }
        View.DrawBorderSplineColorToBlue();
    }

    /// <summary>
    /// Sums the attackers' power and compares it with the fort's Power to decide what each WarGroup
    /// is passed to KillSoldiersByFort and how much power the fort keeps.
    /// </summary>
    public void ProcessAttack(List<WarGroup> atkWgLst) {
        SwitchBorderColorToRed();
        int totalAtkPower = 0;
        for (int i = 0; i < atkWgLst.Count; i++) {
            Tool.DataIntegrity.CheckGreaterThanZero(atkWgLst[i].AttackPower);
            totalAtkPower += atkWgLst[i].AttackPower;
        }
        SendLogWarOnStartingProcessAttack(atkWgLst, totalAtkPower);
        // Attack stronger than the fort: the fort drops to 0 and its Power is spent on the
        // attackers, in full on a single group or split by each group's share of the total and
        // truncated to int. With Power 10 and groups of 6 and 9 (total 15), the groups are passed
        // (int)(10*6/15)=4 and (int)(10*9/15)=6.
        if (totalAtkPower > Power) {
            if (atkWgLst.Count == 1) {
                atkWgLst[0].KillSoldiersByFort(Power);
            }
            else {
                for (int i = 0; i < atkWgLst.Count; i++) {
                    atkWgLst[i].KillSoldiersByFort((int) (Power * ((float) atkWgLst[i].AttackPower / totalAtkPower)));
                }
            }
            _data.Power = 0;
        }
        else if (totalAtkPower == Power) {
            for (int i = 0; i < atkWgLst.Count; i++) {
                atkWgLst[i].KillSoldiersByFort(atkWgLst[i].AttackPower);
            }
            _data.Power = 0;
        }
        else { // Power > atkPower
            // Attack weaker than the fort: each group is passed the fort's full Power, read before
            // the subtraction, and the fort loses the total. With Power 20 and groups of 5 and 7,
            // each group is passed 20 and the fort keeps 8.
            for (int i = 0; i < atkWgLst.Count; i++) {
                atkWgLst[i].KillSoldiersByFort(Power);
            }
            _data.Power -= totalAtkPower;
        }
        SendLogWarOnEndingProcessAttack(atkWgLst);
    }

    /// <summary>
    /// Lowers power but never below 1, so bonus attacks alone never empty the fort: power 5 hit by
    /// 8 ends at 1.
    /// </summary>
    public void BonusAttack(int atkPower) {
        _data.Power -= atkPower;
        if (_data.Power <= 0) {
            _data.Power = 1;
        }
        RefreshViewPower();
    }

    /// <summary>
    /// Each call is one turn: a building fort advances its build counter, and a ready fort
    /// regenerates power.
    /// </summary>
    public void Turn() {
        if (_data.Building) {
            _data.TurnToBuildPassed++;
            // The build finishes when the counter equals the target's TurnToBuild. The target then
            // becomes current, the following upgrade is looked up, and level, power and config id
            // are reset from the new config before the view refreshes.
            if (_data.TurnToBuildPassed == _configNextLvl.TurnToBuild) {
                _data.TurnToBuildPassed = 0;
                _data.Building = false;
                _config = _configNextLvl; 
                _configNextLvl = string.IsNullOrEmpty(_config.UpgradeConfigId) ? null : 
                                 Game.Static.ConfigDb.GetConfig<ConfigFort>(_config.UpgradeConfigId);
                // Runs after _config takes the finished target, so it releases the amount that
                // StartBuilding or StartUpgrading reserved from that same config.
                OwnerCountry.Resources.UnReservFarmers(_config.FarmersToBuild);
                _data.Level = _config.Stars;
                _data.Power = _config.Power;
                _data.ConfigId = _config.ConfigId;
                RefreshModel();
                RefreshStars();
                RefreshViewPower();
                UpgradingInPercent = 100;
            } else {
                UpgradingInPercent = GetUpgradingInPercent();
            }
            RefreshUpgradingInfo();
        }
        else {
            // Regeneration is capped at the config's Power, which PowerMax also returns: power 95
            // with a maximum of 100 and regeneration 10 ends at 100.
            if (Power < PowerMax) {
                _data.Power += _config.Regeneration;
                if (_data.Power > _config.Power) {
                    _data.Power = _config.Power;
                }
                RefreshViewPower();
            }
        }
    }

    public string GetDialogText() {
        return Tool.Convert.DecodeRichText(LocalizationManager.Get("FortUpgradeMessage"), _configNextLvl);
    }

    private static void BtnYesCallback() {
        ((GuiBsStatePlay) Game.Gui.StateHandler).ShowPanelCreation();
    }

    private static void BtnNoCallback() { }

    /// <summary>
    /// Checks whether the player has enough free farmers to build a start ("f01") fort. On success
    /// it returns a confirm dialog whose Yes opens the creation panel; otherwise it returns an
    /// empty DialogData and sets errorMessage.
    /// </summary>
    public static bool TryGetDialogData(out DialogData dialogData, ref string errorMessage) {
        ConfigFort configFort = Game.Static.ConfigDb.GetConfig<ConfigFort>("f01");
        if (Game.World.Player.Resources.GetFreeFarmersWithoutF2S() >= configFort.FarmersToBuild) {
            dialogData = new DialogData {
                Title = LocalizationManager.Get("FortBuildTitle"), 
                Message = Tool.Convert.DecodeRichText(LocalizationManager.Get("FortBuildMessage"), configFort),
                BtnYesOkClickCallback = BtnYesCallback, 
                BtnNoClickCallback = BtnNoCallback
            };
            return true;
        }
        dialogData = new DialogData();
        errorMessage = "Not enough farmers";
        return false;
    }

    protected virtual void CreateView() {
        // The icon sits at the centre of the pivot cell, with column as x and row as y. If no icon
        // is made, the fort runs without a view.
        var fortIcon = Game.MapDrawer.Icon.CreateFortIcon(new Vector2(Pivot.column + 0.5f, Pivot.row + 0.5f));
        if (fortIcon == null) return;
        Game.CanvasWorldSpace.AddFortIcon(fortIcon);
        View = fortIcon.GetComponent<LandscapeFortView>();
        if (View == null) {
            LogUtils.Wtf("FortView is null");
        }
        View.Init(this);
    }

    /// <summary>
    /// Scans only the square around the pivot, clipped to the map edges, and keeps cells whose
    /// squared distance is at most Radius squared. With radius 2 and pivot (5,5), cell (7,5) is at
    /// squared distance 4 and kept, while (7,6) is at 5 and left out.
    /// </summary>
    private void CreateCacheCellsInRange() {
        int minRow = Mathf.Max(0, Pivot.row - Radius);
        int maxRow = Mathf.Min(Game.MapCore.Size.row - 1, Pivot.row + Radius);
        int minCol = Mathf.Max(0, Pivot.column - Radius);
        int maxCol = Mathf.Min(Game.MapCore.Size.column - 1, Pivot.column + Radius);
        int sqrRange = Radius * Radius;
        Vector2 vfortPivot = Tool.Convert.GetVector2(Pivot);
        for (int row = minRow; row <= maxRow; row++) {
            for (int col = minCol; col <= maxCol; col++) {
                GridPoint2 cellPos = GridPoint2.Get(row, col);
                Vector2 diff = Tool.Convert.GetVector2(cellPos) - vfortPivot;
                if (Vector2.SqrMagnitude(diff) <= sqrRange) {
                    _cellHashSet.Add(cellPos);
                }
            }
        }
    }

    /// <summary>
    /// Rounds up: 1 of 3 turns gives CeilToInt(33.3)=34, and 0 turns gives 0.
    /// </summary>
    private int GetUpgradingInPercent() {
        return Mathf.CeilToInt(_data.TurnToBuildPassed * 100.0f / _configNextLvl.TurnToBuild);
    }

    /// <summary>
    /// Both war log helpers return at once unless Constants.DEBUG_LOG_WAR is set.
    /// </summary>
    private void SendLogWarOnStartingProcessAttack(IList<WarGroup> atkWgLst, int totalAtkPower) {
        if (!Constants.DEBUG_LOG_WAR) { return; }
        LogUtils.Log("--- ProcessAttackFort START---");
        LogUtils.Log("fortAtkPower=" + Power);
        LogUtils.Log("totalAtkPower=" + totalAtkPower);
        LogUtils.Log("fort attack - before");
        for (int i = 0; i < atkWgLst.Count; i++) {
            LogUtils.Log("-" + atkWgLst[i]);
        }
    }

    private void SendLogWarOnEndingProcessAttack(IList<WarGroup> atkWgLst) {
        if (!Constants.DEBUG_LOG_WAR) { return; }
        LogUtils.Log("fort attack - after");
        for (int i = 0; i < atkWgLst.Count; i++) {
            LogUtils.Log("-" + atkWgLst[i]);
        }
        LogUtils.Log("--- ProcessAttackFort END---");
    }
}
