/*
 * File-path helpers: an existence check, directory creation for a file path, and extraction of the
 * file name. Splitting uses only Path.DirectorySeparatorChar.
 */
using System;
using System.IO;

public class ToolIO
{    
    private ToolIO()
        : base()
    {
    }
    public static ToolIO CreateInstance()
    {
        return new ToolIO();
    }
    /// <summary>
    /// Null and empty paths both throw ArgumentNullException instead of returning false.
    /// </summary>
    public bool FileExists(string fullname)
    {
        if (string.IsNullOrEmpty(fullname))
        {
            throw new ArgumentNullException("fullname");
        }

        return File.Exists(fullname);
    }

    /// <summary>
    /// fullname is a file path: only its directory part is created (with any missing parents), and
    /// the file itself is not.
    /// </summary>
    public void CreatePath(string fullname)
    {
        FileInfo info = new FileInfo(fullname);
        if (!Directory.Exists(info.DirectoryName))
        {
            Directory.CreateDirectory(info.DirectoryName);
        }
    }

    /// <summary>
    /// Returns the text after the last separator, or the whole string when there is none. For
    /// example, "a/b/c.txt" gives "c.txt" on platforms where '/' is the separator.
    /// </summary>
    public string GetName(string filename)
    {
        if (string.IsNullOrEmpty(filename))
        {
            return string.Empty;
        }

        int index = IndexOfLastSeparator(filename);
        return index == -1 ? filename : filename.Substring(index + 1);
    }

    public int IndexOfLastSeparator(string filename)
    {
        if (string.IsNullOrEmpty(filename))
        {
            return -1;
        }

        return filename.LastIndexOf(Path.DirectorySeparatorChar);
    }
}
