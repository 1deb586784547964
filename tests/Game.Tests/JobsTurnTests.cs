using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The turn: AI, war, economy and the campaign's triggers, played through the start.
public class JobsTurnTests
{
    const int England = 56, Normandy = 57, Scotland = 58, Wales = 59;

    // Mission 1 (Normandy against England, Scotland, Wales) with its tutorial and goal dialogs closed.
    static string Mission1(params string[] more)
    {
        File.Delete(Constants.SAVES_FULLNAME);
        return Play.Run("_Main", new[] { "click BtnCampaign", "click BtnMission1", "click BtnOk", "click BtnOk" }.Concat(more).ToArray());
    }

    // Mission 1 one turn on, the player at war with England (tap 10 10 is water: it only closes the event).
    static string AtWarWithEngland() { return Mission1("tap 40 20", "click BtnYes", "click BtnEndTurn", "tap 10 10"); }

    static LandscapeCountryCtrl C(int landId) { return Game.World.GetCountry(landId); }

    // A trigger model as a level holds it: its fields are set as the level file's reader sets them.
    static T M<T>(params object[] fieldValues) where T : new()
    {
        var model = new T();
        for (int i = 0; i < fieldValues.Length; i += 2) typeof(T).GetField((string)fieldValues[i]).SetValue(model, fieldValues[i + 1]);
        return model;
    }

    static bool Cond(TriggerConditionModel model) { var ctrl = TriggerConditionCtrlFactory.Create(model); ctrl.ConditionHandler(); return ctrl.IsDone; }

    // Runs an action as the trigger system does (checked, then handled), with frames until it has finished.
    static TriggerActionCtrl Act(TriggerActionModel model)
    {
        var ctrl = TriggerActionCtrlFactory.Create(model);
        ctrl.Check();
        ctrl.ActionHandler();
        Play.Run(null, "wait 1");
        return ctrl;
    }

    // Notes each state the game's state machine is in, when made and at the end of each frame.
    class StateLog : UnityEngine.MonoBehaviour
    {
        public readonly List<GameStates> States = new List<GameStates>();
        void Awake() { LateUpdate(); }
        void LateUpdate() { if (States.Count == 0 || States[States.Count - 1] != Game.Fsm.State) States.Add(Game.Fsm.State); }
    }

    [Fact]
    public void WholeTurnRunsFromPlayerMoveThroughAiWarAndEconomyBack()
    {
        Mission1();
        var log = new UnityEngine.GameObject("StateLog").AddComponent<StateLog>();
        Play.Run(null, "click BtnEndTurn", "tap 10 10");
        // The AI's move (it counts the turn on) runs within the click's frame, the war takes frames,
        // the economy too when it tells an event (until a tap).
        Assert.Equal(new[] { GameStates.PlayerMove, GameStates.War }, log.States.Take(2));
        Assert.True(log.States.Last() == GameStates.PlayerMove && Game.Fsm.State == GameStates.PlayerMove);
        Assert.Equal(1, Game.Time.Turn);
    }

    [Fact]
    public void AiCountryDeclaresWarByItsWeights()
    {
        Mission1();
        // England's weight for its (empty) army turned round: an empty army now argues for war.
        C(England).Resources.MultiplierOffsetForDeclareWar[1] = -4;
        var output = Play.Run(null, "click BtnEndTurn", "show");
        Assert.Contains("text Country: England", output);
        Assert.Contains("dialog: PanelDeclareWar", output);
        Play.Run(null, "click BtnOk");
        Assert.True(C(Normandy).Policy.IsRelationWar(England) && C(England).Policy.IsRelationWar(Scotland) && C(England).Policy.IsRelationWar(Wales));
        Assert.False(C(Scotland).Policy.IsRelationWar(Wales));
    }

    [Fact]
    public void WarPhaseCapturesLandAndOffersPeaceToThePlayer()
    {
        AtWarWithEngland();
        C(Normandy).Resources.AddSoldiersAndClamp(100);
        var output = Play.Run(null, "tap 40 20", "slide Slider 100", "click BtnOk", "click BtnEndTurn", "show");
        Assert.True(C(England).Resources.Get_Cs_Land() < 1512);
        Assert.Equal(1080 + 1512, C(Normandy).Resources.Get_Cs_Land() + C(England).Resources.Get_Cs_Land());
        Assert.True(output.Contains("text Country: England") && output.Contains("dialog: PanelOfferPeace"));
        Play.Run(null, "click BtnNo", "tap 10 10"); // declined: the war goes on
        Assert.True(Game.Fsm.State == GameStates.PlayerMove && C(Normandy).Policy.IsRelationWar(England));
    }

