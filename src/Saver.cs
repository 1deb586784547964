/*
 * Keeps player progress flags in Unity's PlayerPrefs; SetInt does not save by itself, while
 * DeleteKeysAndSaveToDisk removes its keys and then calls SaveToDisk.
 */
using UnityEngine;

/// <summary>
/// Player progress flags (completed missions, seen tutorials) in PlayerPrefs.
/// </summary>
public class Saver
{
    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public void DeleteKeysAndSaveToDisk(params string[] keys)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            PlayerPrefs.DeleteKey(keys[i]);
        }
        // One save after the loop writes all deletions together; with no keys passed, it still
        // saves.
        SaveToDisk();
    }

    public void SaveToDisk()
    {
        PlayerPrefs.Save();
    }
}
