/*
 * Small string helpers: a StringBuilder search handed to StringBuilderExt, a debug report of
 * untrimmed text, bracketed list text and a message for a value that must be positive.
 */
using System.Collections.Generic;
using System.Text;

public class ToolString {
    private ToolString() { }
    public static ToolString CreateInstance() {
        return new ToolString();
    }

    public int IndexOf(StringBuilder sb, char value, int startIndex) {
        return StringBuilderExt.IndexOf(sb, value, startIndex);
    }

    /// <summary>
    /// Reports text with leading or trailing white space.
    /// </summary>
    public void DebugCheckTrim(string str) {
        if (str != str.Trim()) {
            LogUtils.Wtf("not trimmed '" + str + "'");
        }
    }

    /// <summary>
    /// {1, 2} gives "[1, 2]".
    /// </summary>
    public string GetStringInBrackets<T>(IEnumerable<T> items, string separator = ", ") {
        // Each item is written with its ToString; an empty sequence gives "[]".
        return "[" + string.Join(separator, items) + "]";
    }

    public string FormatPositive(string name, float value) {
        // Only builds the message and checks nothing: ("speed", -1) gives "'speed' must be
        // positive, but is -1".
        return "'" + name + "' must be positive, but is " + value;
    }
}
