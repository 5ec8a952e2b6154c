// Stand-in for Unity's scripting API: Application, with the old LoadLevel calls, and
// SceneManagement's SceneManager, both loading through the scene builders the player registers.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, XBOX360 = 10, PS3 = 9, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        static string s_persistentDataPath;

        /// <summary>
        /// Fixed here: platform always reads LinuxPlayer and isEditor always false, whatever runs
        /// the code, where Unity reports the actual platform and whether the editor is running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// Plain writable fields here; Unity's companyName and productName are read-only properties
        /// filled from the player settings.
        /// </summary>
        public static string companyName = "DefaultCompany";
        public static string productName = "Game";

        /// <summary>Where PlayerPrefs and the game's files are kept; the player or a test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                    s_persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "unity3d", companyName, productName);
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
            internal set { s_persistentDataPath = value; }
        }

        public static int loadedLevel { get { return PlayerLoop.BuildIndex(PlayerLoop.ActiveScene); } }
        public static string loadedLevelName { get { return PlayerLoop.ActiveScene; } }

        public static void LoadLevel(string name) { PlayerLoop.LoadScene(name, false, false); }
        public static void LoadLevel(int index) { LoadLevel(PlayerLoop.SceneAt(index)); }
        public static void LoadLevelAdditive(string name) { PlayerLoop.LoadScene(name, true, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.LoadScene(name, false, true); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return PlayerLoop.LoadScene(name, true, true); }

        /// <summary>Set by Quit; the player stops running frames.</summary>
        internal static bool QuitRequested { get; set; }
        public static void Quit() { QuitRequested = true; }

        /// <summary>There is no browser here: the address is printed.</summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
    }
}

namespace UnityEngine.SceneManagement
{
    using System.Linq;

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string m_name;
        internal Scene(string name) { m_name = name; }
        public string name { get { return m_name; } }
        public bool isLoaded { get { return m_name != null && PlayerLoop.LoadedScenes.Contains(m_name); } }
        public int buildIndex { get { return PlayerLoop.BuildIndex(m_name); } }
        public bool IsValid() { return m_name != null; }

        public GameObject[] GetRootGameObjects()
        {
            string n = m_name;
            return PlayerLoop.AllGameObjects().Where(g => g.transform.parent == null && g.m_scene == n).ToArray();
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene(PlayerLoop.ActiveScene); }
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { PlayerLoop.LoadScene(sceneName, mode == LoadSceneMode.Additive, false); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { return PlayerLoop.LoadScene(sceneName, mode == LoadSceneMode.Additive, true); }
    }
}