    [Fact]
    public void EconomyPhaseFeedsAndGrowsEveryCountryAndTellsAnEvent()
    {
        Mission1();
        var people = Game.World.CountryCtrls.Select(c => c.Resources.Get_Cs_Population()).ToArray();
        var output = "";
        // A quiet year tells nothing: the turns go on until an event is told (then a tap goes on).
        for (int turn = 0; turn < 8 && !output.Contains("text _textLabel: "); turn++)
            output = Play.Run(null, "click BtnEndTurn", "click BtnNo", "show", "tap 10 10");
        Assert.Matches("text _textLabel: .+\n(.*\n)*turn: \\d+ state: Economy", output);
        Assert.Equal(GameStates.PlayerMove, Game.Fsm.State);
        for (int i = 0; i < people.Length; i++)
            Assert.True(Game.World.CountryCtrls[i].Resources.Get_Cs_Population() > people[i] && Game.World.CountryCtrls[i].Resources.Cs_Foodstorage > 0);
    }

    [Fact]
    public void CampaignTriggersShowTheGoalPlaceTheFortAndCompleteTheMission()
    {
        File.Delete(Constants.SAVES_FULLNAME);
        Game.Static.Saver.DeleteKeysAndSaveToDisk("ChampaignMission1");
        var output = Play.Run("_Main", "click BtnCampaign", "click BtnMission1", "show", "click BtnOk", "show", "click BtnOk");
        Assert.Contains("text TitleLabel: The Norman Conquest", output);
        Assert.Equal("Hastings", C(England).FortCtrls.Single().FortId);
        Assert.DoesNotContain(Game.TriggerSystem.Data.ActionModels, m => m is TAShowIntroModel);
        Play.Run(null, "tap 40 20", "click BtnYes", "click BtnEndTurn", "tap 10 10");
        C(Normandy).Resources.AddSoldiers(300);
        C(Normandy).Policy.SetSoldiersToAttack(England, 300, GridPoint2.Get(15, 40));
        output = Play.Run(null, "click BtnEndTurn", "tap 10 10", "show");
        Assert.DoesNotContain(Game.World.CountryCtrls, c => c.LandId == England);
        Assert.Contains("text Title: Mission completed", output);
        Assert.True(Game.MarkEndType == MarkEndType.MissionCompleted && Game.Static.Saver.HasKey("ChampaignMission1"));
    }

    [Fact]
    public void EconomyGrowsOnSpareFoodAndStarvesOnDebt()
    {
        Mission1();
        var res = C(Normandy).Resources; // 1080 cells: room for 70 farmers and 140 soldiers
        res.ProcessAttackResultDone(); // a turn's order: attack results, then the economy
        res.ProcessEconomy();
        // 42 farmers grow 126 food and eat 29: 97 stored; 210 / 33 = 6 newcomers, 3 food each.
        Assert.Equal(new[] { 0, 48, 79 }, new[] { res.Cs_Soldiers, res.Get_Cs_Farmers(), res.Cs_Foodstorage });
        res.AddSoldiersAndClamp(500);
        res.RemoveFarmersAndClamp(46);
        res.ProcessAttackResultDone();
        res.ProcessEconomy();
        // 2 farmers grow 6, 142 mouths eat 99: 93 short of which 79 stored; sqrt(14) = 3 soldiers starve.
        Assert.Equal(new[] { 137, 2, 0, 3 }, new[] { res.Cs_Soldiers, res.Get_Cs_Farmers(), res.Cs_Foodstorage, res.EcoStatsStarve });
    }

