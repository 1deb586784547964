/*
 * Loads XML into XmlDocument objects from a file, a Unity Resources path or a TextAsset, and
 * converts between XML and objects with XmlSerializer. A resource path goes through Resources.Load
 * to the TextAsset loader, and every Deserialize overload ends in the XmlNode overload, which
 * retries once after logging a failure. Serialize writes an object into an in-memory document and
 * saves it to a file path. Instances come only from CreateInstance, since the constructor is
 * private, and they hold no state.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

public class ToolXml {
    private ToolXml() {
    }

    public static ToolXml CreateInstance() {
        return new ToolXml();
    }

    public XmlDocument CreateXmlDocumentFromFile(FileInfo fileInfo) {
        if (fileInfo == null) {
            throw new System.ArgumentNullException("fileInfo");
        }
        if (!fileInfo.Exists) {
            // A missing file is reported with its full path before XmlDocument.Load is tried.
            throw new System.Exception("Couldn't found file at '" + fileInfo.FullName + "'");
        }
        XmlDocument result = new XmlDocument();
        result.Load(fileInfo.FullName);
        return result;
    }

    public XmlDocument CreateXmlDocumentFromResources(string pathInRes) {
        // Both null and empty paths are rejected with the same exception.
        if (string.IsNullOrEmpty(pathInRes)) {
            throw new System.ArgumentNullException("pathInRes");
        }
        // Resources.Load returns null for a missing or non-text asset, which then fails as an
        // ArgumentNullException for textAsset.
        TextAsset textAsset = Resources.Load<TextAsset>(pathInRes);
        return CreateXmlDocumentFromTextAsset(textAsset);
    }

    public XmlDocument CreateXmlDocumentFromTextAsset(TextAsset textAsset) {
        if (textAsset == null) {
            throw new System.ArgumentNullException("textAsset");
        }
        XmlDocument result = new XmlDocument();
        result.LoadXml(textAsset.text);
        return result;
    }

    public T Deserialize<T>(XmlDocument xmlDoc) {
        // A document with no root element gives a null DocumentElement, which the core overload
        // rejects as a null xmlNode.
        return (T)Deserialize(xmlDoc.DocumentElement, typeof(T));
    }

    public T Deserialize<T>(XmlNode xmlNode) {
        return (T)Deserialize(xmlNode, typeof(T));
    }

    public object Deserialize(XmlDocument xmlDoc, System.Type type) {
        return Deserialize(xmlDoc.DocumentElement, type);
    }

    /// <summary>
    /// A new XmlSerializer is built for each call, and a failed first attempt is logged before a
    /// second attempt is made on a new reader of the same node.
    /// </summary>
    public object Deserialize(XmlNode xmlNode, System.Type type) {
        if (xmlNode == null) {
            throw new System.ArgumentNullException("xmlNode");
        }
        if (type == null) {
            throw new System.ArgumentNullException("type");
        }
        XmlSerializer ser = new XmlSerializer(type);
        XmlNodeReader xmlReader = new XmlNodeReader(xmlNode);
        object result = null;
        bool isException = false;
        try {
            result = ser.Deserialize(xmlReader);
        }
        catch (System.Exception ex) {
            isException = true;
            UnityEngine.Debug.LogException(ex);
        }
        if (isException) {
            UnityEngine.Debug.LogWarning("Try again");
            // The second attempt reads the node from its start again, and any exception it throws
            // propagates to the caller.
            result = ser.Deserialize(new XmlNodeReader(xmlNode));
        }
        return result;
    }

    public T DeserializeFromResources<T>(string pathInRes) {
        XmlDocument xmlDoc = CreateXmlDocumentFromResources(pathInRes);
        return (T)Deserialize(xmlDoc.DocumentElement, typeof(T));
    }

    public object DeserializeFromResources(string pathInRes, System.Type type) {
        XmlDocument xmlDoc = CreateXmlDocumentFromResources(pathInRes);
        return Deserialize(xmlDoc.DocumentElement, type);
    }

    public void Serialize(object objToSerialize, string fullname) {
        XmlDocument xmlDoc = new XmlDocument();
        XmlSerializer serializer = new XmlSerializer(objToSerialize.GetType());
        // The writer appends into the empty document; disposing it at the end of the using block
        // completes the content before Save writes the file.
        using (XmlWriter writer = xmlDoc.CreateNavigator().AppendChild()) {
            serializer.Serialize(writer, objToSerialize);
        }
        xmlDoc.Save(fullname);
    }
}
