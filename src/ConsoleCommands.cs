/*
 * Defines debug console commands and registers them with a DebugConsole in Start. Each command
 * overrides Process and reads its arguments from CommandParameters. It then acts on game
 * singletons, scene objects or UI references passed in at construction, and reports back through
 * an Output. Commands that need a level check LTGame's session first and fail with a message when
 * no level is loaded.
 */
using System;
using ZenriVik;
using ZenriVik.Services;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug command that smashes some percentage of smashables in the level
/// </summary>
public class VanquishCommand : ConsoleCommand
{
    public VanquishCommand()
        {
            DefineArg<float>(0, "percent", false);
        }

    protected override Output Process(CommandParameters parameters)
    {
        if (LTGame.Instance == null || LTGame.Instance.Session == null || LTGame.Instance.Session.Level == null)
        {
            return Output.Fail("Valid during level only.");
        }

        // The default of 1.0 lets the loop reach every object, because i divided by Length stays
        // below 1.
        float percent = parameters.TryGet<float>("percent", 1.0f);

        var smashables = UnityEngine.Object.FindObjectsOfType<Smashable>();
        if (smashables == null)
        {
            return Output.Fail("No Smashables found in this scene");
        }

        // Smashes entries in find order until their index fraction exceeds percent. With 10
        // smashables and percent 0.5, indices 0 to 5 pass (0.5 is not above 0.5) and index 6
        // breaks, so 6 are smashed.
        int numSmashed = 0;
        for (int i = 0; i < smashables.Length; ++i)
        {
            float pct = (float)i/smashables.Length;
            if (pct > percent) break;

            smashables[i].QueueSmash();

            ++numSmashed;
        }

        return Output.Succeed(string.Format("Smashed {0} objects.", numSmashed));
    }
}


public class AddScoreConsoleCommand : ConsoleCommand
{
    public AddScoreConsoleCommand()
    {
        DefineArg<float>(0, "score", true);
    }
    protected override Output Process(CommandParameters parameters)
    {
        // Same level check as Vanquish, with a different message.
        if (LTGame.Instance == null || LTGame.Instance.Session == null || LTGame.Instance.Session.Level == null)
        {
            return Output.Fail("No level selected.");
        }

        // Adds the score argument to the current level's deliciousness and returns the new total
        // as the output text.
        float score = parameters["score"].ValueAs<float>();
        LTGame.Instance.Session.Level.Score.AddDeliciousness(score);
        float newScore = LTGame.Instance.Session.Level.Score.Deliciousness;

        return new Output(true, newScore.ToString());
    }
}


public class SetCoverageConsoleCommand : ConsoleCommand
{
    public SetCoverageConsoleCommand()
    {
        DefineArg<float>(0, "coverage", true);
    }
    protected override Output Process(CommandParameters parameters)
    {
        // Also needs GameManager's breadHealth, because coverage is written straight into it with
        // no clamping.
        if (LTGame.Instance == null || LTGame.Instance.Session == null || LTGame.Instance.Session.Level == null || GameManager.Instance.breadHealth == null)
        {
            return Output.Fail("No level selected.");
        }

        float coverage = parameters["coverage"].ValueAs<float>();
        GameManager.Instance.breadHealth.coverage = coverage;
        return new Output(true);
    }
}

public class GodModeConsoleCommand : ConsoleCommand
{
    /// <summary>
    /// Static, so it can be read without a command instance; each run flips it.
    /// </summary>
    public static bool IsInGodMode = false;
    protected override Output Process(CommandParameters parameters)
    {
        IsInGodMode = !IsInGodMode;
        return new Output(true, "God Mode is " + (IsInGodMode ? "on" : "off"));
    }
}

public class ResetSteamStatsAndAchievementsCommand : ConsoleCommand
{
    protected override Output Process(CommandParameters parameters)
    {
        // Passing true to Steamworks ResetAllStats also clears achievements; its return value
        // becomes the success flag.
        return new Output(SteamUserStats.ResetAllStats(true));
    }
}

public class InfiniteGripToggleConsoleCommand : ConsoleCommand
{
    /// <summary>
    /// Static flag flipped on each run, like IsInGodMode.
    /// </summary>
    public static bool IsInInfiniteGripMode = false;
    protected override Output Process(CommandParameters parameters)
    {
        IsInInfiniteGripMode = !IsInInfiniteGripMode;
        return new Output(true, "Infinite Grip is " + (IsInInfiniteGripMode ? "on" : "off"));
    }
}

public class FilmModeConsoleCommand : ConsoleCommand
{
    /// <summary>
    /// The HUD canvas comes from ConsoleCommands; each run flips its enabled state to hide or show
    /// the HUD.
    /// </summary>
    private readonly Canvas _hudCanvas;

    public FilmModeConsoleCommand(Canvas hudCanvas)
    {
        _hudCanvas = hudCanvas;
    }

    protected override Output Process(CommandParameters parameters)
    {
        _hudCanvas.enabled = !_hudCanvas.enabled;
        return new Output(true);
    }
}

public class DebugLabelToggleConsoleCommand : ConsoleCommand
{
    /// <summary>
    /// Same toggle pattern, applied to the debug Text label passed in at construction.
    /// </summary>
    private readonly Text _debugText;

    public DebugLabelToggleConsoleCommand(Text debugText)
    {
        _debugText = debugText;
    }
    protected override Output Process(CommandParameters parameters)
    {
        _debugText.enabled = !_debugText.enabled;
        return new Output(true);
    }
}