    [Fact]
    public void TheStrongerSideTakesLandInWavesRoundItsPivot()
    {
        AtWarWithEngland();
        var england = C(England);
        england.Resources.AddSoldiersAndClamp(50);
        int defenders = england.Resources.Cs_Soldiers;
        // Wales' 10 rebels against 50 and more: all fall, taking 10 defenders with them and no land.
        C(Wales).Resources.AddSoldiers(10);
        C(Wales).Policy.SetSoldiersToRebel(England, 10, GridPoint2.Get(30, 24));
        var rebels = C(Wales).Policy.GetRebelGroup(England);
        england.ProcessAttackForLand(rebels);
        Assert.Equal(new[] { 0, 0, defenders - 10 }, new[] { rebels.AliveSoldierCount, rebels.CapturedCellList.Count, england.Resources.Cs_Soldiers });
        // Normandy's 100 lose as many as England has left, kill them all, and the rest take land.
        C(Normandy).Resources.AddSoldiers(100);
        C(Normandy).Policy.SetSoldiersToAttack(England, 100, GridPoint2.Get(15, 40));
        var army = C(Normandy).Policy.GetWarGroup(England);
        england.ProcessAttackForLand(army);
        Assert.Equal(new[] { 100 - (defenders - 10), 0 }, new[] { army.AliveSoldierCount, england.Resources.Cs_Soldiers });
        Assert.Equal(BalanceCalculator.War.ConvertSoldiersToConquerSquares(army.AliveSoldierCount, Game.World.Conquer_Land_By_Soldier), army.CapturedCellList.Count);
        // Wave k ends at WaveIndexList[k]; its cells lie in the ring [k - 1, k] round the pivot.
        for (int k = 0, first = 0; k < army.WaveIndexList.Count; first = army.WaveIndexList[k++] + 1)
            for (int i = first; i <= army.WaveIndexList[k]; i++)
                Assert.InRange(Math.Sqrt(Math.Pow(army.CapturedCellList[i].row - 15, 2) + Math.Pow(army.CapturedCellList[i].column - 40, 2)), k - 1, k);
        Assert.Equal(army.CapturedCellList.Count - 1, army.WaveIndexList.Last());
    }

    [Fact]
    public void FortTakesTheAttackWithinItsRange()
    {
        AtWarWithEngland();
        var fort = C(England).FortCtrls.Single(); // Hastings at (24, 56): power 30, guards 2 cells round
        C(Normandy).Resources.AddSoldiers(100);
        C(Normandy).Policy.SetSoldiersToAttack(England, 20, GridPoint2.Get(23, 56));
        var output = Play.Run(null, "click BtnEndTurn", "show");
        // 20 against its 30: all fall at its walls, it keeps 10, and no land is taken.
        Assert.Contains("text HpLabel: 10/30", output);
        Assert.Equal(new[] { 10, 80, 1512 }, new[] { fort.Power, C(Normandy).Resources.Cs_Soldiers, C(England).Resources.Get_Cs_Land() });
        Play.Run(null, "click BtnNo", "tap 10 10");
        // 60 more: the fort falls and the survivors go on to take land.
        C(Normandy).Policy.SetSoldiersToAttack(England, 60, GridPoint2.Get(23, 56));
        Play.Run(null, "click BtnEndTurn");
        Assert.True(C(England).FortCtrls.Count == 0 && C(England).Resources.Get_Cs_Land() < 1512);
    }

    [Fact]
    public void AiWeightsAndStatsTurnTheScoreOfAnAction()
    {
        Mission1();
        var ai = Game.Static.AiActionManager;
        var weights = C(England).Resources.MultiplierOffsetForDeclareWar;
        Func<float> war = () => ai.GetPoints(AiActionType.DeclareWar, C(England), C(Normandy));
        // No soldiers and no food stored: England's providers argue against war.
        Assert.True(war() < 0);
        weights[0] = 1; // slot 0 is a mode: 1 lets only scores for the action through
        Assert.Equal(0f, war());
        weights[0] = 0;
        weights[1] = -4; // the army provider's multiplier 2 - 4: an empty army now argues for war
        Assert.Equal(1f, war());
        weights[0] = -1; // -1 lets only scores against it through, 2 none at all
        Assert.Equal(0f, war());
        weights[0] = 2;
        Assert.Equal(0f, war());
        // With the level's weights, a full army argues for war too.
        weights[0] = weights[1] = 0;
        C(England).Resources.AddSoldiersAndClamp(1000);
        Assert.Equal(1f, war());
        // A fort attack, its soldiers' provider silenced: the draw by the enemy's fort count alone
        // now and then lets it through (at 0) rather than always ruling it out.
        var fortWeights = C(Wales).Resources.MultiplierOffsetForAttackFort;
        fortWeights[0] = 0;
        fortWeights[2] = -1;
        Assert.Contains(0f, Enumerable.Range(0, 10).Select(_ => ai.GetPoints(AiActionType.AttackFort, C(Wales), C(England), C(England).FortCtrls.Single())));
        // At war with Normandy, whose forts guard all its border but columns 94 and 95, England
        // attacks there, its weights keeping it from a fort.
        Act(M<TASetInWarModel>("CountryName1", "England", "CountryName2", "Normandy"));
        for (int column = 26; column < 94; column += 5)
            C(Normandy).CreateFort(new LandscapeFortData { ConfigId = "f01", Pivot = new Point2Int(14, column), Power = 30 });
        C(England).Resources.MultiplierOffsetForAttackFort[0] = -1;
        C(England).TickAi();
        Assert.InRange(C(England).Policy.GetWarGroup(Normandy).AttackPivot.column, 94, 95);
    }

