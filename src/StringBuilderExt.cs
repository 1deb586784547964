/*
 * Adds string-like helpers to StringBuilder so text can be searched and trimmed without building
 * an intermediate string. The modifying helpers edit the buffer in place and return the same
 * builder for chaining. Trimming treats only the space character as whitespace.
 */
using System;
using System.Text;

public static class StringBuilderExt
{
    public static string Substring(this StringBuilder sb, int startIndex, int length)
    {
        return sb.ToString(startIndex, length);
    }

    /// <summary>
    /// The index advances only when nothing was removed, because a removal shifts the next
    /// character into position i. For example, removing 'a' from "aab" removes at index 0 twice,
    /// then steps past 'b'.
    /// </summary>
    public static StringBuilder Remove(this StringBuilder sb, char ch)
    {
        var i = 0;
        while (i < sb.Length)
        {
            if (sb[i] == ch)
            {
                sb.Remove(i, 1);
            }
            else
            {
                i++;
            }
        }
        return sb;
    }

    public static StringBuilder RemoveFromEnd(this StringBuilder sb, int num)
    {
        // num must be between 0 and Length, otherwise StringBuilder.Remove throws
        // ArgumentOutOfRangeException.
        return sb.Remove(sb.Length - num, num);
    }

    /// <summary>
    /// Where StringBuilder has its own instance Clear, C# picks that method over this extension.
    /// </summary>
    public static void Clear(this StringBuilder sb)
    {
        sb.Length = 0;
    }

    public static StringBuilder TrimStart(this StringBuilder sb)
    {
        if (sb.Length != 0)
        {
            int i = 0;
            int length = sb.Length;
            while (i < length && sb[i] == ' ')
            {
                i++;
            }
            if (i > 0)
            {
                sb.Remove(0, i);
            }
        }
        return sb;
    }

    public static StringBuilder TrimEnd(this StringBuilder sb)
    {
        if (sb.Length != 0)
        {
            int length = sb.Length;
            // i ends at the last non-space index, or at -1 when every character is a space. For
            // "ab  " it stops at 1, and 2 characters are removed from index 2.
            int i = length - 1;
            while (i > -1 && sb[i] == ' ')
            {
                i--;
            }
            if (i < length - 1)
            {
                sb.Remove(i + 1, length - i - 1);
            }
        }
        return sb;
    }

    public static StringBuilder Trim(this StringBuilder sb)
    {
        if (sb.Length != 0)
        {
            sb.TrimStart();
            sb.TrimEnd();
        }
        return sb;
    }

    public static int IndexOf(this StringBuilder sb, char value, int startIndex = 0)
    {
        int length = sb.Length;
        for (int i = startIndex; i < length; i++)
        {
            if (sb[i] == value)
            {
                return i;
            }
        }
        return -1;
    }

    public static int IndexOf(this StringBuilder sb, string value, int startIndex = 0, bool ignoreCase = false)
    {
        int i, j;
        int valueLength = value.Length;
        // startLimit is one past the last index where value still fits. For "hello" and "lo" it is
        // 4, and the match is found at 3. value must be non-empty because value[0] is read.
        int startLimit = sb.Length - valueLength + 1;
        if (!ignoreCase)
        {
            for (i = startIndex; i < startLimit; i++)
            {
                if (sb[i] == value[0])
                {
                    j = 1;
                    while (j < valueLength && sb[i + j] == value[j])
                    {
                        j++;
                    }
                    if (j == valueLength)
                    {
                        return i;
                    }
                }
            }
        }
        else
        {
            for (i = startIndex; i < startLimit; i++)
            {
                // Case is folded with Char.ToLower under the current culture on both sides.
                if (Char.ToLower(sb[i]) == Char.ToLower(value[0]))
                {
                    j = 1;
                    while (j < valueLength && Char.ToLower(sb[i + j]) == Char.ToLower(value[j]))
                    {
                        j++;
                    }
                    if (j == valueLength)
                    {
                        return i;
                    }
                }
            }
        }
        return -1;
    }

    public static bool StartsWith(this StringBuilder sb, string value, int startIndex = 0, bool ignoreCase = false)
    {
        var valueLength = value.Length;
        // The builder must hold at least startIndex + value.Length characters, or the indexer
        // throws. An empty value returns true.
        var lastIndex = startIndex + valueLength;
        if (!ignoreCase)
        {
            for (int i = startIndex; i < lastIndex; i++)
            {
                if (sb[i] != value[i - startIndex])
                {
                    return false;
                }
            }
        }
        else
        {
            for (int i = startIndex; i < lastIndex; i++)
            {
                if (Char.ToLower(sb[i]) != Char.ToLower(value[i - startIndex]))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
