// The scenes, built in code in their plainest working form: the objects each scene holds, with the
// serialized fields the game's code reads wired as the editor would.
using UnityEngine;
using UnityEngine.UI;
using ZenriVik;

public static class Scenes
{
    /// <summary>The core scene, named by c_coreSceneName in LTCoreLoader.cs.</summary>
    public const string Core = "iab_persistent";

    public static void Register()
    {
        PlayerLoop.RegisterScene(Program.BootScene, BuildBoot);
        PlayerLoop.RegisterScene(Core, BuildCore);
    }

    /// <summary>The boot scene only loads the core scene.</summary>
    static void BuildBoot()
    {
        new GameObject("InitialScene").AddComponent<InitialScene>().MainSceneName = Core;
    }

    /// <summary>
    /// The core scene: the game's root (LTGame), kept across scene loads, with the input service, the
    /// main camera and the start-up components, and the Steam manager.
    /// </summary>
    static void BuildCore()
    {
        var root = new GameObject("LTGame");
        root.AddComponent<DontDestroyOnLoad>();
        // Before LTGame, so the devices are sampled before the contexts update in each frame.
        root.AddComponent<InputService>();
        var game = root.AddComponent<LTGame>();
        root.AddComponent<CoreInit>();
        root.AddComponent<BuildVersion>();

        var camera = Child(root, "Main Camera");
        camera.tag = "MainCamera";
        game.MainCamera = camera.AddComponent<Camera>();

        var debug = Child(root, "Debug");
        debug.AddComponent<DisableDebug>();
        // Inactive in the scene, as DisableDebug expects of its children; it activates them.
        var console = Child(debug, "DebugConsole");
        console.SetActive(false);
        console.AddComponent<DebugConsole>().LogText = Child(console, "Log").AddComponent<Text>();

        new GameObject("SteamManager").AddComponent<SteamworksDotNet>();
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