    [Fact]
    public void TriggerConditionsHoldByTypeAndTriggersFireInTheirPhase()
    {
        Mission1(); // turn 0; England (fort Hastings, power 30) borders the others, Scotland borders Wales
        Act(M<TASetInWarModel>("CountryName1", "England", "CountryName2", "Wales"));
        var cases = new (bool, TriggerConditionModel)[] {
            (true, M<TCEmptyModel>("Flag", true)), (false, M<TCEmptyModel>("Flag", false)),
            (true, M<TCTurnNumberModel>("Number", 0)), (false, M<TCTurnNumberModel>("Number", 1)),
            (true, M<TCIsInWarModel>("CountryName1", "England", "CountryName2", "Wales")), (false, M<TCIsInWarModel>("CountryName1", "England", "CountryName2", "Normandy")),
            (true, M<TCIsInWarAndNeighbourModel>("CountryName1", "Wales", "CountryName2", "England")), (false, M<TCIsInWarAndNeighbourModel>("CountryName1", "Scotland", "CountryName2", "Wales")),
            (true, M<TCIsNotNeighbourModel>("CountryName1", "Normandy", "CountryName2", "Wales")), (false, M<TCIsNotNeighbourModel>("CountryName1", "England", "CountryName2", "Normandy")),
            (false, M<TCIsNotNeighbourModel>("CountryName1", "Normandy", "CountryName2", "Ireland", "CountriesExist", true)), (true, M<TCIsNotNeighbourModel>("CountryName1", "Normandy", "CountryName2", "Ireland")),
            (true, M<TCTargetsExistModel>("FortIdArray", new[] { "Hastings" })), (false, M<TCTargetsExistModel>("FortIdArray", new[] { "Hastings", "Dover" })),
            (true, M<TCTargetsDoesNotExistModel>("CountryNameArray", new[] { "Ireland" }, "FortIdArray", new[] { "Dover" })),
            (false, M<TCTargetsDoesNotExistModel>("CountryNameArray", new[] { "England" })), (false, M<TCTargetsDoesNotExistModel>("FortIdArray", new[] { "Hastings" })),
            (true, M<TCFortPowerModel>("FortId", "Hastings", "Power", 30)), (true, M<TCFortPowerModel>("FortId", "Hastings", "Power", 40)),
            (false, M<TCFortPowerModel>("FortId", "Hastings", "Power", 40, "IsAbove", true)), (true, M<TCFortPowerModel>("FortId", "Hastings", "Power", 20, "IsAbove", true)),
        };
        Assert.Equal(cases.Select(c => c.Item1), cases.Select(c => Cond(c.Item2)));
        // Two true triggers, one of the player's move and one of the economy: only the first fires, and goes.
        var data = new TriggerSystemData { Repeats = new[] { false, false }, Phases = new[] { GameStates.PlayerMove, GameStates.Economy },
            ConditionModels = new TriggerConditionModel[] { M<TCEmptyModel>("Flag", true), M<TCEmptyModel>("Flag", true) },
            ActionModels = new TriggerActionModel[] { M<TAAddFoodModel>("CountryName", "Wales", "Value", 10), M<TAAddFoodModel>("CountryName", "Wales", "Value", 100) } };
        var system = TriggerSystemCtrl.CreateInstance();
        system.LoadFromModel(data);
        for (var tick = system.TickHandler(GameStates.PlayerMove); tick.MoveNext();) { }
        Assert.Equal(10, C(Wales).Resources.Cs_Foodstorage);
        Assert.Equal(new[] { GameStates.Economy }, data.Phases);
        // Destroyed, the system loads again.
        system.DestroySystem();
        system.LoadFromModel(data);
    }

