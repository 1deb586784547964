/*
 * Converts values to and from text: ints, floats, bools, longs, bytes, vectors, quaternions,
 * string lists, byte and float arrays and enums. The constructor fills two tables keyed by
 * Type.Name, and GetValue and GetStringValue look them up, so a caller can convert with only a
 * type name. Vectors and lists are written as values joined by ", " and read back by splitting on
 * ','. The Try parsers in the other half of the class check a string before calling these readers.
 * Grid-to-map point helpers, rich-text field substitution and raw UTF-16 byte copies sit
 * alongside.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
public partial class ToolConvert
{
    private delegate object StringConverter(string value);
    private delegate string ToStringConverter(object value);
    /// <summary>
    /// Readers keyed by Type.Name, so the keys are short names such as "Int32", "Single", "Vector2"
    /// or "List`1". GetValue looks the caller's type name up here first.
    /// </summary>
    readonly Dictionary<string, StringConverter> _stringConvertersByTypeName = new Dictionary<string, StringConverter>();
    /// <summary>
    /// Writers keyed by Type.Name, used by GetStringValue. Byte, float[] and byte[] have readers in
    /// the table above but no writer here.
    /// </summary>
    readonly Dictionary<string, ToStringConverter> _toStringConvertersByTypeName = new Dictionary<string, ToStringConverter>();
    /// <summary>
    /// Readers split on this single character while writers join with SEPARATION_STRING. So "1.5,
    /// 2" splits into "1.5" and " 2", and the number parsers accept the leading space.
    /// </summary>
    const char SEPARATION_SYMBOL = ',';
    const string SEPARATION_STRING = ", ";

    private ToolConvert()
    {
        // Each entry wraps a typed method in a delegate that returns object, boxing value results,
        // so one lookup serves every type.
        _stringConvertersByTypeName.Add(typeof(string).Name, delegate(string val) { return val; });
        _stringConvertersByTypeName.Add(typeof(int).Name, delegate(string val) { return ToInt(val); });
        _stringConvertersByTypeName.Add(typeof(bool).Name, delegate(string val) { return ToBool(val); });
        _stringConvertersByTypeName.Add(typeof(float).Name, delegate(string val) { return ToFloat(val); });
        _stringConvertersByTypeName.Add(typeof(long).Name, delegate(string val) { return ToLong(val); });
        _stringConvertersByTypeName.Add(typeof(Vector2).Name, delegate(string val) { return ToVector2(val); });
        _stringConvertersByTypeName.Add(typeof(Vector3).Name, delegate(string val) { return ToVector3(val); });
        _stringConvertersByTypeName.Add(typeof(Quaternion).Name, delegate(string val) { return ToQuaternion(val); });
        _stringConvertersByTypeName.Add(typeof(List<string>).Name, delegate(string val) { return ToList(val); });
        _stringConvertersByTypeName.Add(typeof(byte).Name, delegate(string val) { return ToByte(val); });
        _stringConvertersByTypeName.Add(typeof(float[]).Name, delegate(string val) { return ToFloatArray(val); });
        _stringConvertersByTypeName.Add(typeof(byte[]).Name, delegate(string val) { return ToByteArray(val); });

        _toStringConvertersByTypeName.Add(typeof(string).Name, delegate (object val) { return (string)val; });
        _toStringConvertersByTypeName.Add(typeof(int).Name, delegate (object val) { return ToString((int)val); });
        _toStringConvertersByTypeName.Add(typeof(bool).Name, delegate (object val) { return ToString((bool)val); });
        _toStringConvertersByTypeName.Add(typeof(float).Name, delegate (object val) { return ToString((float)val); });
        _toStringConvertersByTypeName.Add(typeof(long).Name, delegate (object val) { return ToString((long)val); });
        _toStringConvertersByTypeName.Add(typeof(Vector2).Name, delegate (object val) { return ToString((Vector2)val); });
        _toStringConvertersByTypeName.Add(typeof(Vector3).Name, delegate (object val) { return ToString((Vector3)val); });
        _toStringConvertersByTypeName.Add(typeof(Quaternion).Name, delegate (object val) { return ToString((Quaternion)val); });
        _toStringConvertersByTypeName.Add(typeof(List<string>).Name, delegate (object val) { return ToString((List<string>)val); });
    }

    public static ToolConvert CreateInstance()
    {
        return new ToolConvert();
    }

    /// <summary>
    /// Replaces each {name} with the value of the field of that name in the list Tool.Assembly
    /// gives for data's type, wrapped in a green color tag. With a field count of 5, "Lost {count}
    /// men" becomes "Lost &lt;color=#00ff00ff&gt;5&lt;/color&gt; men".
    /// </summary>
    public string DecodeRichText(string strToParse, object data)
    {
        StringBuilder sb = new StringBuilder(strToParse);
        List<FieldInfo> fieldList = Tool.Assembly.GetAllFieldList(data.GetType());

        int current = 0;
        while (true)
        {
            int start = Tool.String.IndexOf(sb, '{', current);
            if (start == -1)
                break;
            int end = Tool.String.IndexOf(sb, '}', start + 1);
            // An opening brace with no closing one is logged, and the rest of the text is left as
            // it is.
            if (end == -1)
            {
                LogUtils.Wtf(sb);
                break;
            }
            // The scan resumes after the braced name, or after the text inserted for it, so an
            // unknown name stays as it is and the inserted value is not searched.
            current = end + 1;
            string fieldToReplace = sb.Substring(start + 1, end - start - 1);
            int i;
            for (i = 0; i < fieldList.Count; ++i)
            {
                if (fieldList[i].Name == fieldToReplace)
                {
                    // The value becomes text by string concatenation, so a null field value leaves
                    // nothing between the tags.
                    string v = "<color=#00ff00ff>" + fieldList[i].GetValue(data) + "</color>";
                    sb.Remove(start, end - start + 1);
                    sb.Insert(start, v);
                    current = start + v.Length;
                    break;
                }
            }
            // The loop runs to the end only when no field name matched; the braces and name stay
            // in the text and are logged.
            if (i == fieldList.Count)
                LogUtils.Wtf("couldn't found " + fieldToReplace + " str=" + sb);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Reads each transform's world position at call time, in the list's order.
    /// </summary>
    public Vector3[] ToVector3Array(List<Transform> transformList)
    {
        Vector3[] v3Array = new Vector3[transformList.Count];
        for (int i = 0; i < transformList.Count; ++i)
        {
            v3Array[i] = transformList[i].position;
        }

        return v3Array;
    }

    public Vector3[] ToVector3Array(Transform[] transformArray)
    {
        Vector3[] v3Array = new Vector3[transformArray.Length];
        for (int i = 0; i < transformArray.Length; ++i)
        {
            v3Array[i] = transformArray[i].position;
        }

        return v3Array;
    }

    /// <summary>
    /// Boolean.Parse accepts "true" or "false" in any letter case, with surrounding spaces, and
    /// throws on anything else.
    /// </summary>
    public bool ToBool(string str)
    {
        return Boolean.Parse(str);
    }

    public bool TryToBool(string str, out bool result, bool showErrorMsg = false)
    {
        bool parsed = Boolean.TryParse(str, out result);
        if (showErrorMsg && !parsed)
            Debug.LogError("Couldn't convert to bool '" + str + "'");
        return parsed;
    }

    /// <summary>
    /// The object overloads let a caller pick a parser by type and keep the boxed result. On
    /// failure that result holds the type's default, false here.
    /// </summary>
    public bool TryToBool(string str, out object result, bool showErrorMsg = false)
    {
        bool r;
        var b = TryToBool(str, out r, showErrorMsg);
        result = r;
        return b;
    }

    public string ToString(bool val)
    {
        return val.ToString();
    }

    public float ToFloat(string str)
    {
        return Single.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Unlike ToFloat, this parse uses the current culture's number format.
    /// </summary>
    public bool TryParseToFloat(string str, out float result, bool showErrorMsg = false)
    {
        bool parsed = Single.TryParse(str, out result);
        if (showErrorMsg && !parsed)
            Debug.LogError("Couldn't convert to float '" + str + "'");
        return parsed;
    }

    public bool TryParseToFloat(string str, out object result, bool showErrorMsg = false)
    {
        float r;
        var b = TryParseToFloat(str, out r, showErrorMsg);
        result = r;
        return b;
    }

    public string ToString(float val)
    {
        // Keeps at most five decimals and drops trailing zeros: 1.5f gives "1.5" and 0.1234567f
        // gives "0.12346". Both this and ToFloat use the invariant culture (a '.' decimal point),
        // so the ',' between a vector's values stays the only comma.
        return String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.#####}", val);
    }

    public int ToInt(string str)
    {
        return Int32.Parse(str);
    }

    public bool TryParseToInt(string str, out int result, bool showErrorMsg = false)
    {
        bool parsed = Int32.TryParse(str, out result);
        if (showErrorMsg && !parsed)
            Debug.LogError("Couldn't convert to int '" + str + "'");
        return parsed;
    }

    public bool TryParseToInt(string str, out object result, bool showErrorMsg = false)
    {
        int r;
        var b = TryParseToInt(str, out r, showErrorMsg);
        result = r;
        return b;
    }

    public string ToString(int val)
    {
        return val.ToString();
    }

    public long ToLong(string str)
    {
        return Int64.Parse(str);
    }

    public bool TryToLong(string str, out long result, bool showErrorMsg = false)
    {
        bool parsed = Int64.TryParse(str, out result);
        if (!parsed && showErrorMsg)
            Debug.LogError("Couldn't convert to long '" + str + "'");
        return parsed;
    }

    public bool TryToLong(string str, out object result, bool showErrorMsg = false)
    {
        long r;
        var b = TryToLong(str, out r, showErrorMsg);
        result = r;
        return b;
    }

    public string ToString(long val)
    {
        return val.ToString();
    }

    /// <summary>
    /// Reads "row, column", the order ToString(Point2Int) writes. A wrong value count is logged and
    /// gives (0, 0), while a part that is not an integer makes Int32.Parse throw.
    /// </summary>
    public Point2Int ToVector2Int(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("Incorrect format for Vector2Int: string is null or empty'");
            return Point2Int.Zero;
        }

        string[] bufferStr = str.Trim().Split(SEPARATION_SYMBOL);
        int r = 0;
        int c = 0;
        if (bufferStr.Length == 2)
        {
            r = ToInt(bufferStr[0]);
            c = ToInt(bufferStr[1]);
        }
        else
        {
            Debug.LogError("Incorrect format for Vector2Int: must be 2 values separeted by '" + SEPARATION_SYMBOL + "'");
        }

        return new Point2Int(r,c);
    }

    public string ToString(Point2Int val)
    {
        return ToString(val.row) + SEPARATION_STRING + ToString(val.column);
    }

    /// <summary>
    /// Cell coordinates become map points without the half-cell offset: x from column, y from row.
    /// </summary>
    public List<Vector2> ToVector2List(List<GridPoint2> lstV2S)
    {
        List<Vector2> result = new List<Vector2>(lstV2S.Count);
        for (int i = 0; i < lstV2S.Count; ++i)
        {
            result.Add(GetVector2(lstV2S[i]));
        }
        return result;
    }

    /// <summary>
    /// Unlike ToVector3, no enclosing parentheses are stripped, so "(1, 2)" reaches ToFloat as "(1"
    /// and throws.
    /// </summary>
    public Vector2 ToVector2(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("Incorrect format for Vector2: string is null or empty'");
            return Vector2.zero;
        }

        string[] bufferStr = str.Trim().Split(SEPARATION_SYMBOL);
        float x = 0;
        float y = 0;
        if (bufferStr.Length == 2)
        {
            x = ToFloat(bufferStr[0]);
            y = ToFloat(bufferStr[1]);
        }
        else
        {
            Debug.LogError("Incorrect format for Vector2: must be 2 values separeted by '" + SEPARATION_SYMBOL + "'");
        }

        return new Vector2(x, y);
    }

    public bool TryToVector2(string str, out object result, bool showErrorMsg = false)
    {
        Vector2 r;
        var b = TryToVector2(str, out r, showErrorMsg);
        result = r;
        return b;
    }

    public string ToString(Vector2 val)
    {
        return ToString(val.x) + SEPARATION_STRING + ToString(val.y);
    }

    public Vector3 ToVector3(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("Incorrect format for Vector3: string is null or empty'");
            return Vector2.zero;
        }
        // Strips one pair of enclosing parentheses, so text shaped like "(1, 2, 3)" reads as three
        // values.
        if (str[0] == '(' && str[str.Length - 1] == ')')
            str = str.Substring(1, str.Length - 2);

        string[] bufferStr = str.Trim().Split(SEPARATION_SYMBOL);
        float x = 0;
        float y = 0;
        float z = 0;
        if (bufferStr.Length == 3)
        {
            x = ToFloat(bufferStr[0]);
            y = ToFloat(bufferStr[1]);
            z = ToFloat(bufferStr[2]);
        }
        else
        {
            Debug.LogError("Incorrect format for Vector3: must be 3 values separeted by '" + SEPARATION_SYMBOL + "'");
        }

        return new Vector3(x, y, z);
    }

    public bool TryToVector3(string str, out object result, bool showErrorMsg = false)
    {
        Vector3 r;
        var b = TryToVector3(str, out r, showErrorMsg);
        result = r;
        return b;
    }
        
    /// <summary>
    /// Never returns false. Null or empty gives an empty array; otherwise each comma-separated part
    /// is trimmed, so " a , b" gives "a" and "b".
    /// </summary>
    public bool TryToStringArray(string str, out string[] result, bool showErrorMsg = false)
    { 
        if (string.IsNullOrEmpty(str))
        {
            result = new string[0];
            return true;
        }

        string[] bufferStr = str.Trim().Split(SEPARATION_SYMBOL);
        result = new string[bufferStr.Length];
        for (int i = 0; i < bufferStr.Length; ++i)
        {
            result[i] = bufferStr[i].Trim();
        }

        return true;
    }

    public bool TryToStringArray(string str, out object result, bool showErrorMsg = false)
    {
        string[] r;
        var b = TryToStringArray(str, out r, showErrorMsg);
        result = r;
        return b;
    }

    public string ToString(Vector3 val)
    {
        return ToString(val.x) + SEPARATION_STRING + ToString(val.y) + SEPARATION_STRING + ToString(val.z);
    }

    public string ToString(Quaternion val)
    {
        return ToString(val.x) + SEPARATION_STRING + ToString(val.y) + SEPARATION_STRING + ToString(val.z) + SEPARATION_STRING + ToString(val.w);
    }

    public Quaternion ToQuaternion(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("Incorrect format for Vector3: string is null or empty'");
            return Quaternion.identity;
        }
        if (str[0] == '(' && str[str.Length - 1] == ')')
            str = str.Substring(1, str.Length - 2);

        string[] bufferStr = str.Trim().Split(SEPARATION_SYMBOL);
        float x = 0;
        float y = 0;
        float z = 0;
        float w = 0;

        if (bufferStr.Length == 4)
        {
            x = ToFloat(bufferStr[0]);
            y = ToFloat(bufferStr[1]);
            z = ToFloat(bufferStr[2]);
            w = ToFloat(bufferStr[3]);
        }
        else
        {
            Debug.LogError("Incorrect format for Quaternion: must be 4 values separeted by '" + SEPARATION_SYMBOL + "'");
        }

        return new Quaternion(x, y, z, w);
    }

    public byte ToByte(string str)
    {
        return Byte.Parse(str);
    }

    /// <summary>
    /// Reads space-separated "amount*id" entries, where a bare id counts once: "3*a b" gives a with
    /// 3 and b with 1. Null throws, and an empty string gives an empty dictionary.
    /// </summary>
    public Dictionary<string, int> GetDecodedDcIds(string encoded)
    {
        if (encoded == null)
            throw new ArgumentNullException("encoded");

        Dictionary<string, int> decoded = new Dictionary<string, int>();
        if (encoded != string.Empty)
        {
            Tool.String.DebugCheckTrim(encoded);
            string[] dcsWithAmount = encoded.Split(' ');
            for (int i = 0; i < dcsWithAmount.Length; ++i)
            {
                Tool.String.DebugCheckTrim(dcsWithAmount[i]);
                string[] buffer = dcsWithAmount[i].Split('*');
                if (buffer.Length > 2)
                {
                    Debug.LogError("'" + encoded + "' incorrect '" + dcsWithAmount[i] + "'");
                }
                // With more than two parts, the logged entry still yields the first part as the
                // amount and the last as the id.
                int amount = buffer.Length == 1 ? 1 : Int32.Parse(buffer[0]);
                string idAsString = buffer[buffer.Length - 1];
                // An id listed twice throws rather than adding the amounts.
                if (decoded.ContainsKey(idAsString))
                    throw new Exception("double " + idAsString);
                decoded.Add(idAsString, amount);
            }
        }
        return decoded;
    }

    /// <summary>
    /// Joins the items with ", " and writes no trailing separator, so an empty list gives an empty
    /// string.
    /// </summary>
    public string ToString(List<string> val)
    {
        string r = string.Empty;
        for (int i = 0; i < val.Count; ++i)
            r += val[i] + (i == val.Count - 1 ? string.Empty : SEPARATION_STRING);
        return r;
    }

    /// <summary>
    /// Parts are not trimmed, so "a, b" gives "a" and " b". Null or empty is logged and gives an
    /// empty list.
    /// </summary>
    public List<string> ToList(string str)
    {
        List<string> result = new List<string>();
        if (string.IsNullOrEmpty(str))
        {
            Debug.LogError("Incorrect format for Vector3: string is null or empty'");
            return result;
        }
        if (str[0] == '(' && str[str.Length - 1] == ')')
            str = str.Substring(1, str.Length - 2);

        string[] strArray = str.Trim().Split(SEPARATION_SYMBOL);
        for (int i = 0; i < strArray.Length; ++i)
        {
            result.Add(strArray[i]);
        }
        return result;
    }

    /// <summary>
    /// Handles Vector2 and Vector3 only. Any other type gives null and false, and a null obj throws
    /// at GetType.
    /// </summary>
    public bool TryToString(object obj, out string result)
    {
        Type t = obj.GetType();
        if (t == typeof(Vector2))
            result = ToString((Vector2)obj);
        else if (t == typeof(Vector3))
            result = ToString((Vector3)obj);
        else
            result = null;

        return !string.IsNullOrEmpty(result);
    }

    /// <summary>
    /// An out-of-range value is logged and then cast anyway. In the default unchecked context the
    /// cast keeps the low 16 bits, so 40000 gives -25536.
    /// </summary>
    public short GetShort(int value)
    {
        if (value > short.MaxValue || value < short.MinValue)
        {
            LogUtils.Wtf("out of short range " + value);
        }
        return (short)value;
    }

    /// <summary>
    /// Registered short names are converted first. Otherwise Type.GetType must resolve the name;
    /// then only string[] and enums are read, and every other type throws.
    /// </summary>
    public object GetValue(string valueAsString, string valueTypeName)
    {
        StringConverter converter;
        if (_stringConvertersByTypeName.TryGetValue(valueTypeName, out converter))
            return converter(valueAsString);

        // Type.GetType resolves only names it can find from this assembly's context, so the
        // string[] short name is checked by comparison when the lookup gives null.
        Type t = Type.GetType(valueTypeName);
        if (t == null)
        {
            // string[] is split on ',' with no trimming, unlike TryToStringArray.
            if (valueTypeName.Equals(typeof(string[]).Name))
                return valueAsString.Split(SEPARATION_SYMBOL);
            throw new Exception("Unknown type " + valueTypeName);
        }
        if (t.IsEnum)
        {
            return Tool.Enum.Parse(t, valueAsString);
        }

        throw new Exception("Unknown type " + valueTypeName);
    }

    /// <summary>
    /// Splits on the whole ", " string and drops empty parts, so "4, 5" gives {4, 5} and an empty
    /// string gives an empty array. "4,5" stays one part, which Byte.Parse rejects.
    /// </summary>
    public byte[] ToByteArray(string valueAsString)
    {
        string[] bytesAsString = valueAsString.Split(new string[] { SEPARATION_STRING }, StringSplitOptions.RemoveEmptyEntries);
        byte[] result = new byte[bytesAsString.Length];
        for (int i = 0; i < bytesAsString.Length; ++i)
        {
            result[i] = ToByte(bytesAsString[i]);
        }
        return result;
    }

    public float[] ToFloatArray(string valueAsString)
    {
        string[] bytesAsString = valueAsString.Split(new string[] { SEPARATION_STRING }, StringSplitOptions.RemoveEmptyEntries);
        float[] result = new float[bytesAsString.Length];
        for (int i = 0; i < bytesAsString.Length; ++i)
        {
            result[i] = ToFloat(bytesAsString[i]);
        }
        return result;
    }

    /// <summary>
    /// Enums are written by name. Any other type must have a writer registered under its Type.Name,
    /// or the dictionary indexer throws KeyNotFoundException.
    /// </summary>
    public string GetStringValue(object value, Type valueType)
    {
        if (valueType.IsEnum)
        {
            return value.ToString();
        }
        return _toStringConvertersByTypeName[valueType.Name](value);
    }

    /// <summary>
    /// Copies the string's UTF-16 code units as raw bytes, two per char, with no encoding step:
    /// "ab" gives four bytes.
    /// </summary>
    public byte[] GetByteArray(string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }

    /// <summary>
    /// Reverses GetByteArray and expects an even byte count, as that method makes.
    /// </summary>
    public string GetString(byte[] bytes)
    {
        char[] chars = new char[bytes.Length / sizeof(char)];
        Buffer.BlockCopy(bytes, 0, chars, 0, bytes.Length);
        return new string(chars);
    }

    /// <summary>
    /// Adding half a cell gives the cell's centre, with x from column and y from row: row 2, column
    /// 3 gives (3.5, 2.5).
    /// </summary>
    public Vector2 GetVector2WithOffset(GridPoint2 gridPoint2)
    {
        return new Vector2(gridPoint2.column + 0.5f, gridPoint2.row + 0.5f);
    }

    public Vector2 GetVector2(GridPoint2 gridPoint2)
    {
        return new Vector2(gridPoint2.column, gridPoint2.row);
    }

    public Vector2 GetVector2(Point2Int point2Int)
    {
        return new Vector2(point2Int.column, point2Int.row);
    }

    public Vector2 GetVector2WithOffset(Point2Int point2Int)
    {
        return new Vector2(point2Int.column + 0.5f, point2Int.row + 0.5f);
    }

    /// <summary>
    /// Matches enum names ignoring letter case, so "victory" reads as MarkEndType.Victory.
    /// </summary>
    public T ToEnum<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value, true);
    }

}
