using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Build flags, paths, colours and the country table. Country names, colours and AI weights come
/// from the ConfigCountry entries of Configs (Game.Static.ConfigDb).
/// </summary>
public static class Constants
{
    #region Flags
    public const bool DEBUG = false;
    public const bool DEBUG_LOG_AI = false;
    public const bool DEBUG_LOG_WAR = false;
    public const bool AI_ENABLED = true;
    public const bool PlayerMoveEnabled = true;
    public const bool ShowEconomyStatsWindow = true;
    // False keeps the main menu's debug buttons ("open all levels", send save).
    public const bool RELEASE = false;
    // False keeps forts and water sources in the game.
    public const bool UPDATE_VERSION_1_0 = false;
    // Cleared when the AI test takes over (WorldCtrl.ResetPlayerToAi).
    public static bool GameWithGui = true;
    #endregion

    public const string APPLICATION_VERSION = "1.0.0";

    public const string SAVE_FILE_EXTENSION = ".bytes";
    public static string SAVES_FULLNAME
    {
        get { return Path.Combine(Application.persistentDataPath, "Save" + SAVE_FILE_EXTENSION); }
    }
    public static string SAVES_AI_TEST_FULLNAME
    {
        get { return Path.Combine(Application.persistentDataPath, "SaveAiTest" + SAVE_FILE_EXTENSION); }
    }

    public static readonly Color WATER_COLOR = new Color(0.25f, 0.45f, 0.8f, 1f);
    public static readonly Color UNDEFINED_COLOR = new Color(1f, 1f, 1f, 1f);
    public static readonly Color ROCK_COLOR = new Color(0.45f, 0.4f, 0.35f, 1f);

    #region Countries
    /// <summary>
    /// The country configs ordered by CountryId.
    /// </summary>
    private static List<ConfigCountry> GetCountryConfigList()
    {
        ConfigDb configDb = Game.Static.ConfigDb;
        List<string> keys = configDb.GetConfigKeyList<ConfigCountry>();
        var list = new List<ConfigCountry>(keys.Count);
        for (int i = 0; i < keys.Count; i++)
        {
            list.Add(configDb.GetConfig<ConfigCountry>(keys[i]));
        }
        list.Sort((a, b) => a.CountryId.CompareTo(b.CountryId));
        return list;
    }

    private static ConfigCountry GetCountryConfig(int countryId)
    {
        List<ConfigCountry> list = GetCountryConfigList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].CountryId == countryId)
                return list[i];
        }
        throw new KeyNotFoundException("No ConfigCountry with CountryId " + countryId);
    }

    public static string GetCountryName(int countryId)
    {
        return GetCountryConfig(countryId).Name;
    }

    /// <summary>
    /// Color holds r, g, b and an optional a, as bytes.
    /// </summary>
    public static Color GetCountryColor(int countryId)
    {
        byte[] c = GetCountryConfig(countryId).Color;
        return new Color(c[0] / 255f, c[1] / 255f, c[2] / 255f, c.Length > 3 ? c[3] / 255f : 1f);
    }

    /// <summary>
    /// -1 if no country has that name.
    /// </summary>
    public static int GetCountryId(string countryName)
    {
        List<ConfigCountry> list = GetCountryConfigList();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Name == countryName)
                return list[i].CountryId;
        }
        return -1;
    }

    public static int[] GetCountryIdArray()
    {
        return GetCountryIdList().ToArray();
    }

    /// <summary>
    /// A new list on each call; callers remove from it.
    /// </summary>
    public static List<int> GetCountryIdList()
    {
        List<ConfigCountry> configs = GetCountryConfigList();
        var list = new List<int>(configs.Count);
        for (int i = 0; i < configs.Count; i++)
        {
            list.Add(configs[i].CountryId);
        }
        return list;
    }

    /// <summary>
    /// The country's AI weights in one run: Attack, DeclareWar, FarmersToSoldiers, AttackFort,
    /// BuildUpgradeFort (the order ToolCountry.GenerateWorldData and the map editor read them in).
    /// </summary>
    public static float[] GetCountryCoefArray(int countryId)
    {
        ConfigCountry config = GetCountryConfig(countryId);
        var coefs = new List<float>();
        float[][] blocks = { config.Attack, config.DeclareWar, config.FarmersToSoldiers, config.AttackFort, config.BuildUpgradeFort };
        for (int i = 0; i < blocks.Length; i++)
        {
            if (blocks[i] != null)
                coefs.AddRange(blocks[i]);
        }
        return coefs.ToArray();
    }
    #endregion

    public static class BattleMap
    {
        public static Point2Int MAP_SMALL { get { return new Point2Int(48, 96); } }
        public static Point2Int MAP_MEDIUM { get { return new Point2Int(64, 128); } }
        public static Point2Int MAP_LARGE { get { return new Point2Int(80, 160); } }
    }

    public static class CampaignLevels
    {
        // Mission N's key is set when mission N is completed; it unlocks mission N+1.
        public static readonly List<string> MISSION_KEY_LIST = new List<string>
        {
            "ChampaignMission1", "ChampaignMission2", "ChampaignMission3"
        };
        // Set once mission 2 is done, i.e. the player has reached mission 3, the last free one.
        public const string LAST_FREE_LEVEL_KEY = "ChampaignMission2";
    }

    public static class Canvas
    {
        public static readonly Vector2 REFERENCE_RESOLUTION = new Vector2(1280f, 720f);
    }

    public static class Fort
    {
        public static readonly Color32 OUTLINE_COLOR1_BLUE = new Color32(40, 110, 255, 255);
        public static readonly Color32 OUTLINE_COLOR2_BLUE = new Color32(20, 60, 160, 255);
        public static readonly Color32 OUTLINE_COLOR1_RED = new Color32(255, 50, 40, 255);
        public static readonly Color32 OUTLINE_COLOR2_RED = new Color32(160, 20, 20, 255);
    }

    public static class Rocks
    {
        // Texture names under Resources/Textures; each has a ConfigRock of the same id.
        public static readonly string[] ROCK_TEXTURE_ARRAY = { "rock_01", "rock_02", "rock_03" };
    }
}
