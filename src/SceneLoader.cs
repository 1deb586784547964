using UnityEngine;

/// <summary>
/// Loads a scene by name: "_Main", "CountrySelect", "Battle" or the map editor's.
/// </summary>
public static class SceneLoader
{
    public static void Load(string sceneName)
    {
        LogUtils.Log("Load scene " + sceneName);
        Application.LoadLevel(sceneName);
    }
}
