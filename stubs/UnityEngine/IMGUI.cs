// Stand-in for Unity's IMGUI (no rendering): GUI, GUILayout, GUIContent, GUISkin, Event, GUIText; the start clicks buttons and types into fields by label.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;
        public Texture image;
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }
    }

    public class GUISkin : Object { }

    public sealed class GUILayoutOption { }

    public enum EventType { Repaint = 7, Ignore = 11 }

    public class Event
    {
        // The start feeds no input events to OnGUI.
        public static Event current { get; set; } = new Event();
        public EventType type { get; set; } = EventType.Ignore;
        public Vector2 mousePosition { get; set; }
    }

    public class GUIText : Behaviour
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public static class GUI
    {
        private static readonly List<string> _clicks = new List<string>();
        private static readonly List<KeyValuePair<string, string>> _typed = new List<KeyValuePair<string, string>>();
        private static string _lastLabel;
        private static int _passFrame = -1;

        public static GUISkin skin { get; set; }
        public static bool enabled { get; set; } = true;

        private static readonly List<string> _drawn = new List<string>();

        /// <summary>Labels, button captions and field texts drawn in the last OnGUI pass.</summary>
        public static List<string> DrawnLabels { get { NewPass(); return _drawn; } }

        /// <summary>Queues a click for the next button drawn with this label.</summary>
        public static void Click(string label) { _clicks.Add(label); }

        /// <summary>Queues text for the next field whose preceding label is name (or, for a field with no label, whose text is name).</summary>
        public static void Type(string name, string text) { _typed.Add(new KeyValuePair<string, string>(name, text)); }

        // Each frame has one OnGUI pass: a new frame forgets what the previous one drew.
        private static void NewPass()
        {
            if (_passFrame != Time.frameCount) { _passFrame = Time.frameCount; _drawn.Clear(); _lastLabel = null; }
        }

        internal static void Drawn(string text)
        {
            NewPass();
            if (!string.IsNullOrEmpty(text)) _drawn.Add(text);
        }

        internal static void DrawLabel(string text) { Drawn(text); _lastLabel = text; }

        internal static bool DrawButton(string text)
        {
            Drawn(text);
            return enabled && _clicks.Remove(text);
        }

        internal static string DrawTextField(string text)
        {
            Drawn(null);
            int i = _typed.FindIndex(t => t.Key == _lastLabel || t.Key == text);
            if (i >= 0) { text = _typed[i].Value; _typed.RemoveAt(i); }
            Drawn(text);
            return text;
        }

        public static void Box(Rect position, string text) { Drawn(text); }
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.DrawButton(text); }
        public static bool Button(GUIContent content, params GUILayoutOption[] options) { return GUI.DrawButton(content.text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.DrawLabel(text); }
        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.DrawTextField(text); }
        public static void Space(float pixels) { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }

        // A click on any entry's text selects it.
        public static int SelectionGrid(int selected, GUIContent[] contents, int xCount, params GUILayoutOption[] options)
        {
            for (int i = 0; i < contents.Length; i++)
            {
                if (GUI.DrawButton(contents[i].text)) selected = i;
            }
            return selected;
        }
    }

    public static class GUILayoutUtility
    {
        // Nothing is laid out, so the last rect is empty.
        public static Rect GetLastRect() { return new Rect(0, 0, 0, 0); }
    }
}
