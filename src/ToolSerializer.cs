using System.IO;
using UnityEngine;

/// <summary>
/// Saves and loads protobuf contracts (protobuf-net), from disk or from Unity Resources.
/// </summary>
public class ToolSerializer {
    private ToolSerializer() { }
    public static ToolSerializer CreateInstance() {
        return new ToolSerializer();
    }

    /// <summary>
    /// Creates the folder if needed and overwrites the file.
    /// </summary>
    public void SerializeToFile<T>(T obj, string fullname) {
        Tool.IO.CreatePath(fullname);
        using (var stream = File.Create(fullname)) {
            ProtoBuf.Serializer.Serialize(stream, obj);
        }
    }

    public T DeserializeFromFile<T>(string fullname) {
        using (var stream = File.OpenRead(fullname)) {
            return ProtoBuf.Serializer.Deserialize<T>(stream);
        }
    }

    /// <summary>
    /// Reads a TextAsset's bytes; default (null) when there is no such asset.
    /// </summary>
    public T DeserializeFromResources<T>(string pathInRes) {
        TextAsset textAsset = Resources.Load<TextAsset>(pathInRes);
        if (textAsset == null) {
            return default(T);
        }
        using (var stream = new MemoryStream(textAsset.bytes)) {
            return ProtoBuf.Serializer.Deserialize<T>(stream);
        }
    }
}