    [Fact]
    public void TriggerActionsTakeEffectByType()
    {
        Mission1(); // turn 0: Scotland 45 farmers, England 59, nobody has soldiers or food
        foreach (var m in new TriggerActionModel[] {
            M<TAAddSoldiersModel>("CountryName", "Scotland", "Value", 30), M<TARemoveSoldiersModel>("CountryName", "Scotland", "Value", 10),
            M<TAAddFarmersModel>("CountryName", "Scotland", "Value", 5), M<TARemoveFarmersModel>("CountryName", "Scotland", "Value", 10),
            M<TAAddFoodModel>("CountryName", "Scotland", "Value", 100), M<TARemoveFoodModel>("CountryName", "Scotland", "Value", 30),
            M<TASetAIMultiplierAttModel>("CountryName", "England", "AttScript", 2f), M<TASetAIMultiplierDwModel>("CountryName", "England", "DwScript", -1),
            M<TASetAIMultiplierF2SModel>("CountryName", "England", "F2SScript", 1f), M<TASetAIMultiplierAFModel>("CountryName", "England", "AFScript", 2f),
            M<TASetAIMultiplierBUFModel>("CountryName", "England", "BUFScript", -1f),
            M<TAPlaceFortModel>("OwnerName", "England", "FortConfigId", "f01", "FortId", "Dover", "Column", 90, "Row", 30),
            M<TASetAttackModel>("AttackerCountryName", "Scotland", "DefenderCountryName", "England", "Soldiers", 40), // at peace: as rebels
            M<TARebelModel>("CountryNameToRebel", "England", "RebelsOwnerName", "Normandy", "Chance", 1f, "FarmersPer", 0.5f),
            M<TASetInWarModel>("CountryName1", "England", "CountryName2", "Wales") })
            Act(m);
        var (scotland, england) = (C(Scotland).Resources, C(England).Resources);
        Assert.Equal(new[] { 20 + 40, 40, 70, 59 - 29 }, new[] { scotland.Cs_Soldiers, scotland.Get_Cs_Farmers(), scotland.Cs_Foodstorage, england.Get_Cs_Farmers() });
        Assert.Equal(new[] { 2f, -1f, 1f, 2f, -1f }, new[] { england.MultiplierOffsetForAttack[0], england.MultiplierOffsetForDeclareWar[0], england.MultiplierOffsetForF2S[0], england.MultiplierOffsetForAttackFort[0], england.MultiplierOffsetForBuildUpgradeFort[0] });
        Assert.Contains(C(England).FortCtrls, f => f.FortId == "Dover");
        Assert.True(C(Scotland).Policy.RebelExists(England) && C(Normandy).Policy.RebelExists(England) && C(England).Policy.IsRelationWar(Wales));
        Act(M<TAMakePeaceModel>("CountryName1", "England", "CountryName2", "Wales"));
        Assert.True(C(England).Policy.IsRelationPeace(Wales) && C(Wales).Policy.IsRelationPeace(England));
        Act(M<TASetLandModel>("SenderName", "Wales", "ReceiverName", "Scotland"));
        Assert.True(C(Scotland).Resources.Get_Cs_Land() == 1152 + 504 && Game.World.CountryCtrls.All(c => c.LandId != Wales));
        var intro = Act(M<TAShowIntroModel>("MessageKey", "NormanIntro")); // no delay: it waits for a tap
        var next = Act(M<TAShowIntroModel>("MessageKey", "IntroLevelIntro1")); // queued: it waits for a tap of its own
        Assert.Contains("text _textLabel: " + LocalizationManager.Get("NormanIntro"), Play.Run(null, "show", "tap 10 10"));
        Assert.Contains("text _textLabel: " + LocalizationManager.Get("IntroLevelIntro1"), Play.Run(null, "show", "tap 10 10"));
        Assert.False(intro.Work || next.Work);
        // A dialog's text with '<' near its end types out whole and closes on OK.
        var dialog = new DialogData { Title = "Odds", Message = "England 2 <3" };
        DialogWindow.Show(dialog);
        Assert.Contains("text TextLabel: England 2 <3", Play.Run(null, "wait 1", "show", "click BtnOk"));
        Assert.Equal(DialogState.Done, dialog.State);
        // (Dialogs, the mission's end mark and its completed key: see the campaign test.)
        Act(M<TAEndTurnModel>("NextGameState", GameStates.GameEnd));
        Act(M<TASetPlayerCountryModel>("CountryName", "Scotland"));
        Assert.True(Game.Fsm.State == GameStates.GameEnd && Game.World.Player.LandId == Scotland);
    }
}
