using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using Xunit;

// Jobs 4, 5, 7, 8, 9 and 16 (custom game, country select, the player's turn, the manager, forts, the
// camera) through the start, and the rules they rest on. Seed 1's small world with four countries:
// the player Burgundy in the east, Flanders its neighbour in the middle (cell 50 18), Norway in the
// south, Normandy in the west (cell 10 40).
public class JobsBattleTests
{
    // A new custom game in Battle. Tutorials count as seen, and the bonus pool (shuffled once a
    // process) is made before the seed, so every test draws the same.
    static string NewGame(params string[] more)
    {
        NoSave();
        RuntimeHelpers.RunClassConstructor(typeof(BonusSystem).TypeHandle);
        Game.Static.Saver.SetInt("tut_game", 1);
        Game.Static.Saver.SetInt("tut_fort", 1);
        return Play.Run("_Main", new[] { "click BtnCustomGame", "click BtnGenerate", "click BtnStart" }.Concat(more).ToArray());
    }

    // Without a save the menu opens the custom game without its reset warning.
    static void NoSave()
    {
        RuntimeHelpers.RunClassConstructor(typeof(Play).TypeHandle);
        File.Delete(Constants.SAVES_FULLNAME);
    }

    static LandscapeCountryCtrl Country(string name) => Game.World.CountryCtrls.First(c => c.LandName == name);
    static GuiBsStatePlay PlayState => (GuiBsStatePlay)Game.Gui.StateHandler;

    // Makes the player and Flanders enemies, as the war phase does with a declaration.
    static LandscapeCountryCtrl AtWarWithFlanders()
    {
        var flanders = Country("Flanders");
        Game.World.Player.Policy.AddDeclareWar(flanders.LandId, flanders.GetBorderList(Game.World.Player.LandId)[0]);
        Game.World.Player.Policy.ProcessDeclareWar();
        return flanders;
    }

    [Fact]
    public void CustomGameGeneratesTheChosenWorld()
    {
        NoSave();
        var output = Play.Run("_Main", "click BtnCustomGame", "click MapSizeMedium", "click CountriesLarge", "click BtnGenerate", "show");
        Assert.Contains("scene: CountrySelect", output);
        Assert.Equal(Constants.BattleMap.MAP_MEDIUM, Game.MapCore.Size);
        var countries = Game.World.CountryCtrls;
        Assert.Equal(8, countries.Length);
        foreach (var country in countries)
        {
            // One piece of land: a flood over its cells from one of them reaches all.
            var cells = new HashSet<GridPoint2>(country.GetLandList());
            var reached = new List<GridPoint2> { cells.First() };
            cells.Remove(reached[0]);
            for (int i = 0; i < reached.Count; i++)
                foreach (var (r, c) in new[] { (1, 0), (-1, 0), (0, 1), (0, -1) })
                {
                    int row = reached[i].row + r, column = reached[i].column + c;
                    if (GridPoint2.InRange(row, column) && cells.Remove(GridPoint2.Get(row, column))) reached.Add(GridPoint2.Get(row, column));
                }
            Assert.Empty(cells);
            // A relationship with every other country (a missing one throws), at peace; none with itself.
            Assert.All(countries.Where(o => o != country), o => Assert.True(country.Policy.IsRelationPeace(o.LandId)));
            Assert.ThrowsAny<Exception>(() => country.Policy.IsRelationPeace(country.LandId));
        }
        // Back (on country select) closes the world and returns to the menu.
        Assert.Contains("scene: _Main", Play.Run(null, "click BtnBack", "show"));
        Assert.False(Game.IsLoaded);
    }

