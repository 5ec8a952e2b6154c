/*
 * Builds a static registry of input devices when the class is first touched. Static field
 * initializers create the keyboard, mouse, generic gamepad, gamepad and controller objects; the
 * static constructor then records per-platform joystick name aliases for IXbox360Gamepad and adds
 * the platform's devices to the list exposed by All. Properties pick among the prebuilt objects by
 * Platform.OS, returning null on unsupported platforms, and FindConnectedController matches
 * Unity's joystick names against the aliases to decide whether a numbered gamepad is present.
 */
using Engine.Input.Devices;
using Engine.Input.Devices.Controllers.SteamController;
using Engine.Input.Devices.Keyboard;
using Engine.Input.Devices.XBox360;
using Engine.Input.Devices.Generic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Engine.Input
{

  /// <summary>
  /// Provides access to all currently connected input devices.
  /// </summary>
  /// <remarks>
  /// The list of input devices is registered once, when the class is first used. Access them using InputDevices.All.
  /// </remarks>
  public static class InputDevices
  {
    private const int MAX_STEAM_CONTROLLERS = 4;

    private static readonly XBox360Xbox360GamepadDeviceMac[] XBox360Xbox360GamepadsMac = {
      new XBox360Xbox360GamepadDeviceMac(5),
      new XBox360Xbox360GamepadDeviceMac(2),
      new XBox360Xbox360GamepadDeviceMac(3),
      new XBox360Xbox360GamepadDeviceMac(4)
    };

    private static readonly XBox360Xbox360GamepadDeviceWin[] XBox360Xbox360GamepadsWin = {
      new XBox360Xbox360GamepadDeviceWin(1),
      new XBox360Xbox360GamepadDeviceWin(2),
      new XBox360Xbox360GamepadDeviceWin(3),
      new XBox360Xbox360GamepadDeviceWin(4)
    };

    private static readonly SteamControllerDevice[] s_steamControllers = {
      new SteamControllerDevice(0),
      new SteamControllerDevice(1),
      new SteamControllerDevice(2),
      new SteamControllerDevice(3)
    };

    private static readonly List<IDevice> s_allDevices = new List<IDevice>();

    /// <summary>
    /// Maps a gamepad interface type to the normalized joystick names that identify it;
    /// FindConnectedController looks entries up by its type argument, so only types added here can
    /// be found.
    /// </summary>
    private static readonly Dictionary<Type, ControllerDescriptor> s_platformSpecificControllerIDsByType = new Dictionary<Type, ControllerDescriptor>();

    public enum SupportedControllerTypes
    {
      Undefined,
      XBOX360,
    }

    /// <summary>
    /// Holds information about a controller device - name, joystick ids etc.
    /// </summary>
    private class ControllerDescriptor
    {
      /// <summary>
      /// Names are stored already trimmed and lower-cased by AddAlias, so lookups must normalize
      /// the same way.
      /// </summary>
      public readonly List<string> ControllerNames = new List<string>();

      public ControllerDescriptor() { }

      public void AddAlias(params string[] aliases)
      {
        foreach (var alias in aliases) {
          ControllerNames.Add(alias.Trim().ToLowerInvariant());
        }
      }
    }


    /// <summary>
    /// Initialize list of devices.
    /// </summary>
    static InputDevices()
    {
      // The descriptor is created on every platform; outside Windows and OSX it gets no aliases,
      // so no joystick matches there.
      s_platformSpecificControllerIDsByType.Add(typeof(IXbox360Gamepad), new ControllerDescriptor());
      if (Platform.OS == Platform.OSTypes.Windows) {
        //Creating a list - alias of all XBox360 compliant Device( Gamepad ) names for windows platform. This list is used for identify gamepad
        var aliases = new string[] {
          "Controller (Afterglow Gamepad for Xbox 360)",
          "Controller (Batarang wired controller (XBOX))",
          "Controller (Gamepad for Xbox 360)",
          "Controller (Infinity Controller 360)",
          "Controller (Mad Catz FPS Pro GamePad)",
          "Controller (MadCatz Call of Duty GamePad)",
          "Controller (MadCatz GamePad)",
          "Controller (MLG GamePad for Xbox 360)",
          "Controller (Razer Sabertooth Elite)",
          "Controller (Rock Candy Gamepad for Xbox 360)",
          "Controller (Xbox 360 For Windows)",
          "Controller (Xbox 360 Wireless Receiver for Windows)",
          "XBOX 360 For Windows (Controller)",
          "Controller (XEOX Gamepad)",
        };
        s_platformSpecificControllerIDsByType[typeof(IXbox360Gamepad)].AddAlias(aliases);
      } else if (Platform.OS == Platform.OSTypes.OSX) {
        //Creating a list - alias of all XBox360 compliant Device( Gamepad ) names for mac platform. This list is used for identify gamepad
        var aliases = new string[] {
          string.Empty,
          "Microsoft Wireless 360 Controller",
          "Mad Catz, Inc. Mad Catz FPS Pro GamePad",
          "©Microsoft Corporation Controller",
        };
        s_platformSpecificControllerIDsByType[typeof(IXbox360Gamepad)].AddAlias(aliases);
      }

      // C# runs all static field initializers before this constructor body, so the device fields
      // declared at the end of the class are already built here. Keyboard can be null on
      // unsupported platforms; RegisterDevices drops nulls.
      RegisterDevices(Keyboard);
      RegisterDevices(Mouse);
      RegisterDevices(GenericGamepad);
      // XBox360Pads is null outside Windows and OSX, so it is registered only when present.
      if (XBox360Pads != null) {
        RegisterDevices(XBox360Pads);
      }
      // Any exception from enumerating or registering the controllers is swallowed, keeping the
      // devices registered above and letting type initialization finish.
      try {
        foreach (var steamController in SteamControllers) {
          RegisterDevices(steamController);
        }
      } catch { }
    }

    public static IGamepad[] Gamepads {
      get {
        return XBox360Pads;
      }
    }

    private static void RegisterDevices(params IDevice[] devices)
    {
      foreach (var device in devices) {
        // Null entries are skipped, so this path never puts a null into the list.
        if (device != null) {
          s_allDevices.Add(device);
        }
      }
    }

    public static bool FindConnectedController<T>(int controllerNumber, out T out_controller) where T : Engine.Input.Devices.IGamepad
    {
      Debug.Log(controllerNumber);
      ControllerDescriptor cd;
      if (s_platformSpecificControllerIDsByType.TryGetValue(typeof(T), out cd)) {
        string[] joystickNames = UnityEngine.Input.GetJoystickNames();
        var joystickIndexes = new List<int>();

        // Each joystick whose trimmed, lower-cased name is a known alias is counted; with two
        // matching joysticks, controllerNumber 2 returns XBox360Pads[1] and 3 returns false.
        for (int i = 0; i < joystickNames.Length; i++) {
          string jn = joystickNames[i];
          if (cd.ControllerNames.Contains(jn.Trim().ToLower())) {
            Debug.Log(jn);
            joystickIndexes.Add(i);
          }
        }
        // controllerNumber is 1-based and only checked against the match count; the pad is picked
        // by that number, not by the matched joystick's index, and only IXbox360Gamepad requests
        // can succeed.
        if (controllerNumber > 0 && controllerNumber <= joystickIndexes.Count && typeof(T) == typeof(IXbox360Gamepad)) {
          out_controller = (T)(object)XBox360Pads[controllerNumber - 1];
          Debug.Log(out_controller);
          return true;
        }
      }
      out_controller = default(T);
      return false;
    }

    public static IList<ISteamController> SteamControllers {
      get {
        return s_steamControllers;
      }
    }

    /// <summary>
    /// Windows and OSX each get their own prebuilt set of four pads; any other OS gets null, which
    /// also makes Gamepads null there.
    /// </summary>
    public static IXbox360Gamepad[] XBox360Pads {
      get {

        if (Platform.OS == Platform.OSTypes.Windows) {
          return XBox360Xbox360GamepadsWin;
        } else if (Platform.OS == Platform.OSTypes.OSX) {
          return XBox360Xbox360GamepadsMac;
        }
        return null;
      }
    }

    public static IGenericConsoleGamepad GenericGamepad {
      get {
        return s_genericGamepad;
      }
    }

    public static IMouse Mouse {
      get {
        // The same mouse instance is returned on every platform.
        return s_winMouseDevice;
      }
    }

    public static IKeyboard Keyboard {
      get {
        if (Platform.OS == Platform.OSTypes.Windows) {
          return s_winKeyboardDevice;
        } else if (Platform.OS == Platform.OSTypes.OSX) {
          return s_macKeyboardDevice;
        } else if (Platform.OS == Platform.OSTypes.Linux) {
          return s_linuxKeyboardDevice;
        }

        return null;
      }
    }

    /// <summary>
    /// Gets an enumerable of all registered input devices.
    /// </summary>
    /// <value>All registered input devices.</value>
    public static IEnumerable<IDevice> All {
      get {
        // Deferred query: each enumeration reads the list as it is at that moment.
        return s_allDevices.Where(device => device != null);
      }
    }

    private static readonly KeyboardInputDevice s_winKeyboardDevice = new KeyboardInputDevice();
    private static readonly KeyboardInputDevice s_macKeyboardDevice = new KeyboardInputDevice();

    private static readonly KeyboardInputDevice s_linuxKeyboardDevice = new KeyboardInputDevice();

    private static readonly MouseInputDevice s_winMouseDevice = new MouseInputDevice();

    private static readonly GenericGamepad s_genericGamepad = new GenericGamepad();

  }

}
