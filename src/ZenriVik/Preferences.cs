using System;
using System.Runtime.CompilerServices;
using Engine;
using Steamworks;
using UnityEngine;

namespace ZenriVik
{
	/// <summary>
	/// Extension methods and extra methods to lessen the effort needed using the Unity Player Preferences API
	/// </summary>
	public static class Preferences
	{
		private const string c_currentLevelKey = "iab_current_level";
		private const string c_currentLevelDefault = "Day1";

		private const string c_mouseViewSensitivity = "mouse_view_sensitivity";
		private const float c_defaultMouseViewSensitivity = 0.6f;

		private const string c_keyBindPrefix = "keyBindingTraversal";
		private const string c_savedGamePadIcons = "saved_gamepad_icons";
		private const string c_preferredResolutionWidth = "preferred_resolution_width";
		private const string c_preferredResolutionHeight = "preferred_resolution_height";
		private const string c_windowedMode = "windowed_mode";
		private const string c_ssao = "ssao_enabled";
		private const string c_antiAliasing = "anti_aliasing_enabled";
		private const string c_bloom = "bloom_enabled";
		private const string c_depthOfField = "depth_of_field_enabled";
		private const string c_shadowQuality = "shadows_quality";
		private const string c_textureQuality = "textures_quality";
		private const string c_controlsOverlayEnabled = "controls_overlay_enabled";
		private const string c_mouseDragIndicatorEnabled = "mouse_drag_indicator_enabled";

		public static event Action GamepadIconChanged;

		public static string DefaultLevelName
		{
			get { return c_currentLevelDefault; }
		}

		/// <summary>
		/// Gets the current level name from the name PlayerPrefs have been saved as.  If no custom-level
		/// has been set, the first playable level is returned
		/// </summary>
		public static string CurrentLevelId
		{
			get { return PlayerPrefs.GetString(c_currentLevelKey, c_currentLevelDefault); }
			set
			{
				PlayerPrefs.SetString(c_currentLevelKey, value);
				Save();
			}
		}

		/// <summary>
		/// Saves or loads the currently active control scheme
		/// </summary>
		public static ControlSchemes ControlScheme
		{
			get
			{
				// Stored as an int, so reordering the ControlSchemes enum would change what saved
				// values load as.
				ControlSchemes s = (ControlSchemes) PlayerPrefs.GetInt("ControlScheme", (int) ControlSchemes.WorldTrigger);
				// Prevent legacy slideboard from being returned
				return s == ControlSchemes.Slideboard ? ControlSchemes.WorldTrigger : s;
			}
			set
			{
				PlayerPrefs.SetInt("ControlScheme", (int) value);
				// Unlike the other setters this does not call Save, so the scheme is written to
				// disk only when some later Save runs.
				LTGame.Instance.Player.ControlSelection.ActiveScheme = value;
			}
		}

		/// <summary>
		/// Saves or loads the mouse multiplier sensitivity
		/// </summary>
		public static float MouseViewSensitivity
		{
			get { return PlayerPrefs.GetFloat(c_mouseViewSensitivity, c_defaultMouseViewSensitivity); }
			set
			{
				PlayerPrefs.SetFloat(c_mouseViewSensitivity, value);
				Save();
			}
		}

		/// <summary>
		/// Extends the TraversalKeyBindings object used when loading/savings player
		/// preferences.  The method iterates over each KeyValuePair, converts them to a string format
		/// and then saves the bind by its key string
		/// </summary>
		/// <param name="bindings">The TraversalKeyBindings object.  Must be initialized</param>
		public static void SaveKeyBindings(TraversalKeyBindings bindings)
		{
			foreach( var pair in bindings.Bindings )
			{
				// One preference entry per action, keyed by prefix plus action name, so renaming
				// an action orphans its saved binding.
				string key = c_keyBindPrefix + pair.Key.ToString();
				string code = pair.Value.ToString();
				PlayerPrefs.SetString(key, code);
			}
			Save();
		}

		/// <summary>
		/// Extends the TraversalKeyBindings object used when loading/savings player
		/// preferences.  The method iterates over all known binds and then sets them
		/// </summary>
		/// <param name="bindings">The TraversalKeyBindings object.</param>
		public static void LoadKeyBindings(ref TraversalKeyBindings bindings)
		{
			foreach( TraversalKeyBindings.Actions action in bindings.SupportedActions )
			{
				string key = c_keyBindPrefix + action.ToString();
				if( PlayerPrefs.HasKey(key) )
				{
					string code = PlayerPrefs.GetString(key, KeyCode.None.ToString());
					// Enum.Parse throws on a stored name that no longer exists in KeyCode, which
					// stops loading the remaining bindings.
					KeyCode c = (KeyCode) Enum.Parse(typeof (KeyCode), code);
					bindings.SetBinding(action, c);
				}
			}
		}

		/// <summary>
		/// Saves and loads the preferred gamepad icons.  Accepted values are found in the 
		/// GamepadIcons enum
		/// </summary>
		public static int SavedGamepadIcons
		{
			get
			{
				// The stored value is not checked against the GamepadIcons range.
				if (PlayerPrefs.HasKey(c_savedGamePadIcons))
				{
					return PlayerPrefs.GetInt(c_savedGamePadIcons);
				}
				return (int) GamepadIcons.XBox360;
			}
			set
			{
				PlayerPrefs.SetInt(c_savedGamePadIcons, value);
				Save();

				// Listeners run only after the value is saved, so they read the new value.
				if (GamepadIconChanged != null)
				{
					GamepadIconChanged();
				}
			}
		}

