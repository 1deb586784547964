// Stand-in for the IMGUI FileBrowser helper: lists the current folder's subfolders and the files matching
// SelectionPattern as IMGUI buttons and calls back with the chosen file's full path ("Cancel" calls back with "").
using System;
using System.IO;
using UnityEngine;

public class FileBrowser
{
    public string SelectionPattern { get; set; } = "*";
    public Texture2D DirectoryImage { get; set; }
    public Texture2D FileImage { get; set; }

    private readonly Rect _screenRect;
    private readonly string _title;
    private readonly Action<string> _callback;
    private string _directory = Directory.GetCurrentDirectory();

    public FileBrowser(Rect screenRect, string title, Action<string> callback)
    {
        _screenRect = screenRect;
        _title = title;
        _callback = callback;
    }

    public void OnGUI()
    {
        string nextDirectory = null, chosenFile = null;
        bool cancel = false;

        GUI.Box(_screenRect, _title);
        GUILayout.BeginVertical();
        GUILayout.Label(_directory);
        string parent = Path.GetDirectoryName(_directory);
        if (parent != null && GUILayout.Button(new GUIContent("..", DirectoryImage)))
            nextDirectory = parent;
        foreach (string dir in Sorted(Directory.GetDirectories(_directory)))
            if (GUILayout.Button(new GUIContent(Path.GetFileName(dir), DirectoryImage)))
                nextDirectory = dir;
        foreach (string file in Sorted(Directory.GetFiles(_directory, SelectionPattern)))
            if (GUILayout.Button(new GUIContent(Path.GetFileName(file), FileImage)))
                chosenFile = file;
        if (GUILayout.Button("Cancel"))
            cancel = true;
        GUILayout.EndVertical();

        if (chosenFile != null)
            _callback(Path.GetFullPath(chosenFile));
        else if (cancel)
            _callback(string.Empty); // the caller (MapEditorGuiMainMenu) expects an empty path on cancel
        else if (nextDirectory != null)
            _directory = nextDirectory;
    }

    private static string[] Sorted(string[] paths)
    {
        Array.Sort(paths, StringComparer.Ordinal);
        return paths;
    }
}
