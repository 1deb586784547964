// Stand-in for Unity's Application, Time and Screen: fixed frame time and screen size, data paths
// from the environment, scene loads through EngineHost; OpenURL and Quit print what they do.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Unity gives true when running inside the Editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static int targetFrameRate { get; set; } = -1;

        public static void LoadLevel(string name) { EngineHost.LoadScene(name); }

        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL: " + url); }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            EngineHost.QuitRequested = true;
        }
    }

    public static class Time
    {
        private const float FrameTime = 1f / 30f;
        internal static double timeExact;

        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Unity measures the real time since the last frame. Here each frame counts 1/30 s times
        /// timeScale, so a timeScale of 0.5 gives about 0.0167 s.
        /// </summary>
        public static float deltaTime { get { return FrameTime * timeScale; } }
        public static float time { get { return (float)timeExact; } }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 160f; } }
    }
}