		/// <summary>
		/// Saves and loads the user's preferred resolution.  If one is not found then the highest resolution
		/// available is used
		/// </summary>
		public static Resolution PreferredResolution
		{
			get
			{
				if (PlayerPrefs.HasKey(c_preferredResolutionWidth) && PlayerPrefs.HasKey(c_preferredResolutionHeight))
				{
					return new Resolution
					{
						width = PlayerPrefs.GetInt(c_preferredResolutionWidth),
						height = PlayerPrefs.GetInt(c_preferredResolutionHeight)
					};
				}

				// Assumes Screen.resolutions is ordered lowest to highest; an empty array would
				// throw here.
				var resolutions = Screen.resolutions;
				return resolutions[resolutions.Length - 1];
			}
			set 
			{
				// Applied before saving, using the saved windowed flag to decide fullscreen.
				Screen.SetResolution(value.width, value.height, !WindowedMode);
				PlayerPrefs.SetInt(c_preferredResolutionWidth, value.width);
				PlayerPrefs.SetInt(c_preferredResolutionHeight, value.height);
				Save();
			}
		}

		/// <summary>
		/// Saves and loads the user's preferred windowed mode
		/// </summary>
		public static bool WindowedMode
		{
			get { return PlayerPrefs.GetInt(c_windowedMode, 0) == 1; }
			set
			{
				// Reapplies the current resolution so the switch between windowed and fullscreen
				// takes effect at once.
				Resolution res = PreferredResolution;
				Screen.SetResolution(res.width, res.height, !value);

				PlayerPrefs.SetInt(c_windowedMode, value ? 1 : 0);
				Save();
			}
		}

		/// <summary>
		/// Saves and loads the user's SSAO toggle
		/// </summary>
		public static bool SSAOEnabled
		{
			get { return PlayerPrefs.GetInt(c_ssao, 1) == 1; }
			set
			{
				PlayerPrefs.SetInt(c_ssao, value ? 1 : 0);
				Save();
			}
		}

		/// <summary>
		/// Saves and loads the user's anti aliasing toggle
		/// </summary>
		public static bool AntiAliasingEnabled
		{
			get { return PlayerPrefs.GetInt(c_antiAliasing, 1) == 1; }
			set
			{
				PlayerPrefs.SetInt(c_antiAliasing, value ? 1 : 0);
				Save();
			}
		}

		/// <summary>
		/// Saves and loads the user's bloom toggle
		/// </summary>
		public static bool BloomEnabled
		{
			get { return PlayerPrefs.GetInt(c_bloom, 1) == 1; }
			set
			{
				PlayerPrefs.SetInt(c_bloom, value ? 1 : 0);
				Save();
			}
		}

		/// <summary>
		/// Saves and loads the user's dof toggle
		/// </summary>
		public static bool DepthOfFieldEnabled
		{
			get { return PlayerPrefs.GetInt(c_depthOfField, 1) == 1; }
			set
			{
				PlayerPrefs.SetInt(c_depthOfField, value ? 1 : 0);
				Save();
			}
		}

		/// <summary>
		/// Saves and loads the user's shadow quality preference
		/// </summary>
		public static int ShadowQuality
		{
			get { return PlayerPrefs.GetInt(c_shadowQuality, 3); }
			set
			{
				// Clamped to 0 to 3; together with texture quality it picks one quality level.
				PlayerPrefs.SetInt(c_shadowQuality, Math.Min(3, Math.Max(value, 0)));
				UpdateQualitySettings();
			}
		}

		private static void UpdateQualitySettings()
		{
			// Shadow rows of three texture steps: shadow 3 and texture 2 give level 11, so twelve
			// quality levels are expected.
			int q = ShadowQuality*3 + TextureQuality;
			QualitySettings.SetQualityLevel(q);
		}


		/// <summary>
		/// Saves and loads the user's texture quality preference
		/// </summary>
		public static int TextureQuality
		{
			get { return PlayerPrefs.GetInt(c_textureQuality, 2); }
			set
			{
				// Clamped to 0 to 2 so it stays inside one row of three in UpdateQualitySettings.
				PlayerPrefs.SetInt(c_textureQuality, Math.Min(2, Math.Max(value, 0)));
				UpdateQualitySettings();
			}
		}

		public static int ControlsOverlayHidden 
		{
			get 
			{
				return PlayerPrefs.HasKey(c_controlsOverlayEnabled) ? PlayerPrefs.GetInt(c_controlsOverlayEnabled) : 0;
			}
			set 
			{
				// Any value other than 1 counts as shown; neither this nor the next setter calls
				// Save.
				GameManager.Instance.ControlOverlaysHiddenByOption = value == 1 ? true : false;
				PlayerPrefs.SetInt(c_controlsOverlayEnabled, value);
			}
		}

		public static int MouseDragIndicatorHidden {
			get {
				return PlayerPrefs.HasKey(c_mouseDragIndicatorEnabled) ? PlayerPrefs.GetInt(c_mouseDragIndicatorEnabled) : 0;
			}
			set {
				GameManager.Instance.MouseDragIndicatorHiddenByOption = value == 1 ? true : false;
				PlayerPrefs.SetInt(c_mouseDragIndicatorEnabled, value);
			}
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

	}
}
