// Stand-in for the IMGUI MessageBox helper: prints the message and shows it with an "OK" IMGUI button that calls back.
using System;
using UnityEngine;

public enum MessageBoxButtons { OK }

public enum DialogResult { OK }

public static class MessageBox
{
    public static void Show(string message, string caption, Action<DialogResult> callback, MessageBoxButtons buttons)
    {
        Debug.Log("[MessageBox] " + caption + ": " + message);
        var window = new GameObject("MessageBox").AddComponent<MessageBoxWindow>();
        window.Caption = caption;
        window.Message = message;
        window.Callback = callback;
    }
}

/// <summary>Draws the open message until its "OK" button is pressed.</summary>
internal class MessageBoxWindow : MonoBehaviour
{
    internal string Caption, Message;
    internal Action<DialogResult> Callback;

    private void OnGUI()
    {
        GUILayout.BeginVertical();
        GUILayout.Label(Caption);
        GUILayout.Label(Message);
        bool ok = GUILayout.Button("OK");
        GUILayout.EndVertical();
        if (!ok)
            return;
        Destroy(gameObject);
        if (Callback != null)
            Callback(DialogResult.OK);
    }
}
