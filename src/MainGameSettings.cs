/// <summary>
/// What the next scene loads or generates. One plain instance for the whole run, so it survives
/// scene loads.
/// </summary>
public class MainGameSettings
{
    public static readonly MainGameSettings Instance = new MainGameSettings();

    // Indexed by (int)Size, in the order of the custom-game radio buttons (Small first).
    private static readonly Point2Int[] MapSizes =
    {
        Constants.BattleMap.MAP_SMALL, Constants.BattleMap.MAP_MEDIUM, Constants.BattleMap.MAP_LARGE
    };
    private static readonly int[] CountryCounts = { 4, 6, 8 };

    private Size _mapSize;
    private Size _countryCountSize;

    /// <summary>
    /// A save file path, a campaign level's Resources path, or empty for a generated map.
    /// </summary>
    public string Fullname { get; set; }
    public string LevelId { get; set; }
    public bool IsCampaign { get; private set; }

    /// <summary>Map size and country count of a generated map (Game.CreateNewGame).</summary>
    public Point2Int MapSize { get { return MapSizes[(int)_mapSize]; } }
    public int CountryCount { get { return CountryCounts[(int)_countryCountSize]; } }

    public string MapSizeStr { get { return _mapSize + ":"; } }
    public string CountryCountStr { get { return _countryCountSize.ToString(); } }

    public void SwitchToLoadCampaign()
    {
        IsCampaign = true;
    }

    public void SwitchToLoadGame()
    {
        IsCampaign = false;
    }

    public void SetMapSize(Size size)
    {
        _mapSize = size;
    }

    public void SetCountiesCount(Size size)
    {
        _countryCountSize = size;
    }
}
