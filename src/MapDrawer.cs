/// <summary>
/// Owns six map drawing subsystems: the main map, the animation map, borders, icons, country names
/// and rocks. The private constructor, reached through CreateInstance, builds all of them at once,
/// and DestroySystem tears them down in the same order, so each drawer is created and destroyed
/// together with this object.
/// </summary>
public class MapDrawer
{
    #region Properties

    public MapDrawerMainMap MainMap { get; private set; }
    public MapDrawerAnimMap AnimMap { get; private set; }
    public MapDrawerBorder Border { get; private set; }
    public MapDrawerIcon Icon { get; private set; }
    public MapDrawerCountryName CountryName { get; private set; }
    public MapDrawerRock Rock { get; private set; }
    #endregion Properties

    #region Methods

    public static MapDrawer CreateInstance()
    {
        return new MapDrawer();
    }

    private MapDrawer()
    {
        MainMap = MapDrawerMainMap.CreateInstance();
        AnimMap = MapDrawerAnimMap.CreateInstance();
        Border = MapDrawerBorder.CreateInstance();
        Icon = MapDrawerIcon.CreateInstance();
        CountryName = new MapDrawerCountryName();
        Rock = MapDrawerRock.CreateInstance();
    }

    public void DestroySystem()
    {
        MainMap.DestroySystem();
        AnimMap.DestroySystem();
        Border.DestroySystem();
        Icon.DestroySystem();
        CountryName.DestroySystem();
        Rock.DestroySystem();
    }

    #endregion Methods
}