    [Fact]
    public void CountrySelectTapMakesTheCountryThePlayersAndStartSavesIt()
    {
        NoSave();
        var output = Play.Run("_Main", "click BtnCustomGame", "click BtnGenerate", "tap 10 40", "show");
        Func<LandscapeCountryCtrl[]> overlaid = () => Game.World.CountryCtrls.Where(c => ((LandscapeCountryView)c.View).CachedMeshRenderer.materials.Length > 1).ToArray();
        Assert.Empty(overlaid()); // the player's overlay waits for Start
        // Water borders rebuild in place, their old lines back in the pool; a pair with no border has none to colour.
        UnityEngine.Transform lines = Game.CanvasWorldSpace.Foreground.CanvasView.BordersView.CachedTransform;
        int drawn = lines.childCount;
        Game.MapDrawer.Border.RefreshBorderWater(Game.World.LandscapeWaterCtrl.LandId);
        Assert.Equal(drawn, lines.childCount);
        var apart = Game.World.CountryCtrls.First(c => c != Game.World.Player && !c.IsNeighbour(Game.World.Player.LandId));
        Game.MapDrawer.Border.DrawDottedLineOfRed(apart.LandId, Game.World.Player.LandId);
        Game.MapDrawer.Border.DrawDottedLineOfBlack(apart.LandId, Game.World.Player.LandId);
        output += Play.Run(null, "click BtnStart", "show");
        Assert.Equal(new[] { Game.World.Player }, overlaid());
        // Its name gives way to the player's mark, and the old player's name comes back.
        Assert.Contains("text CountryName: Normandy", output);
        Assert.Contains("text Burgundy: Burgundy", output);
        Assert.Contains("scene: Battle", output);
        Assert.Equal("Normandy", Game.World.Player.LandName);
        Assert.True(File.Exists(Constants.SAVES_FULLNAME));
    }

    [Fact]
    public void PlayerDeclaresWarAttacksMovesTheAttackAndEndsTheTurn()
    {
        // A tap on one's own land near the border (67 5) asks about the neighbour there.
        var output = NewGame("tap 67 5", "show", "click BtnYes", "click BtnManager", "slide Slider -100", "click BtnManager",
            "click BtnEndTurn", "tap 0 0", "tap 50 18", "show", "slide Slider 5", "click BtnOk");
        Assert.Contains("text Country: Flanders", output);
        Assert.Contains("text SoldiersMaxValue: (8)", output); // the soldiers the manager made
        LandscapeCountryCtrl player = Game.World.Player, flanders = Country("Flanders");
        Assert.True(player.Policy.IsRelationWar(flanders.LandId));
        var group = player.Policy.GetWarGroup(flanders.LandId);
        var pivot = group.AttackPivot;
        output = Play.Run(null, "drag 63 18 58 14", "show", "click BtnEndTurn", "show");
        Assert.Contains("icon IconAttack at 61 14", output);
        Assert.NotEqual(pivot, group.AttackPivot);
        // The next turn came with land taken from Flanders.
        Assert.Contains("turn: 2", output);
        Assert.True(player.LandSize > 1032);
    }

    [Fact]
    public void ManagerShowsTheTabsConvertsFarmersAndDeclaresPeaceFromTheWarList()
    {
        var output = NewGame("tap 50 18", "click BtnYes", "click BtnManager", "slide Slider -100", "show", "click BtnEndTurn", "tap 0 0",
            "click TabEconomy", "show", "click TabWar", "click BtnDeclarePeace", "click BtnYes");
        Assert.Contains("text Territory: 1032\ntext Population: 40 / 201\ntext Soldiers: 0 / 134", output);
        Assert.Contains("text FoodProduction: ", output);
        var player = Game.World.Player;
        // The soldiers came at the turn's end; the stats popup then counted up to the new figures.
        Assert.Equal("8", PlayState.EconomyStatsWindow.Solders.Text.text);
        Assert.Equal(player.Resources.Get_Cs_Farmers().ToString(), PlayState.EconomyStatsWindow.Farmers.Text.text);
        Assert.False(PlayState.EconomyStatsWindow.NewsPanel.activeSelf); // no starvation, no news
        Assert.True(player.Policy.IsDeclarePeace(Country("Flanders").LandId));
    }

