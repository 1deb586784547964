using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Facade of the running game. The per-game systems exist from a load until CloseGame (View is null
/// while no game is loaded); Fsm and the services in Static live for the whole run.
/// </summary>
public static class Game
{
    /// <summary>
    /// Shared services, each created on first use, so one that reads another (configs, pools) finds
    /// it ready. Audio is the scene's AudioSystem.
    /// </summary>
    public static class Static
    {
        private static AiActionManager _aiActionManager;
        private static GameAnalyticsFramework _analytics;
        private static BonusSystem _bonusSystem;
        private static ClassPool _classPool;
        private static ConfigDb _configDb;
        private static ObjectPool _gameObjectPool;
        private static HashsetPool _hashSetPool;
        private static LevelSystem _level;
        private static ListPool _listPool;
        private static PurchaseSystem _purchase;
        private static Saver _saver;
        private static Settings _settings;
        private static TutorialSystem _tutorial;

        public static AiActionManager AiActionManager { get { return _aiActionManager ??= new AiActionManager(); } }
        public static GameAnalyticsFramework Analytics { get { return _analytics ??= new GameAnalyticsFramework(); } }
        public static AudioSystem Audio { get { return AudioSystem.Instance; } }
        public static BonusSystem BonusSystem { get { return _bonusSystem ??= new BonusSystem(); } }
        public static ClassPool ClassPool { get { return _classPool ??= new ClassPool(); } }
        public static ConfigDb ConfigDb { get { return _configDb ??= new ConfigDb(); } }
        public static ObjectPool GameObjectPool { get { return _gameObjectPool ??= new ObjectPool(); } }
        public static HashsetPool HashSetPool { get { return _hashSetPool ??= new HashsetPool(); } }
        public static LevelSystem Level { get { return _level ??= new LevelSystem(); } }
        public static ListPool ListPool { get { return _listPool ??= new ListPool(); } }
        public static PurchaseSystem Purchase { get { return _purchase ??= new PurchaseSystem(); } }
        public static Saver Saver { get { return _saver ??= new Saver(); } }
        public static Settings Settings { get { return _settings ??= new Settings(); } }
        public static TutorialSystem Tutorial { get { return _tutorial ??= new TutorialSystem(); } }
    }

    private const string BUG_REPORT_MAIL = "bugs@strategy-game.example";

    private static GameFsm _fsm;
    private static GameData _gameData;
    private static MapCtrl _mapCtrl;

    public static GameFsm Fsm { get { return _fsm ??= new GameFsm(); } }
    public static GameView View { get; private set; }
    public static Transform ViewTransform { get { return View == null ? null : View.CachedTransform; } }
    public static GuiBs Gui { get { return GuiBs.Instance; } }
    public static WorldCtrl World { get; private set; }
    public static MapCoreSystem MapCore { get; private set; }
    public static MapDrawer MapDrawer { get; private set; }
    public static TimeSystem Time { get; private set; }
    public static InputSystem Input { get; private set; }
    public static TriggerSystemCtrl TriggerSystem { get; private set; }
    public static CanvasWorldSpace CanvasWorldSpace { get; private set; }

    /// <summary>
    /// Set by a tap or the skip button; animations check it to cut themselves short.
    /// </summary>
    public static bool IsSkip { get; private set; }
    /// <summary>
    /// True from a load until the first player move has run (it then calls ResetStarted).
    /// </summary>
    public static bool IsStarted { get; private set; }
    public static bool IsLoaded { get; private set; }
    public static MarkEndType MarkEndType { get; private set; }

    public static void ToSkip() { IsSkip = true; }
    public static void ResetSkip() { IsSkip = false; }
    public static void ResetStarted() { IsStarted = false; }
    public static void SetGameMarkEnd(MarkEndType markEndType) { MarkEndType = markEndType; }

    #region Load

    /// <summary>
    /// The map comes from the level's GameData in Resources and the triggers from its ConfigLevel.
    /// </summary>
    public static IEnumerator LoadChampaignFromResources(string resPath, string levelId)
    {
        GameData gameData = Tool.Serializer.DeserializeFromResources<GameData>(resPath);
        gameData.TriggerData = new TriggerSystemData(Static.ConfigDb.GetConfig<ConfigLevel>(levelId));
        GridPoint2.InitGrid(gameData.WorldData.MapSize.row, gameData.WorldData.MapSize.column);
        yield return Load(gameData);
        DrawPlayerMaterial();
    }

    public static IEnumerator LoadGameFromFile(string path)
    {
        GameData gameData = Tool.Serializer.DeserializeFromFile<GameData>(path);
        GridPoint2.InitGrid(gameData.WorldData.MapSize.row, gameData.WorldData.MapSize.column);
        yield return Load(gameData);
        DrawPlayerMaterial();
    }

    /// <summary>
    /// Generates a world of the size and country count chosen in MainGameSettings, behind the
    /// loading screen: generation fills it to 80%, building the game to 100%. The player's overlay
    /// waits for the country select's Start.
    /// </summary>
    public static IEnumerator CreateNewGame()
    {
        GuiLoadingScreen.SetInfo(typeof(Game), 0);
        yield return null;

        Point2Int mapSize = MainGameSettings.Instance.MapSize;
        GameData gameData = new GameData();
        GridPoint2.InitGrid(mapSize.row, mapSize.column);
        yield return Tool.Country.GenerateWorldData(gameData.WorldData, mapSize, MainGameSettings.Instance.CountryCount, new Point2Int(0, 80));

        yield return Load(gameData);

        GuiLoadingScreen.SetInfo(typeof(Game), 100);
        yield return null;
        GuiLoadingScreen.RemoveInfo(typeof(Game));
    }

    /// <summary>
    /// The order is forced by the systems: each one reads those built before it (the view parents
    /// the others, the cells need the land controllers, the world reads the map size and parents
    /// the land views, the land views draw through MapDrawer into CanvasWorldSpace).
    /// </summary>
    private static IEnumerator Load(GameData gameData)
    {
        _gameData = gameData;
        WorldData worldData = gameData.WorldData;

        View = Tool.Builder.CreateGameObject<GameView>("Game");
        Time = TimeSystem.CreateInstance();
        Input = InputSystem.CreateInstance();

        LandscapeFactory factory = new LandscapeFactory();
        LandscapeCtrl[] ctrls = new LandscapeCtrl[worldData.LandscapeDataArray.Length];
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i] = factory.CreateCtrl(worldData.LandscapeDataArray[i]);
        }
        MapCore = new MapCoreSystem(CreateMapCells(ctrls), worldData.MapSize);

        MapDrawer = MapDrawer.CreateInstance();
        CanvasWorldSpace = CanvasWorldSpace.CreateInstance();
        CanvasWorldSpace.InitBackgroundAndForeground(worldData.MapSize);
        CanvasWorldSpace.InitBackgroundMap(worldData.MapSize);

        World = new WorldCtrl();
        World.Init(ctrls, worldData.PlayerLandId);

        MapDrawer.MainMap.CreateMap();
        MapDrawer.Border.CreateBorderCountries();
        MapDrawer.Border.CreateBorderWater();
        yield return MapDrawer.CountryName.CreateNames();

        Time.Init(gameData.TimeSystemData);
        TriggerSystem = TriggerSystemCtrl.CreateInstance();
        TriggerSystem.LoadFromModel(gameData.TriggerData);
        _mapCtrl = MapCtrl.CreateInstance();

        IsStarted = true;
        IsLoaded = true;
        MarkEndType = MarkEndType.Defeat;
    }

    /// <summary>
    /// One cell per grid point, holding every landscape that covers it (land and rock), as the map
    /// editor builds them.
    /// </summary>
    private static MapCell[] CreateMapCells(LandscapeCtrl[] ctrls)
    {
        MapCell[] cells = new MapCell[GridPoint2.GridLength];
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i] = new MapCell(i);
        }
        for (int i = 0; i < ctrls.Length; i++)
        {
            GridPoint2[] points = ctrls[i].GetCellPositionArray();
            for (int j = 0; j < points.Length; j++)
            {
                cells[points[j].index].AddLandscapeCtrl(ctrls[i]);
            }
        }
        return cells;
    }

    #endregion

    /// <summary>
    /// The current cells, forts and player are written into the loaded GameData, which is then
    /// saved whole (time and triggers are kept in it by reference).
    /// </summary>
    public static void SaveGameToFile(string path)
    {
        World.RefreshSaveDataAndNeighbour();
        if (World.Player != null)
        {
            _gameData.WorldData.PlayerLandId = (byte)World.Player.LandId;
        }
        Tool.Serializer.SerializeToFile(_gameData, path);
    }

    /// <summary>
    /// Tears down the per-game systems in reverse build order; Fsm and Static stay.
    /// </summary>
    public static void CloseGame()
    {
        _mapCtrl.DestroySystem();
        TriggerSystem.DestroySystem();
        MapDrawer.DestroySystem();
        World.DestroySystem();
        CanvasWorldSpace.DestroySystem();
        MapCore.DestroySystem();
        Input.DestroySystem();
        Time.DestroySystem();
        GridPoint2.Clear();
        Tool.Builder.DetachAndDestroyGo(View.CachedGameObject);

        _mapCtrl = null;
        _gameData = null;
        TriggerSystem = null;
        MapDrawer = null;
        World = null;
        CanvasWorldSpace = null;
        MapCore = null;
        Input = null;
        Time = null;
        View = null;
        IsLoaded = false;
    }

    /// <summary>
    /// The caller resets the old player first (WorldCtrl.InitPlayerCountry reports a player that is
    /// still set); the overlay moves to the new one.
    /// </summary>
    public static void SetPlayerCountry(int landId)
    {
        for (int i = 0; i < World.CountryCtrls.Length; i++)
        {
            if (World.CountryCtrls[i].View != null)
            {
                ((LandscapeCountryView)World.CountryCtrls[i].View).ClearPlayerMaterial();
            }
        }
        World.InitPlayerCountry(landId);
        DrawPlayerMaterial();
    }

    /// <summary>
    /// Takes a dead country out of the world and out of the saved data, so a reload doesn't bring
    /// back a country without land.
    /// </summary>
    public static void RemoveDeadCountry(int landId)
    {
        LandscapeData[] dataArray = _gameData.WorldData.LandscapeDataArray;
        for (int i = 0; i < dataArray.Length; i++)
        {
            LandscapeCountryData countryData = dataArray[i] as LandscapeCountryData;
            if (countryData != null && countryData.Id == landId)
            {
                Tool.Collection.RemoveAt(ref _gameData.WorldData.LandscapeDataArray, i);
                break;
            }
        }
        World.RemoveCountry(landId);
    }

    /// <summary>
    /// The map editor uses Static (configs, pools) without a World: a loaded game is closed.
    /// </summary>
    public static void SetEditorMode()
    {
        if (IsLoaded)
        {
            CloseGame();
        }
    }

    /// <summary>
    /// A mail link can't attach a file, so the save goes into the body as base64.
    /// </summary>
    public static void SendBugToEnail(string savePath)
    {
        string subject = "Bug report " + Constants.APPLICATION_VERSION;
        string body = System.Convert.ToBase64String(System.IO.File.ReadAllBytes(savePath));
        Application.OpenURL("mailto:" + BUG_REPORT_MAIL + "?subject=" + Uri.EscapeDataString(subject)
                            + "&body=" + Uri.EscapeDataString(body));
    }

    private static void DrawPlayerMaterial()
    {
        if (World.Player != null)
        {
            ((LandscapeCountryView)World.Player.View).DrawPlayerMaterial();
        }
    }
}
