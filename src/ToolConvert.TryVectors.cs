using System;
using UnityEngine;

/// <summary>
/// The Try parsers of vectors, over ToVector2 and ToVector3 (the other half of this class).
/// </summary>
public partial class ToolConvert
{
    public bool TryToVector2(string str, out Vector2 result, bool showErrorMsg = false)
    {
        result = Vector2.zero;
        if (!HasValues(str, 2, showErrorMsg, "Vector2"))
            return false;
        result = ToVector2(str);
        return true;
    }

    public bool TryToVector3(string str, out Vector3 result, bool showErrorMsg = false)
    {
        result = Vector3.zero;
        if (!HasValues(str, 3, showErrorMsg, "Vector3"))
            return false;
        result = ToVector3(str);
        return true;
    }

    /// <summary>
    /// Whether str holds count floats the way ToVector2/ToVector3 read them, so they neither log
    /// nor throw.
    /// </summary>
    private bool HasValues(string str, int count, bool showErrorMsg, string typeName)
    {
        bool ok = !string.IsNullOrEmpty(str);
        if (ok && count == 3 && str[0] == '(' && str[str.Length - 1] == ')')
            str = str.Substring(1, str.Length - 2);
        string[] values = ok ? str.Trim().Split(SEPARATION_SYMBOL) : new string[0];
        ok = values.Length == count;
        for (int i = 0; ok && i < values.Length; ++i)
        {
            float f;
            ok = Single.TryParse(values[i], out f);
        }
        if (!ok && showErrorMsg)
            Debug.LogError("Couldn't convert to " + typeName + " '" + str + "'");
        return ok;
    }
}