    [Fact]
    public void FortIsPlacedBuiltAndUpgraded()
    {
        var output = NewGame("click BtnFort", "show", "click BtnYes", "show", "drag 48 24 80 20", "click BtnAccept", "show");
        Assert.Contains("text TextLabel: Build a fort? It takes <color=#00ff00ff>10</color> farmers and <color=#00ff00ff>2</color> turns", output);
        // A braced word that names no field of the fort stays as it is; the fields after it are filled.
        var text = System.Threading.Tasks.Task.Run(() => Tool.Convert.DecodeRichText("{Farmers}: {FarmersToBuild}", Game.Static.ConfigDb.GetConfig<ConfigFort>("f01")));
        Assert.True(text.Wait(5000));
        Assert.Equal("{Farmers}: <color=#00ff00ff>10</color>", text.Result);
        Assert.Contains("icon CreationView at 48 24", output);
        Assert.Contains("icon LandscapeFortView at 80 20", output);
        Assert.Contains("text UpgradingLabel: 0%", output);
        var fort = Game.World.Player.FortCtrls.Single();
        Assert.Equal(10, Game.World.Player.Resources.Get_Cs_Farmers_Reserved());
        output = Play.Run(null, "click BtnEndTurn", "tap 0 0", "click BtnEndTurn", "tap 0 0", "click BtnUpgrade", "show", "click BtnYes");
        Assert.Contains("text TitleLabel: Fort upgrade", output);
        Assert.Equal((1, false), (fort.Level, fort.Ready));
        Assert.Equal(15, Game.World.Player.Resources.Get_Cs_Farmers_Reserved());
    }

    [Fact]
    public void CameraFitsTheMapZoomsWithTheWheelAndPans()
    {
        NoSave();
        var output = Play.Run("_Main", "click BtnCustomGame", "click BtnGenerate", "show");
        // Country select shows the whole map.
        Assert.Contains("camera: 48 24 zoom 24", output);
        output = NewGame("show", "scroll -0.1", "show", "drag 50 20 40 30", "show", "wait 30", "show", "scroll 1", "show");
        // Battle starts with the largest view inside the map; the wheel zooms in by 2 and back out
        // no further than that; a drag pans and, half a second later, pulls the view back inside.
        Assert.Equal(new[] { "48 24 zoom 23.6", "48 24 zoom 21.6", "58 14 zoom 21.6", "52.1 21.6 zoom 21.6", "48 23.6 zoom 23.6" },
            Regex.Matches(output, "camera: (.*)").Select(m => m.Groups[1].Value));
        Assert.Equal(CameraCtrl.Instance.ZoomMax, CameraCtrl.Instance.Zoom);
        Assert.False(CameraCtrl.Instance.IsBlackScreen());
        // A tween to a zoom past the limits (the war phase's 0 with no player) ends at the limit.
        CameraCtrl.Instance.ZoomTo(0);
        Play.Run(null, "wait 30");
        Assert.False(CameraCtrl.Instance.IsWorking);
    }

    [Fact]
    public void DeclarationsWaitForTheWarPhaseAndOnlyTheAiCoolsDown()
    {
        NewGame();
        LandscapeCountryCtrl player = Game.World.Player, flanders = Country("Flanders"), norway = Country("Norway");
        // An AI declaration starts its cooldown: no other declaration towards that country.
        flanders.Policy.AddDeclareWar(norway.LandId, flanders.GetBorderList(norway.LandId)[0]);
        Assert.False(flanders.Policy.CanDeclareWar(norway.LandId));
        // The player's doesn't (the declare-war dialog's Yes; its No withdraws it).
        Play.Run(null, "tap 50 18", "click BtnYes", "tap 50 18", "click BtnNo", "tap 50 18", "click BtnYes");
        Assert.True(player.Policy.IsDeclareWar(flanders.LandId) && player.Policy.IsRelationPeace(flanders.LandId));
        Play.Run(null, "click BtnEndTurn", "tap 0 0");
        // The war phase made both wars, on both sides.
        Assert.True(norway.Policy.IsRelationWar(flanders.LandId) && flanders.Policy.IsRelationWar(player.LandId));
        Assert.True(player.Policy.CanDeclarePeace(flanders.LandId));
        Assert.False(flanders.Policy.CanDeclarePeace(norway.LandId));
        // One AI phase later the cooldown is 4 of 5 (read from the save).
        Game.SaveGameToFile(Constants.SAVES_FULLNAME);
        var saved = Tool.Serializer.DeserializeFromFile<GameData>(Constants.SAVES_FULLNAME).WorldData.LandscapeDataArray
            .OfType<LandscapeCountryData>().Single(c => c.Id == flanders.LandId);
        Assert.Equal(4, saved.RelationshipArray.Single(r => r.LandId == norway.LandId).Cooldown);
        // Peace takes both sides' declarations.
        player.Policy.AddDeclarePeace(flanders.LandId, GridPoint2.Get(18, 63));
        player.Policy.ProcessDeclarePeace();
        Assert.True(player.Policy.IsRelationWar(flanders.LandId));
        flanders.Policy.AddDeclarePeace(player.LandId, GridPoint2.Get(18, 50));
        player.Policy.AddDeclarePeace(flanders.LandId, GridPoint2.Get(18, 63));
        player.Policy.ProcessDeclarePeace();
        Assert.True(flanders.Policy.IsRelationPeace(player.LandId));
    }

