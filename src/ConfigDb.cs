/*
 * Loads every Config from the protobuf Configs resource into a dictionary keyed by ConfigId and
 * answers lookups by id or by type. Serialize writes a dictionary back to the resource file, and
 * UpdateConfigs reloads it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ConfigDb
{
    public ConfigDb()
    {
        Tool.DataIntegrity.CheckNull(_congifById);

        _congifById = Deserialize();

        Tool.DataIntegrity.CheckNotNull(_congifById);
    }

    public bool ConfigExists(string configId)
    {
        return _congifById.ContainsKey(configId);
    }

    public T GetConfig<T>(string configId) where T : Config
    {
        try
        {
            return (T)_congifById[configId];
        }
        catch (Exception e)
        {
            // A missing id or a wrong type T is logged together with all known ids, then rethrown.
            LogUtils.Wtf(configId + " " + Tool.String.GetStringInBrackets(new List<string>(_congifById.Keys)) + " " + e);
            throw;
        }
    }

    public List<string> GetConfigKeyList<T>() where T : Config
    {
        List<string> list = new List<string>();
        foreach (KeyValuePair<string, Config> pair in _congifById)
        {
            Type type = pair.Value.GetType();
            // Matches configs whose type is exactly T or for which
            // Tool.Assembly.IsSubclass(typeof(T), type) holds.
            if (type == typeof(T) || Tool.Assembly.IsSubclass(typeof(T), type))
            {
                list.Add(pair.Key);
            }
        }
        return list;
    }

    public string[] GetConfigKeyArray<T>() where T : Config => GetConfigKeyList<T>().ToArray();

    public void UpdateConfigs()
    {
        // Replaces the whole dictionary, so ids from the previous load are not kept.
        _congifById = Deserialize();
        Tool.DataIntegrity.CheckNotNull(_congifById);
    }

    public static Dictionary<string, Config> Deserialize()
    {
        Dictionary<string, Config> configs = new Dictionary<string, Config>();
        ConfigFile configFile = Tool.Serializer.DeserializeFromResources<ConfigFile>("Configs");
        // A missing resource or an empty file yields an empty dictionary rather than null.
        if (configFile == null || configFile.ConfigArray == null)
        {
            return configs;
        }
        for (int i = 0; i < configFile.ConfigArray.Length; i++)
        {
            // Dictionary.Add throws on a duplicate ConfigId, so ids must be unique within the
            // file.
            configs.Add(configFile.ConfigArray[i].ConfigId, configFile.ConfigArray[i]);
        }
        return configs;
    }

    public static void Serialize(Dictionary<string, Config> configs)
    {
        // Only the values are written and the keys are dropped; on reload, each config's own
        // ConfigId becomes its key again.
        List<Config> configList = new List<Config>(configs.Count);
        foreach (KeyValuePair<string, Config> config in configs)
        {
            configList.Add(config.Value);
        }
        ConfigFile configFile = new ConfigFile
        {
            ConfigArray = configList.ToArray()
        };
        string pathToFile = Application.dataPath + "/_Won/Resources/Configs" + Constants.SAVE_FILE_EXTENSION;
        Tool.Serializer.SerializeToFile(configFile, pathToFile);
    }

    private Dictionary<string, Config> _congifById;
}
