/*
 * Checks console commands through a small command that multiplies a required score by an optional
 * count, covering conversion, defaults and each error result. Then it drives the whole program
 * with scripted key presses and typing. A line runs only while the debug console, toggled by
 * BackQuote, is open. The console's log echoes each line and its result, and while open it keeps
 * Return from clicking the selected UI button.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConsoleTests : EngineTest
{
    /// <summary>A command as the game writes them: a mandatory float "score", an optional int "count".</summary>
    class ScoreCommand : ConsoleCommand
    {
        public ScoreCommand()
        {
            // Argument 0 is a mandatory float and argument 1 an optional int.
            DefineArg<float>(0, "score", true);
            DefineArg<int>(1, "count", false);
        }

        protected override Output Process(CommandParameters parameters)
        {
            float score = parameters["score"].ValueAs<float>();
            if (score < 0) return Output.Fail("negative");
            // The count defaults to 1 when absent. For example, "2.5 3" gives 7.5, and "2.5" alone
            // gives 2.5.
            return Output.Succeed((score * parameters.TryGet("count", 1)).ToString());
        }
    }

    /// <summary>
    /// Each run executes a new command instance on the given words.
    /// </summary>
    static ConsoleCommandResult Run(params string[] words) { return new ScoreCommand().Execute(words.ToList()); }

    [Fact]
    public void PositionalArgumentsAreConvertedAndAnOptionalOneTakesItsDefault()
    {
        var result = Run("2.5", "3");
        Assert.Equal(ConsoleCommandResultTypes.Succeeded, result.Type);
        Assert.Equal("7.5", result.Message);
        Assert.Equal("2.5", Run("2.5").Message);
    }

    [Fact]
    public void AMissingMandatoryArgumentAnUnconvertibleOneAndAFailedProcessAreReported()
    {
        Assert.Equal(ConsoleCommandResultTypes.MissingParameters, Run().Type);
        Assert.Equal(ConsoleCommandResultTypes.InvalidParameters, Run("x").Type);
        var failed = Run("-1");
        Assert.Equal(ConsoleCommandResultTypes.Failed, failed.Type);
        Assert.Equal("negative", failed.Message);
    }

    [Fact]
    public void ATypedLineSubmittedInTheOpenConsoleRunsItsCommandAndShowsTheResult()
    {
        Program.Start(Program.BootScene);
        Play("wait 0.1");
        Object.FindObjectOfType<DebugConsole>().AddCommand("Score", new ScoreCommand());

        // Typed while the console is closed, the line runs nothing and shows nothing.
        Play("type Score 2 3\npress Return");
        Assert.DoesNotContain(Program.Screen(), line => line.Contains("Score"));
        // The open console holds the UI selection, so its Return clicks no button; closing gives it back.
        int clicks = 0;
        var button = new GameObject("Button").AddComponent<UnityEngine.UI.Button>();
        button.onClick.AddListener(() => clicks++);
        button.Select();

        Play("press BackQuote\ntype Score 2 3\npress Return\ntype Score\npress Return\ntype Nothing\npress Return");
        Assert.Equal("LTGame/Debug/DebugConsole/Log: > Score 2 3\n6\n> Score\nMissing parameters for Score\n> Nothing\nUnknown command Nothing\n> ",
            Program.Screen().Single(line => line.StartsWith("LTGame/Debug")));

        Play("type Levels\npress Return");
        Assert.Contains("LTGame/LevelSelect/Title: Levels", Program.Screen());
        Play("type FlipX\npress Return");
        Assert.EndsWith("> FlipX\nMouse Camera flip X : True\n> ", Program.Screen().Single(line => line.StartsWith("LTGame/Debug")));

        Play("press BackQuote");
        Assert.DoesNotContain(Program.Screen(), line => line.StartsWith("LTGame/Debug"));
        Assert.Equal(0, clicks);
        Play("press Return");
        Assert.Equal(1, clicks);
    }

    /// <summary>
    /// Runs newline-separated script commands against the program and discards its text output.
    /// </summary>
    static void Play(string commands) { Program.Run(new StringReader(commands), TextWriter.Null); }
}
