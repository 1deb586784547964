/*
 * Drives the main menu, campaign, saves, game end, purchases, ads and analytics through Play.Run,
 * which replays scripted player commands (click, tap, slide, show, map, pause, wait) and returns
 * the printed log that the asserts search. A call given a scene name starts that scene. A call
 * given null goes on from where the previous call stopped, so the order of calls inside each test
 * matters. The tests share the save file at Constants.SAVES_FULLNAME and the tutorial, level-key
 * and store state in Game.Static, so most tests delete or reset what they rely on before they
 * start. Tests that mark levels completed reset the level keys at their end.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Soomla.Store;
using UnityEngine;
using Xunit;

// The menu, campaign, save, game-end and service jobs, through the start as a player drives it.
public class JobsMenuTests
{
    // A fresh custom game (4 countries, seed 1: the player is Burgundy), tutorial closed.
    static string StartCustomGame(params string[] more)
    {
        // Without a save, the custom-game button goes straight to its panel; with one, it first
        // asks whether to overwrite the save, and that question would take the scripted clicks.
        File.Delete(Constants.SAVES_FULLNAME);
        // Resetting the tutorial makes its dialog appear on this run, so the final BtnOk has a
        // known dialog to close.
        Game.Static.Tutorial.Reset();
        // Extra commands run in the same call after the start; LoadLastGameContinuesTheSave passes
        // a war, a manager slide and an end of turn this way.
        return Play.Run("_Main", new[] { "click BtnCustomGame", "click BtnGenerate", "click BtnStart", "click BtnOk" }.Concat(more).ToArray());
    }

    // Mission 1 (Normandy against England), its tutorial and goal dialogs closed.
    static string StartMission1()
    {
        File.Delete(Constants.SAVES_FULLNAME);
        Game.Static.Tutorial.Reset();
        return Play.Run("_Main", "click BtnCampaign", "click BtnMission1", "click BtnOk", "click BtnOk");
    }

    /// <summary>
    /// First throws InvalidOperationException when no country has that name.
    /// </summary>
    static LandscapeCountryCtrl Country(string name) => Game.World.CountryCtrls.First(c => c.LandName == name);

    // Turn, map, each country's stats and wars, and the player.
    static string Snapshot()
    {
        // Each line holds the name, land, soldiers, farmers and food storage, then the countries
        // this one is at war with, in CountryCtrls order, so two snapshots of the same state are
        // equal strings.
        var countries = Game.World.CountryCtrls.Select(c => c.LandName + " " + c.Resources.Get_Cs_Land() + " " + c.Resources.Cs_Soldiers
            + " " + c.Resources.Get_Cs_Farmers() + " " + c.Resources.Cs_Foodstorage + " war:"
            + string.Join(",", Game.World.CountryCtrls.Where(o => o != c && c.Policy.IsRelationWar(o.LandId)).Select(o => o.LandName)));
        // The first line of the map command's output is skipped; the remaining rows go into the
        // snapshot, so a restored game must also match cell for cell.
        var map = Play.Run(null, "map").Split('\n').Skip(1);
        return Game.Time.Turn + " " + Game.World.Player.LandName + "\n" + string.Join("\n", countries) + "\n" + string.Join("\n", map);
    }

    [Fact]
    public void MainMenuMovesBetweenPanels()
    {
        File.Delete(Constants.SAVES_FULLNAME);
        // Each show after a panel switch records that panel's buttons; the last show checks that
        // the menu returns after the final BtnBack.
        var output = Play.Run("_Main", "show", "click BtnCustomGame", "show", "click BtnBack", "click BtnSettings", "show",
            "click BtnBack", "click BtnCampaign", "show", "click BtnBack", "show");
        Assert.Contains("text VersionLabel: " + Constants.APPLICATION_VERSION, output);
        Assert.Contains("BtnGenerate", output);
        Assert.Contains("buttons: BtnMusicOff BtnBack", output);
        Assert.Contains("BtnDonate BtnMission1", output);
        // EndsWith pins the full, ordered button list of the menu as it is once the campaign panel
        // is left.
        Assert.EndsWith("buttons: BtnCampaign BtnCustomGame BtnSettings BtnForum BtnExit BtnOpenAllLevels\n", output);

        // With a save, a new game asks first: No stays in the menu, Yes goes on.
        File.WriteAllBytes(Constants.SAVES_FULLNAME, new byte[1]);
        // With the one-byte save present, BtnCustomGame asks first; No keeps the menu, and the
        // second BtnCustomGame followed by Yes reaches the custom-game panel, whose buttons begin
        // BtnBack BtnGenerate.
        output = Play.Run("_Main", "click BtnCustomGame", "show", "click BtnNo", "show", "click BtnCustomGame", "click BtnYes", "show");
        Assert.Contains("text TextLabel: A saved game exists. Starting a new game will erase it. Continue?", output);
        Assert.Contains("BtnSendEmail\n> click BtnCustomGame", output); // No: the menu as it was
        Assert.Contains("BtnBack BtnGenerate", output);
        // Removing the dummy save keeps later tests from loading it or being asked about it.
        File.Delete(Constants.SAVES_FULLNAME);
    }

    [Fact]
    public void MusicButtonsPlayAndPauseTheMusic()
    {
        Play.Run("_Main");
        // Started by hand so that the off button has music to pause.
        Game.Static.Audio.Play(); // the music plays from the first launch on
        var output = Play.Run(null, "click BtnSettings", "show", "click BtnMusicOff", "show");
        Assert.Contains("buttons: BtnMusicOff BtnBack", output);
        Assert.Contains("buttons: BtnMusicOn BtnBack", output);
        Assert.False(Game.Static.Audio.IsPlaying);

        StartMission1();
        // In battle, the options panel has a single BtnMusic toggle; the music was switched off in
        // the menu, so one click turns it back on, which shows that the setting carried over into
        // the battle scene.
        output = Play.Run(null, "click BtnOptions", "show", "click BtnMusic", "show");
        Assert.Contains("text MusicValue: Music: off", output);
        Assert.Contains("text MusicValue: Music: on", output);
        Assert.True(Game.Static.Audio.IsPlaying);
    }

    [Fact]
    public void CampaignMissionLoadsItsMapAndTriggers()
    {
        File.Delete(Constants.SAVES_FULLNAME);
        Game.Static.Tutorial.Reset();
        // Unlike StartMission1, the first show comes before any dialog is closed, so the trigger's
        // fort icon and goal title are captured as they first appear.
        var output = Play.Run("_Main", "click BtnCampaign", "click BtnMission1", "show", "click BtnOk", "show");
        Assert.Contains("scene: Battle", output);
        Assert.Equal(new[] { "England", "Normandy", "Scotland", "Wales" }, Game.World.CountryCtrls.Select(c => c.LandName));
        Assert.Equal("Normandy", Game.World.Player.LandName);
        Assert.Contains("icon LandscapeFortView at 56 24", output); // the trigger's fort at Hastings
        Assert.Contains("text TitleLabel: The Norman Conquest", output); // the trigger's goal dialog
    }

    [Fact]
    public void CompletedMissionKeysUnlockTheNextMission()
    {
        // Clears the completed-level keys, so only mission 1 is offered at first.
        Game.Static.Level.Reset();
        var output = Play.Run("_Main", "click BtnCampaign", "show");
        Game.Static.Level.LevelCompleted("ChampaignMission1");
        // The key set between the calls must show up in the second list, and BtnOpenAllLevels then
        // opens the third mission as well.
        output += Play.Run(null, "wait 1", "show", "click BtnBack", "click BtnOpenAllLevels", "click BtnCampaign", "show");
        // Three button lines are expected: before the key, after it, and after BtnOpenAllLevels,
        // and the indexes below follow that order.
        var lists = output.Split('\n').Where(l => l.StartsWith("buttons:")).ToArray();
        Assert.Equal("buttons: BtnBack BtnDonate BtnMission1", lists[0]);
        Assert.Equal("buttons: BtnBack BtnDonate BtnMission1 BtnMission2", lists[1]);
        Assert.Contains("BtnMission2 BtnMission3", lists[2]);
        Game.Static.Level.Reset();
    }

    [Fact]
    public void LoadLastGameContinuesTheSave()
    {
        // A war, a conversion and a turn, then Exit in the options saves.
        StartCustomGame("tap 58 10", "click BtnYes", "click BtnManager", "slide Slider -20", "click BtnManager", "click BtnEndTurn", "tap 10 10");
        // The snapshot is taken before saving so that it can be compared with the game loaded back
        // from the file.
        var before = Snapshot();
        Assert.Contains("Burgundy 1032 8 ", before);
        Assert.Contains("war:Flanders", before);
        // Deleting the save first means that its presence afterwards proves BtnExitGame wrote it,
        // not StartCustomGame.
        File.Delete(Constants.SAVES_FULLNAME);
        Play.Run(null, "click BtnOptions", "click BtnExitGame");
        Assert.True(File.Exists(Constants.SAVES_FULLNAME));

        var output = Play.Run(null, "click BtnLoadLastGame", "show");
        Assert.Contains("state: PlayerMove", output);
        // Equal snapshots mean that the turn, the player, every country's figures and wars, and
        // the map all came back from the save.
        Assert.Equal(before, Snapshot());

        // Left while mission 1's first message is open, the game closes with no exception.
        var errors = new StringWriter();
        // Console.Error is swapped for a StringWriter and restored in finally even if Play.Run
        // throws, so later tests keep writing errors to the real stream.
        var console = Console.Error;
        Console.SetError(errors);
        File.Delete(Constants.SAVES_FULLNAME);
        try { Play.Run("_Main", "click BtnCampaign", "click BtnMission1", "click BtnOptions", "click BtnExitGame"); }
        finally { Console.SetError(console); }
        // An empty buffer means nothing reached standard error during the exit.
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void GameSavesAfterCountrySelectAndOnPause()
    {
        // StartCustomGame deletes the save first, so the file here was written by the country
        // selection.
        StartCustomGame();
        Assert.True(File.Exists(Constants.SAVES_FULLNAME));
        // Deleted again so that only the pause command can write a new one.
        File.Delete(Constants.SAVES_FULLNAME);
        Play.Run(null, "pause");
        Assert.True(File.Exists(Constants.SAVES_FULLNAME));
    }

    [Fact]
    public void MissionCompletedScreenReturnsToMenuAndUnlocksTheNext()
    {
        Game.Static.Level.Reset();
        StartMission1();
        Country("England").Resources.RemoveFarmersAndClamp(1000); // England falls in this war phase
        // After the end of turn, show captures the completion screen, BtnOk returns to the menu,
        // and the campaign list is shown with the next mission.
        var output = Play.Run(null, "click BtnEndTurn", "tap 10 10", "show", "click BtnOk", "click BtnCampaign", "show");
        Assert.Contains("text Title: Mission completed", output);
        Assert.Contains("state: GameEnd", output);
        Assert.Contains("scene: _Main", output);
        Assert.Contains("BtnMission1 BtnMission2", output);
        // The key is stored under the spelling ChampaignMission1, the same key that
        // CompletedMissionKeysUnlockTheNextMission sets by hand.
        Assert.True(Game.Static.Level.HasKey("ChampaignMission1"));
        Game.Static.Level.Reset();
    }

    [Fact]
    public void DefeatAndVictoryScreens()
    {
        StartCustomGame();
        // The same removal used on England in the mission test, applied here to the player, so
        // ending the turn gives the defeat screen.
        Game.World.Player.Resources.RemoveFarmersAndClamp(1000);
        var output = Play.Run(null, "click BtnEndTurn", "show");
        Assert.Contains("text Title: Defeat", output);

        StartCustomGame();
        // Every country except the player is emptied, so ending the turn gives the victory screen,
        // and its BtnOk returns to the menu.
        foreach (var c in Game.World.CountryCtrls.Where(c => c != Game.World.Player))
            c.Resources.RemoveFarmersAndClamp(1000);
        output = Play.Run(null, "click BtnEndTurn", "show", "click BtnOk", "show");
        Assert.Contains("text Title: Victory", output);
        Assert.Contains("scene: _Main", output);
    }

    [Fact]
    public void TutorialDialogsShowOnceAndHelpShowsThemAgain()
    {
        var game = "text TitleLabel: How to play\ntext TextLabel: Tap a neighbouring country";
        var fort = "text TextLabel: A fort guards the land";
        File.Delete(Constants.SAVES_FULLNAME);
        // A fresh launch: no tutorial dialog an earlier run left open.
        typeof(Game.Static).GetField("_tutorial", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Game.Static.Tutorial.Reset();
        var first = Play.Run("_Main", "click BtnCampaign", "click BtnMission1", "show", "click BtnOk", "click BtnOk", "click BtnFort", "show", "click BtnOk");
        Assert.Contains(game, first);
        Assert.Contains(fort, first);

        // One BtnOk fewer than in the first run, because the How to play dialog is not shown
        // again; the fort press is answered with BtnNo.
        var again = Play.Run("_Main", "click BtnCampaign", "click BtnMission1", "click BtnOk", "click BtnFort", "show", "click BtnNo");
        Assert.DoesNotContain("How to play", again);

        // Help from the options reopens the How to play dialog even though it was already seen.
        var help = Play.Run(null, "click BtnOptions", "click BtnHelp", "show");
        Assert.Contains(game, help);
    }

    [Fact]
    public void DonateOpensThePurchasePanelAndTheStoreAnswersUnpaid()
    {
        File.Delete(Constants.SAVES_FULLNAME);
        var output = Play.Run("_Main", "click BtnCampaign", "click BtnDonate", "click BtnPurchase", "show");
        // The test store logs the request and answers not bought, so the balance checked below
        // stays empty.
        Assert.Contains("[Store] buy requested: test_buy_campaign_0 (payload test321), not bought", output);
        Assert.Contains("BtnBack BtnPurchase", output);
        Assert.False(Game.Static.Purchase.HasBalance());
    }

    [Fact]
    public void PurchasePanelsFollowTheStoreBalance()
    {
        // A fresh launch offers the purchase once, in the menu, after the last free level.
        File.Delete(Constants.SAVES_FULLNAME);
        // The static property is set through reflection to match a fresh launch, when the offer
        // may still be shown.
        typeof(PurchaseSystem).GetProperty("CanShowPurchaseInMainMenu").SetValue(null, true);
        Game.Static.Level.LevelCompleted(Constants.CampaignLevels.LAST_FREE_LEVEL_KEY);
        // The back button is named by its panel path, so the click reaches the purchase panel's
        // own BtnBack.
        var output = Play.Run("_Main", "show", "click PanelCampaignBuy/BtnBack", "show");
        Assert.Contains("BtnOpenAllLevels BtnBack BtnPurchase", output);
        Assert.EndsWith("BtnOpenAllLevels\n", output);
        // A second menu launch has no purchase button, so the offer appears only once.
        Assert.DoesNotContain("BtnPurchase", Play.Run("_Main", "show"));

        // Once bought, the panel thanks the player and offers no purchase.
        StoreInventory.SetBalanceForTest(WonAssets.NO_ADS_LTVG.ItemId, 1);
        output = Play.Run("_Main", "click BtnCampaign", "click BtnDonate", "show");
        // Balance and level keys are reset before the asserts, so a failing assert leaves no
        // bought item or completed level behind for later tests.
        StoreInventory.SetBalanceForTest(WonAssets.NO_ADS_LTVG.ItemId, 0);
        Game.Static.Level.Reset();
        Assert.Contains("text DialogText: Thank you", output);
        Assert.DoesNotContain("BtnPurchase", output);
    }

    [Fact]
    public void AdsBannerShowsAboveTheCameras()
    {
        // The banner is read through reflection from GoogleAds's private static field.
        var banner = typeof(GoogleAds).GetField("_bannerView", BindingFlags.NonPublic | BindingFlags.Static);
        StartMission1();
        Assert.True(((GoogleMobileAds.Api.BannerView)banner.GetValue(null)).IsShown);
        // The expected viewport height is 630 of 720 pixels, leaving the bottom 90 for the banner;
        // the comparison uses 3 decimal places.
        Assert.Equal(630f / 720f, Camera.main.rect.height, 3); // a 90 dp banner at 160 dpi
    }

    [Fact]
    public void AnalyticsReportsMapGenerationAndFrameErrors()
    {
        File.Delete(Constants.SAVES_FULLNAME);
        var output = Play.Run("_Main", "click BtnCustomGame", "click CountriesMedium", "click BtnGenerate");
        // The event names the map size and then the country count: the default Small map with the
        // CountriesMedium choice.
        Assert.Contains("Map:Gen:Small:Medium", output);

        // A time system run before its Init throws in its frame: reported, and its time stops, even
        // with a listener that throws at each change of scale (it is logged).
        var time = TimeSystem.CreateInstance();
        // This listener throws on every call, so each change of scale has an exception to log.
        Action failing = () => throw new InvalidOperationException("listener failed");
        time.AddListener(failing);
        time.SetEnabled(true);
        // One waited frame runs the system's update; the analytics line carries the version and
        // the start of the null-reference message.
        output = Play.Run(null, "wait 1");
        Assert.Contains("[Analytics] error event critical: " + Constants.APPLICATION_VERSION + " msg=Object reference", output);
        Assert.Contains("EXCEPTION: msg=listener failed", output);
        // Removing the listener and destroying the system keep it out of later tests' frames;
        // Scale is read afterwards and must be 0.
        time.RemoveListener(failing);
        time.DestroySystem();
        Assert.Equal(0f, time.Scale);
    }

    [Fact]
    public void DebugButtonsMailTheSaveOpenTheForumAndExit()
    {
        // Three known bytes let the assert check that the save's content is carried into the mail
        // body.
        File.WriteAllBytes(Constants.SAVES_FULLNAME, new byte[] { 1, 2, 3 });
        var output = Play.Run("_Main", "click BtnSendEmail", "click BtnForum", "click BtnExit");
        File.Delete(Constants.SAVES_FULLNAME);
        // The subject carries the application version, with its space percent-encoded as %20, and
        // the body holds the save's three bytes in encoded form.
        Assert.Contains("Application.OpenURL: mailto:bugs@strategy-game.example?subject=Bug%20report%20" + Constants.APPLICATION_VERSION + "&body=AQID", output);
        Assert.Contains("Application.OpenURL: http://forum.strategy-game.example/", output);
        Assert.Contains("Application.Quit", output);
    }
}
