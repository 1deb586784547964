/// <summary>
/// Owns a KeysPolygon created with it and destroyed through DestroySystem.
/// </summary>
public class SmoothingSystem
{
    private SmoothingSystem()
    {
        // global:: is needed because inside this class KeysPolygon names the property, not the
        // type.
        KeysPolygon = global::KeysPolygon.CreateInstance();
    }

    public KeysPolygon KeysPolygon { get; private set; }

    public static SmoothingSystem CreateInstance()
    {
        return new SmoothingSystem();
    }

    public void DestroySystem()
    {
        KeysPolygon.DestroySystem();
    }
}
