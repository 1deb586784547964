using UnityEngine;

public class ToolResources {
    private ToolResources() { }
    public static ToolResources CreateInstance() {
        return new ToolResources();
    }

    /// <summary>
    /// Resources.Load that reports a missing asset; the result is then null.
    /// </summary>
    public T LoadDirectly<T>(string path) where T : Object {
        T asset = Resources.Load<T>(path);
        if (asset == null) {
            LogUtils.LogError("Couldn't load " + typeof(T).Name + " '" + path + "'");
        }
        return asset;
    }
}