    [Fact]
    public void AttackSliderRunsFromNoneToTheFreeSoldiers()
    {
        NewGame();
        LandscapeCountryCtrl flanders = AtWarWithFlanders(), player = Game.World.Player;
        player.Resources.AddSoldiers(10);
        // It opens at all ten and stops there.
        var output = Play.Run(null, "tap 50 18", "slide Slider 25", "show", "slide Slider 4", "click BtnOk");
        Assert.Contains("text SendSoldiersValue: (10)\ntext SoldiersMinValue: (0)\ntext SoldiersMaxValue: (10)", output);
        Assert.Equal((4, 6), (player.Policy.GetSoldiersToAttack(flanders.LandId), player.Resources.GetFreeSoldiersToAttack()));
        // Reopened from its icon, the four sent count back into the maximum; Cancel calls them back.
        output = Play.Run(null, "show", "tap 63 18", "show", "slide Slider -3", "show", "click BtnCancel");
        Assert.Contains("icon IconAttack at 63 18", output);
        Assert.Contains("text SendSoldiersValue: (4)\ntext SoldiersMinValue: (0)\ntext SoldiersMaxValue: (10)", output);
        Assert.Contains("text SendSoldiersValue: (0)", output);
        Assert.Null(player.Policy.GetWarGroup(flanders.LandId));
        Assert.Equal(10, player.Resources.GetFreeSoldiersToAttack());
    }

    [Fact]
    public void ConversionIsBoundByFreeFarmersSoldierRoomAndTheMoveCap()
    {
        // 40 farmers: a fifth of the people may move in a turn (8), fewer than the 40 free farmers
        // and the room for 134 soldiers; with no soldiers none go back to the fields.
        var output = NewGame("click BtnManager", "slide Slider -100", "show", "slide Slider 100");
        var resources = Game.World.Player.Resources;
        Assert.Contains("text SoldiersValue: (8)", output);
        Assert.Equal(0, resources.FarmersToSoldiers);
        // 20 soldiers and 40 farmers: back to the fields at most a fifth of the 60 people (12),
        // within the 20 soldiers and the farms' room (67 - 40).
        resources.AddSoldiers(20);
        PlayState.UpdateManagerData();
        Play.Run(null, "slide Slider 100");
        Assert.Equal(-12, resources.FarmersToSoldiers);
    }

    [Fact]
    public void FortRulesCostPlacementBuildTurnsAndTheUpgradeChain()
    {
        NewGame();
        var player = Game.World.Player;
        // The chain f01 -> f02 -> f03, each dearer; f03 is the last.
        var configs = new[] { "f01", "f02", "f03" }.Select(id => Game.Static.ConfigDb.GetConfig<ConfigFort>(id)).ToArray();
        Assert.Equal(new[] { "f02", "f03", "" }, configs.Select(c => c.UpgradeConfigId ?? ""));
        Assert.Equal(new[] { (10, 2), (15, 3) }, configs.Take(2).Select(c => (c.FarmersToBuild, c.TurnToBuild)));
        // The preview turns down foreign land and another fort's reach: Accept does nothing there.
        Play.Run(null, "click BtnFort", "click BtnYes", "click BtnAccept", "drag 48 24 80 20", "click BtnAccept",
            "click BtnFort", "click BtnYes", "drag 48 24 82 20", "click BtnAccept", "click BtnCancel");
        var fort = player.FortCtrls.Single();
        // Built in two turns; the reserved farmers come back.
        fort.Turn();
        Assert.Equal((false, 50), (fort.Ready, fort.UpgradingInPercent));
        fort.Turn();
        Assert.Equal((true, 0), (fort.Ready, player.Resources.Get_Cs_Farmers_Reserved()));
        for (int i = 0; i < 3 + 3 + 1; i++) { if (fort.CanUpgrade()) fort.StartUpgrading(); fort.Turn(); }
        // Up to f03, three stars, then no further upgrade.
        Assert.Equal(("f03", configs[2].Stars, false), (fort.ConfigId, fort.Level, fort.CanUpgrade()));
        // Too few free farmers: the Fort button only says so.
        player.Resources.RemoveFarmersAndClamp(player.Resources.Get_Cs_Farmers_Free() - 9);
        var output = Play.Run(null, "click BtnFort", "show", "click BtnOk");
        Assert.Contains("text TextLabel: Not enough farmers", output);
        Assert.DoesNotContain("BtnAccept", output);
    }