public class ResetSaveConsoleCommand : ConsoleCommand
{
    protected override Output Process(CommandParameters parameters)
    {
        LTProgress.ResetSave();
        return new Output(true);
    }
}

public class ConsoleCommands : MonoBehaviour
{
    [SerializeField] private DebugConsole Console;
    [SerializeField] private GameObject _levelSelectGo;
    [SerializeField] private Canvas _hudCanvas;
    [SerializeField] private Text _debugText;

    /// <summary>
    /// Registers each command under its console name. The UI-bound commands capture the serialized
    /// references here, so those fields must be set before Start. CollectAll and CollectCheese are
    /// two names for separate instances of the same command.
    /// </summary>
    protected void Start()
    {
        Console.AddCommand("Vanquish", new VanquishCommand());
        Console.AddCommand("AddDeliciousness", new AddScoreConsoleCommand());
        Console.AddCommand("OpenLevel", new ZenriVik.DebugCommands.OpenLevelConsoleCommand());
        Console.AddCommand("Levels", new ZenriVik.DebugCommands.ToggleLevelSelectCommand(_levelSelectGo));
        Console.AddCommand("SetCoverage", new SetCoverageConsoleCommand());
        Console.AddCommand("ResetSave", new ResetSaveConsoleCommand());
        Console.AddCommand("FilmModeToggle", new FilmModeConsoleCommand(_hudCanvas));
        Console.AddCommand("DebugLabelToggle", new DebugLabelToggleConsoleCommand(_debugText));
        Console.AddCommand("GodModeToggle", new GodModeConsoleCommand());
        Console.AddCommand("ResetSteamStatsAndAchievements", new ResetSteamStatsAndAchievementsCommand());
        Console.AddCommand("InfiniteGripToggle", new InfiniteGripToggleConsoleCommand());
        Console.AddCommand("FlipX", new FlipXConsoleCommand());
        Console.AddCommand("FlipY", new FlipYConsoleCommand());
        Console.AddCommand("CollectAll", new CollectAll());
        Console.AddCommand("CollectCheese", new CollectAll());
        Console.AddCommand("DeleteSave", new DeleteSave());
    }
}

public class FlipYConsoleCommand : ConsoleCommand
{
    protected override Output Process(CommandParameters parameters)
    {
        // The mouse camera takes priority: if one exists, only it is flipped and the controller
        // camera is left unchanged. FlipXConsoleCommand follows the same order for X.
        MouseCameraControl mouseCam = (MouseCameraControl)UnityEngine.Object.FindObjectOfType(typeof(MouseCameraControl));
        if (mouseCam != null)
        {
            mouseCam.flipY = !mouseCam.flipY;
            return new Output(true, "Mouse Camera flip Y : " + mouseCam.flipY);
        }

        CameraControl controllerCam = (CameraControl)UnityEngine.Object.FindObjectOfType(typeof(CameraControl));
        if (controllerCam != null)
        {
            controllerCam.flipY = !controllerCam.flipY;
            return new Output(true, "Controller Camera flip Y : " + controllerCam.flipY);
        }

        return new Output(false, "Couldn't find a camera control script in the scene");
    }
}
public class FlipXConsoleCommand : ConsoleCommand
{
    protected override Output Process(CommandParameters parameters)
    {
        MouseCameraControl mouseCam = (MouseCameraControl)UnityEngine.Object.FindObjectOfType(typeof(MouseCameraControl));
        if (mouseCam != null)
        {
            mouseCam.flipX = !mouseCam.flipX;
            return new Output(true, "Mouse Camera flip X : " + mouseCam.flipX);
        }

        CameraControl controllerCam = (CameraControl)UnityEngine.Object.FindObjectOfType(typeof(CameraControl));
        if (controllerCam != null)
        {
            controllerCam.flipX = !controllerCam.flipX;
            return new Output(true, "Controller Camera flip X : " + controllerCam.flipX);
        }

        return new Output(false, "Couldn't find a camera control script in the scene");
    }
}
public class CollectAll : ConsoleCommand
{
    public CollectAll()
    {
        DefineArg<int>(0, "count", false);
    }
    protected override Output Process(CommandParameters parameters)
    {
        // Needs the game state machine to be in HuntModePlay.
        if (LTGame.Instance == null || LTGame.Instance.GameLogic.StateMachine.CurrentState != GameLogic.States.HuntModePlay)
            {
                return Output.Fail("Only valid during cheese mode play.");
            }


        UnityEngine.Object[] cheeses = UnityEngine.Object.FindObjectsOfType(typeof(ZenriVik.Collectable));

        int count = cheeses.Length;
        // The optional count is capped at the number found. With 12 collectables, count 5 collects
        // the first 5, count 20 collects 12, and a negative count collects none.
        if (parameters.Contains("count"))
        {
            count = Mathf.Min(parameters["count"].ValueAs<int>(), cheeses.Length);
        }

        for (int i=0; i<count; ++i)
        {
            Collectable c = cheeses[i] as Collectable;
            c.Collect();
        }

        return Output.Succeed("Collected all collectables");
    }
}

public class DeleteSave : ConsoleCommand
{
    protected override Output Process(CommandParameters parameters)
    {
        // With a null callback the result is not seen here, so the message only reports an
        // attempt.
        GameServices.Get<ZenriVik.Services.Steam.SteamService>().DeleteFile("save.dat", null);

        return Output.Succeed("Attempted to delete save file.");
    }
}
