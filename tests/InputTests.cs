/*
 * Drives keyboard and mouse input through the scripted runner and checks where it lands. A pressed
 * key must reach only the contexts whose validity check passes, and a rebound key must persist
 * through PlayerPrefs and drive its gesture. It also checks that a control scheme change is raised
 * and saved, and that mouse drags turn the play and look-around cameras.
 */
using System.IO;
using Engine.Input;
using UnityEngine;
using Xunit;
using ZenriVik;

public class InputTests : EngineTest
{
    /// <summary>
    /// Runs a command script through the runner and discards its text output.
    /// </summary>
    static void Play(string commands) { Program.Run(new StringReader(commands), TextWriter.Null); }

    [Fact]
    public void APressedKeyReachesTheGestureOfAValidContextOnly()
    {
        Program.Start(Program.BootScene);
        var input = Game.User[0].Input;
        // The second argument is each context's validity check: the menu's always passes and the
        // pause menu's always fails, so only the menu should see the key.
        var menu = new MainMenuInputContext(input.Devices, () => true);
        var closed = new PauseMenuInputContext(input.Devices, () => false);
        input.DeclareContext(menu);
        input.DeclareContext(closed);
        AddContext(menu);
        AddContext(closed);
        try
        {
            Play("hold Return");
            Assert.True(menu.IsPerforming(MainMenuInputContext.Gestures.Submit));
            Assert.True(menu.Keyboard.Key(KeyCode.Return).IsPressed);
            Assert.False(closed.IsPerforming(PauseMenuInputContext.Gestures.Submit));
            Assert.False(closed.Keyboard.Key(KeyCode.Return).IsPressed);

            // A tenth of a second later the Submit gesture has ended, while the key still reads as
            // held.
            Play("wait 0.1");
            Assert.False(menu.IsPerforming(MainMenuInputContext.Gestures.Submit));
            Assert.True(menu.Keyboard.Key(KeyCode.Return).IsHeld);
        }
        finally
        {
            // Releases the key and removes the test's contexts even when an assertion has failed.
            Play("release Return");
            Game.Context.Remove(menu);
            Game.Context.Remove(closed);
        }
    }

    [Fact]
    public void AReboundTraversalKeyIsSavedLoadedBackAndDrivesItsGrab()
    {
        Program.Start(Program.BootScene);
        var input = new UserInput();
        var traversal = new TraversalInputContext(() => true, input.KeyBindings);
        input.DeclareContext(traversal);
        AddContext(traversal);
        try
        {
            input.KeyBindings.SetBinding(TraversalKeyBindings.Actions.GrabTL, KeyCode.G);
            // Reloading PlayerPrefs and reading the binding through a fresh UserInput shows that
            // the rebind was saved, not only kept in memory.
            PlayerPrefs.Reload();
            Assert.Equal(KeyCode.G, new UserInput().KeyBindings.GetBinding(TraversalKeyBindings.Actions.GrabTL));

            // Q presses do not perform the grab, and neither does a single G press; the second G
            // press, 0.1 s after the first, does.
            Play("press Q\nwait 0.1\npress Q");
            Assert.False(traversal.IsPerforming(TraversalInputContext.Gestures.GrabTL));
            Play("wait 0.1\npress G");
            Assert.False(traversal.IsPerforming(TraversalInputContext.Gestures.GrabTL));
            Play("wait 0.1\npress G");
            Assert.True(traversal.IsPerforming(TraversalInputContext.Gestures.GrabTL));
        }
        finally
        {
            Game.Context.Remove(traversal);
        }
    }

    [Fact]
    public void SwitchingTheControlSchemeRaisesSchemeChangedAndIsSaved()
    {
        Program.Start(Program.BootScene);
        var changes = new System.Collections.Generic.List<ControlSchemes>();
        LTGame.Instance.Player.ControlSelection.SchemeChanged += changes.Add;

        // Setting the preference raises SchemeChanged exactly once and updates the player's active
        // scheme.
        Preferences.ControlScheme = ControlSchemes.Gamepad;
        Assert.Equal(new[] { ControlSchemes.Gamepad }, changes);
        Assert.Equal(ControlSchemes.Gamepad, LTGame.Instance.Player.ControlSelection.ActiveScheme);
        Assert.Equal(ControlSchemes.Gamepad, Preferences.ControlScheme);

        // A saved Slideboard scheme reads back as WorldTrigger.
        Preferences.ControlScheme = ControlSchemes.Slideboard;
        Assert.Equal(ControlSchemes.WorldTrigger, Preferences.ControlScheme);
    }

    [Fact]
    public void MovingTheMouseWithTheRightButtonHeldOrbitsThePlayCameraInvertedByItsToggleAndWithTheMiddleLooksAround()
    {
        // Cleared so that starting the level scene also starts the game.
        LTCore.IsLoaded = false;
        Program.Start("Story_Kitchen");
        Play("wait 1");
        var play = LTGame.Instance.Bread.Camera.PlayCamera;
        float yaw = play.angleX;
        // Two moves of 20 along x with the right button held must raise angleX by more than 2.
        // With invert X on, a single move must lower it by more than 1.
        Play("hold Mouse1\nmouse 20 0\nmouse 20 0\nrelease Mouse1");
        Assert.True(play.angleX > yaw + 2f, play.angleX + " from " + yaw);
        yaw = play.angleX;
        LTGame.Instance.transform.Find("SettingsOverlay/Overlay/SettingsPage/Controls/KeyboardAndMouse/Invert mouse X").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        Play("hold Mouse1\nmouse 20 0\nrelease Mouse1");
        Assert.True(play.angleX < yaw - 1f, play.angleX + " from " + yaw);
        // The look-around yaw is read while the middle button is still held, before the release.
        Play("hold Mouse2\nmouse 20 0");
        float lookYaw = LTGame.Instance.Bread.Camera.LookAroundCamera.Yaw;
        Play("release Mouse2");
        Assert.True(lookYaw > 1f, "look-around yaw " + lookYaw);
    }
}
