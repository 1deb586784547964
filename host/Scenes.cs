/*
 * Builds each scene's object tree when the engine loads that scene by name. Register pairs every
 * name with a builder; the wrapper in Scene records the name in Current and then runs the builder.
 * Each builder first makes the main camera, the EventSystem and a canvas, then creates panels as
 * children of the canvas root. It then adds the root component and assigns it those children.
 * PlayState, Manager and EconomyInfo build nested panel groups and return the component for their
 * caller to store.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

// The scenes' objects with the project's components. Engine-typed fields (Button, Text, Slider, ...)
// are filled by the engine with children named after the field; only project-typed fields, abstract
// types and arrays are set here. A root's own component is added after its children, as they are
// wired before it wakes.
static class Scenes
{
    public const string MapEditor = "MapEditor";
    /// <summary>
    /// Null until the first registered builder runs; Program.Start registers the scenes and prefabs
    /// only while it is still null, so they are registered once however many scenes load.
    /// </summary>
    public static string Current { get; private set; }

    public static void Register()
    {
        Scene("_Main", MainMenu);
        Scene("CountrySelect", CountrySelect);
        Scene("Battle", Battle);
        Scene(MapEditor, Editor);
    }

    static void Scene(string name, System.Action build)
    {
        // Current is set before build runs, so during building and afterwards (for example in
        // Commands.Show) it already names the new scene.
        EngineHost.RegisterScene(name, () => { Current = name; build(); });
    }

    static void MainMenu()
    {
        MainCamera();
        EventSystem();
        var scaler = Canvas("GuiMs");
        var root = scaler.transform;
        var campaignFull = Add<GuiMsPanelCampaignFull>("PanelCampaignFull", root);
        var customGame = Add<GuiMsPanelCustomGame>("PanelCustomGame", root);
        // One radio per Size enum name, in the enum's value order, each named with its prefix, so
        // both groups have the same count and differ only by "MapSize" or "Countries".
        customGame.MapSizeButtons = Radios("MapSize", customGame.transform, SizeNames());
        customGame.CountriesButtons = Radios("Countries", customGame.transform, SizeNames());
        var settings = Add<GuiMsPanelSettings>("PanelSettings", root);
        settings.Music = Radios("BtnMusic", settings.transform, "On", "Off");
        var mainMenu = Add<GuiMsPanelMainMenu>("PanelMainMenu", root);
        var campaignBuy = Add<GuiMsPanelCampaignBuy>("PanelCampaignBuy", root); // shown over the others
        Add<GuiMsApplicationVersion>("ApplicationVersion", root);
        var ms = root.gameObject.AddComponent<GuiMs>();
        ms.CanvasScaler = scaler;
        ms.PanelMainMenu = mainMenu;
        ms.PanelCampaignBuy = campaignBuy;
        ms.PanelCampaignFull = campaignFull;
        ms.PanelCustomGame = customGame;
        ms.PanelSettings = settings;
        var audio = Go("AudioSystem");
        audio.AddComponent<AudioSource>();
        audio.AddComponent<AudioSystem>();
        Add<GoogleAds>("GoogleAds");
    }

    static void CountrySelect()
    {
        var cam = MainCamera();
        cam.gameObject.AddComponent<CameraCtrl>();
        cam.gameObject.AddComponent<CountrySelectCamera>();
        EventSystem();
        var scaler = Canvas("Gui");
        // This scene's canvas holds only GuiDummy, which gets the scaler from its own object; the
        // country selection controller sits beneath it.
        scaler.gameObject.AddComponent<GuiDummy>().CanvasScaler = scaler;
        Add<CountrySelectSceneCtrl>("CountrySelectSceneCtrl", scaler.transform);
        Add<GoogleAds>("GoogleAds");
    }

    static void Battle()
    {
        var cam = MainCamera();
        cam.gameObject.AddComponent<CameraCtrl>();
        EventSystem();
        var scaler = Canvas("GuiBs");
        var root = scaler.transform;
        var off = Add<GuiBsStateOff>("StateOff", root);
        var play = PlayState(root);
        var war = Add<GuiBsStateWar>("StateWar", root);
        var wt = war.transform;
        war.OfferPeace = Add<GuiBsStateWarPanelOfferPeace>("PanelOfferPeace", wt);
        war.DeclareWar = Add<GuiBsStateWarPanelDeclareWar>("PanelDeclareWar", wt);
        war.AcceptedOfferPeace = Add<GuiBsStateWarPanelAcceptedOfferPeace>("PanelAcceptedOfferPeace", wt);
        war.DeclinedOfferPeace = Add<GuiBsStateWarPanelDeclinedOfferPeace>("PanelDeclinedOfferPeace", wt);
        var end = Add<GuiBsStateGameEnd>("StateGameEnd", root);
        root.gameObject.AddComponent<GameCanvasView>();
        var bs = root.gameObject.AddComponent<GuiBs>();
        bs.CanvasScaler = scaler;
        // Commands.Shown treats any GuiState other than GuiBs.Instance.StateHandler as hidden, so
        // at most one of these four states and its panels count as visible at a time.
        bs.StateHandlers = new GuiState[] { off, play, war, end };
        Add<BattleSceneCtrl>("BattleSceneCtrl");
        Add<GoogleAds>("GoogleAds");
    }

    static GuiBsStatePlay PlayState(Transform root)
    {
        var play = Add<GuiBsStatePlay>("StatePlay", root);
        var t = play.transform;
        play.GameWindow = Add<GuiBsStatePlayPanelGame>("PanelGame", t);
        play.ManagerWindow = Manager(t);
        var attack = Add<GuiBsStatePlayPanelAttack>("PanelAttack", t);
        // Convert is a child of the attack panel rather than of StatePlay, so a name path reaches
        // it as "PanelAttack/Convert".
        attack.Convert = Add<GuiBsStatePlayPanelAttackConvert>("Convert", attack.transform);
        play.AttackWindow = attack;
        play.DeclareWarWindow = Add<GuiBsStatePlayPanelDeclareWar>("PanelDeclareWar", t);
        play.DeclarePeaceWindow = Add<GuiBsStatePlayPanelDeclarePeace>("PanelDeclarePeace", t);
        var eco = Add<GuiBsStatePlayPanelEconomyStats>("PanelEconomyStats", t);
        eco.Solders = EconomyInfo("Solders", eco.transform);
        eco.Farmers = EconomyInfo("Farmers", eco.transform);
        eco.Food = EconomyInfo("Food", eco.transform);
        // The popup starts on the stats frame, as SetFrame(false) leaves it; the news text is in its panel.
        eco.NewsStatsWindowFrame = Go("NewsStatsWindowFrame", eco.transform);
        eco.NewsPanel = Go("NewsPanel", eco.transform);
        eco.News = Add<Text>("News", eco.NewsPanel.transform);
        // Both start inactive, so Commands.Shown skips the News text under NewsPanel until the
        // panel is activated.
        eco.NewsStatsWindowFrame.SetActive(false);
        eco.NewsPanel.SetActive(false);
        play.EconomyStatsWindow = eco;
        play.CreationWindow = Add<GuiBsStatePlayPanelCreation>("PanelCreation", t);
        play.OptionsWindow = Add<GuiBsStatePlayPanelOptions>("PanelOptions", t);
        return play;
    }

    static GuiBsStatePlayPanelManager Manager(Transform parent)
    {
        // The component is added after the three tabs and the convert panel exist. Each Tab call
        // adds a button and a panel side by side, e.g. "Stats" gives TabStats and Stats, both
        // under PanelManager.
        var go = Go("PanelManager", parent);
        var t = go.transform;
        var stats = Tab<GuiBsStatePlayPanelManagerStats>("Stats", t);
        var eco = Tab<GuiBsStatePlayPanelManagerEconomy>("Economy", t);
        var war = Tab<GuiBsStatePlayPanelManagerWar>("War", t);
        var convert = Add<GuiBsStatePlayPanelManagerConvert>("PanelConvert", t);
        var manager = go.AddComponent<GuiBsStatePlayPanelManager>();
        manager.TabStats = stats;
        manager.TabEco = eco;
        manager.TabWar = war;
        // Only the convert panel's GameObject is stored, not its component.
        manager.PanelConvert = convert.gameObject;
        return manager;
    }

    static GuiBsStatePlayPanelEconomyStatsInfo EconomyInfo(string name, Transform parent)
    {
        // Solders, Farmers and Food each get their own ProgressBars child, so a path such as
        // "Farmers/ProgressBars" tells them apart.
        var info = Add<GuiBsStatePlayPanelEconomyStatsInfo>(name, parent);
        info.ProgressBars = Add<GuiBsStatePlayPanelEconomyStatsProgressBars>("ProgressBars", info.transform);
        return info;
    }

    // The map editor: its GUI components, cameras and cores are added by MapEditorSceneCtrl itself.
    static void Editor()
    {
        MainCamera();
        EventSystem();
        var ctrl = Add<MapEditorSceneCtrl>("MapEditorSceneCtrl");
        // The plane comes from the Prefabs registry, where EditorPlane is built with a MeshFilter
        // and a single MeshRenderer.
        ctrl.PlanePrefab = Resources.Load<GameObject>(Prefabs.Plane);
        ctrl.LandMaterial = Resources.Load<Material>("Materials/EditorLand");
        ctrl.WaterMaterial = Resources.Load<Material>("Materials/EditorWater");
        ctrl.RockMaterial = Resources.Load<Material>("Materials/EditorRock");
        ctrl.FortMasterial = Resources.Load<Material>("Materials/EditorFort");
    }
}
