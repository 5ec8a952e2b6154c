// The start: does the Unity player's part. It registers the scenes the code loads by name, starts
// the boot scene (or the scene named on the command line) and runs frames as standard input says.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public const string BootScene = "Boot";

    public static int Main(string[] args)
    {
        // The game's server is its loopback stand-in, started here; UserService sends to it.
        var server = new GameServer();
        UserService.ApiHost = server.Address;
        // Its noticeboard holds one picture, a blank placeholder.
        server.PostNotice("notice.png", new Texture2D(4, 4).EncodeToPNG(), "image/png");
        Start(args.Length > 0 ? args[0] : BootScene);
        Run(Console.In, Console.Out);
        server.Dispose();
        return 0;
    }

    /// <summary>Registers the scenes and loads the first one, as the player does at launch.</summary>
    public static void Start(string scene)
    {
        Scenes.Register();
        Application.LoadLevel(scene);
        PlayerLoop.Step();
    }

    /// <summary>Runs the commands of the input, one a line, until its end, `quit` or Application.Quit.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!Application.QuitRequested && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string argument = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (command == "quit") break;
            if (!Execute(command, argument, output)) output.WriteLine("unknown command: " + line);
        }
        Quit();
    }

    static bool Execute(string command, string argument, TextWriter output)
    {
        KeyCode key;
        switch (command)
        {
            case "press":
            case "hold":
            case "release":
                if (!Enum.TryParse(argument, true, out key)) { output.WriteLine("unknown key: " + argument); return true; }
                if (command == "press") Input.Press(key);
                else if (command == "hold") Input.Hold(key);
                else Input.Release(key);
                PlayerLoop.Step();
                return true;
            case "type":
                Input.Type(argument);
                PlayerLoop.Step();
                return true;
            case "mouse":
                var delta = argument.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float dx, dy;
                if (delta.Length != 2 || !float.TryParse(delta[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dx)
                    || !float.TryParse(delta[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dy)) return false;
                Input.MoveMouse(dx, dy);
                PlayerLoop.Step();
                return true;
            case "wait":
                float seconds;
                if (!float.TryParse(argument, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) return false;
                for (int i = 0; i < (int)Math.Round(seconds / Time.FrameLength) && !Application.QuitRequested; i++) PlayerLoop.Step();
                return true;
            case "screen":
                foreach (var text in Screen()) output.WriteLine(text);
                return true;
        }
        return false;
    }

    /// <summary>The text of every active, enabled UI Text, with its object's path.</summary>
    public static string[] Screen()
    {
        return UnityEngine.Object.FindObjectsOfType<Text>()
            .Where(t => t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text))
            .Select(t => t.gameObject.LongName() + ": " + t.text).ToArray();
    }

    /// <summary>As the player quits: OnApplicationQuit to every script, then PlayerPrefs are saved.</summary>
    static void Quit()
    {
        foreach (var mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
            PlayerLoop.Send(mb, "OnApplicationQuit");
        PlayerPrefs.Save();
    }
}