    [Fact]
    public void FortsRoundTripThroughTheSave()
    {
        // LandscapeFortData is no ProtoInclude of LandscapeData (PBN0013): it travels as the
        // country's FortDataArray, and its cells are rebuilt from the pivot on load.
        NewGame();
        var player = Game.World.Player;
        // One half built, one finished and half a turn into its upgrade.
        player.CreateFort(GridPoint2.Get(20, 80), "f01");
        player.CreateFort(GridPoint2.Get(40, 88), "f01");
        player.FortCtrls.ForEach(f => f.Turn());
        player.FortCtrls[1].Turn();
        player.FortCtrls[1].StartUpgrading();
        Play.Run(null, "pause");
        Play.Run("_Main", "click BtnLoadLastGame");
        var forts = Game.World.Player.FortCtrls;
        Assert.Equal(new[] { (GridPoint2.Get(20, 80), "f01", 0, 50, false), (GridPoint2.Get(40, 88), "f01", 1, 0, false) },
            forts.Select(f => (f.Pivot, f.ConfigId, (int)f.Level, f.UpgradingInPercent, f.Ready)));
        Assert.True(forts[0].InRangeOfLand(GridPoint2.Get(21, 81)));
        Assert.Equal(10 + 15, Game.World.Player.Resources.Get_Cs_Farmers_Reserved());
        // Fort data added mid-upgrade reserves the farmers of the level it is building.
        Game.World.Player.CreateFort(new LandscapeFortData { ConfigId = "f01", Pivot = new Point2Int(10, 80), Level = 1, Building = true });
        Assert.Equal(10 + 15 + 15, Game.World.Player.Resources.Get_Cs_Farmers_Reserved());
    }

    [Fact]
    public void FortStopsAWeakerAttackAndRegainsItsPower()
    {
        NewGame();
        LandscapeCountryCtrl flanders = AtWarWithFlanders(), player = Game.World.Player;
        player.Resources.AddSoldiers(10);
        // A finished fort of Flanders' on the border cell the attack aims at.
        var pivot = Game.MapCore.GetNearInvaderCellPosition(GridPoint2.Get(18, 50), player.LandId);
        flanders.CreateFort(new LandscapeFortData { ConfigId = "f01", Pivot = new Point2Int(pivot.row, pivot.column), Power = 30 });
        var fort = flanders.FortCtrls.Single();
        Play.Run(null, "tap 50 18", "click BtnOk");
        var power = player.Policy.GetWarGroup(flanders.LandId).AttackPower;
        // The war phase (paused on Flanders' peace offer): the fort took the blow and killed all ten.
        var output = Play.Run(null, "click BtnEndTurn", "show");
        Assert.Contains("text HpLabel: " + (30 - power) + "/30", output);
        Assert.Equal((0, 870), (player.Resources.Cs_Soldiers, flanders.LandSize));
        // The economy phase regenerates it.
        Play.Run(null, "click BtnNo", "tap 0 0");
        Assert.Equal(Math.Min(30, 30 - power + Game.Static.ConfigDb.GetConfig<ConfigFort>("f01").Regeneration), fort.Power);
    }
}
