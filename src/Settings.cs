/// <summary>
/// What the map draws. All on: borders, water borders, country names and smoothed capture
/// animation.
/// </summary>
public class Settings
{
    public bool ShowBorderCountries = true;
    public bool ShowBorderWater = true;
    public bool ShowCountryName = true;
    public bool ShowSmoothingAnimMap = true;
}
