/*
 * Drives the controls page of the settings screen. Start builds a scheme selector from a prefab,
 * and its change callback writes the chosen scheme to ZenriVik.Preferences. Update then polls the
 * stored settings every frame: it picks the visible panel, rewires navigation and overwrites the
 * active scheme's toggles and slider, so the UI follows the saved state. The public handlers each
 * push one control's value to the camera components, Preferences or PlayerPrefs. Selector indices
 * and scheme values stay one apart throughout.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using PlayerPrefs = UnityEngine.PlayerPrefs;
using Controls = ZenriVik.ControlSchemes;
using ZenriVik;

public class SettingsScreenControlsTab : SettingsScreenTab {
        [SerializeField] GameObject _keyboardAndMouse;
        [SerializeField] GameObject _gamepad;
        [SerializeField] Slider _mouseViewSensitivitySlider;
        [SerializeField] MouseCameraControl _mouseControl;
        [SerializeField] CameraControl _gamepadControl;
        [SerializeField] ToggleGamepadIcons _gamepadIcons;
        
        [SerializeField] Toggle _invertMouseXToggle;
        [SerializeField] Toggle _invertMouseYToggle;
        [SerializeField] Toggle _invertGamepadXToggle;
        [SerializeField] Toggle _invertGamepadYToggle;
        [SerializeField] Toggle _360IconsToggle;
        [SerializeField] Toggle _ps4IconsToggle;

        [SerializeField] GameObject _controlSchemeSelectorPrefab;
        [SerializeField] RectTransform _controlSchemeOptionParent;
        [SerializeField] Selectable[] _linkToControlSchemeSelector;
        [SerializeField] Selectable _downSelectionKeyboardAndMouse;
        [SerializeField] Selectable _downSelectionGamepad;

        /// <summary>
        /// Created in Start; Unity runs Start before the first Update, but FirstSelectable is null
        /// until then.
        /// </summary>
        MenuSelector _controlSchemeSelector;
        
        public override Selectable FirstSelectable { get { return _controlSchemeSelector.Selectable; } }
        public override Selectable LastSelectable { get { return _buttonsToggle; } }
        public override string TabName { get { return "Controls"; } }
        [SerializeField] Toggle _buttonsToggle;
        [SerializeField] Toggle _mouseDragIndicatorToggle;

        protected void Start() {
                CreateControlSchemeSelector();
        }

        void CreateControlSchemeSelector() {
                GameObject schemeSelectObject = UnityEngine.Object.Instantiate(_controlSchemeSelectorPrefab);
                RectTransform schemeRect = (RectTransform)schemeSelectObject.transform;
                // Passing false keeps the prefab's local layout values instead of its world
                // position.
                schemeRect.SetParent(_controlSchemeOptionParent, false);
                _controlSchemeSelector = schemeSelectObject.GetComponent<MenuSelector>();

                string[] options = {"Keyboard and Mouse", "Gamepad"};
                // Navigation is a struct, so each entry is copied, given the selector as its up
                // target and assigned back; editing the copy alone would change nothing.
                for (int i = 0; i < _linkToControlSchemeSelector.Length; i++) {
                        Selectable selectable = _linkToControlSchemeSelector[i];
                        var nav = selectable.navigation;
                        nav.selectOnUp = _controlSchemeSelector.Selectable;
                        selectable.navigation = nav;
                }

                _controlSchemeSelector.Options = options;
                var savedScheme = ZenriVik.Preferences.ControlScheme;
                // Enum values sit one above option indices: a stored scheme of 1 selects index 0,
                // "Keyboard and Mouse", so the options must stay in enum order.
                _controlSchemeSelector.Selection = (int)savedScheme - 1;
                _controlSchemeSelector.AddListener(OnControlSchemeChanged);
                UpdateControlSelectorNavigation(savedScheme);
        }

        /// <summary>
        /// Down from the selector leads into whichever panel the scheme shows.
        /// </summary>
        void UpdateControlSelectorNavigation(ZenriVik.ControlSchemes scheme) {
                var nav = _controlSchemeSelector.Selectable.navigation;
                nav.selectOnDown = (scheme == ZenriVik.ControlSchemes.KeyboardAndMouse) ? _downSelectionKeyboardAndMouse : _downSelectionGamepad;
                _controlSchemeSelector.Selectable.navigation = nav;
        }
        
        /// <summary>
        /// Up from the buttons toggle goes to the mouse X invert toggle for keyboard and mouse, and
        /// to the 360 icons toggle for any other scheme.
        /// </summary>
        void UpdateButtonIconToggleNavigation(ZenriVik.ControlSchemes scheme) {
                var nav = _buttonsToggle.navigation;
                nav.selectOnUp = (scheme == ZenriVik.ControlSchemes.KeyboardAndMouse) ? _invertMouseXToggle : _360IconsToggle;
                _buttonsToggle.navigation = nav;
                
        }

        /// <summary>
        /// Selection 1 becomes scheme value 2 and is stored; the panels and toggles change on the
        /// next Update, which reads it back.
        /// </summary>
        static void OnControlSchemeChanged(int selection) {
                int newScheme = selection + 1;
                var schemeAsControls = (Controls)newScheme;
                ZenriVik.Preferences.ControlScheme = schemeAsControls;
        }

        /// <summary>
        /// Re-applies stored values over the UI each frame, so input on a control survives only if
        /// its handler updated the value read here.
        /// </summary>
        protected void Update() {
                var savedControls = ZenriVik.Preferences.ControlScheme;
                _controlSchemeSelector.Selection = ((int)savedControls) - 1;

                // If the stored scheme matches neither value, both panels are hidden, and the
                // default case warns on every frame.
                bool mouse = savedControls == ZenriVik.ControlSchemes.KeyboardAndMouse;
                bool gamepad = savedControls == ZenriVik.ControlSchemes.Gamepad;
                _keyboardAndMouse.SetActive(mouse);
                _gamepad.SetActive(gamepad);
                UpdateControlSelectorNavigation(savedControls);
                UpdateButtonIconToggleNavigation(savedControls);
                switch (savedControls) {
                        case Controls.KeyboardAndMouse:
                                _mouseViewSensitivitySlider.value = ZenriVik.Preferences.MouseViewSensitivity;
                                _invertMouseXToggle.isOn = _mouseControl.flipX;
                                _invertMouseYToggle.isOn = _mouseControl.flipY;
                                break;
                        case Controls.Gamepad:
                                _invertGamepadXToggle.isOn = _gamepadControl.flipX;
                                _invertGamepadYToggle.isOn = _gamepadControl.flipY;
                                // Icon preference 0 ticks the 360 toggle and 1 the PS4 one; any
                                // other value leaves both off.
                                _360IconsToggle.isOn = ZenriVik.Preferences.SavedGamepadIcons == 0 ;
                                _ps4IconsToggle.isOn = ZenriVik.Preferences.SavedGamepadIcons == 1 ;
                                break;
                        default:
                                Debug.LogWarning("Unknown control scheme \"" + savedControls + "\"");
                                break;
                }
            // On means hidden: a stored 1 turns the toggle on, matching what ToggleButtonIcons and
            // ToggleMouseDragIndicator write.
            _buttonsToggle.isOn = ZenriVik.Preferences.ControlsOverlayHidden == 1;
            _mouseDragIndicatorToggle.isOn = ZenriVik.Preferences.MouseDragIndicatorHidden == 1;
        }

        /// <summary>
        /// Saves the slider value first, then gives the camera the value read back from
        /// Preferences.
        /// </summary>
        public void OnCameraSensitivityChanged() {
                ZenriVik.Preferences.MouseViewSensitivity = _mouseViewSensitivitySlider.value;
                _mouseControl.Sensitivity = ZenriVik.Preferences.MouseViewSensitivity;
        }

        /// <summary>
        /// Invert settings go straight to PlayerPrefs as 1 or 0 under per-axis, per-device keys;
        /// Update sets the toggle from the camera's flip flag, not from these keys.
        /// </summary>
        public void ToggleMouseXInvert() {
                _mouseControl.flipX = _invertMouseXToggle.isOn;
                PlayerPrefs.SetInt("InvertXMouse", _mouseControl.flipX ? 1 : 0);
        }

        public void ToggleMouseYInvert() {
                _mouseControl.flipY = _invertMouseYToggle.isOn;
                PlayerPrefs.SetInt("InvertYMouse", _mouseControl.flipY ? 1 : 0);
        }

        public void ToggleGamepadXInvert() {
                _gamepadControl.flipX = _invertGamepadXToggle.isOn;
                PlayerPrefs.SetInt("InvertXGamepad", _gamepadControl.flipX ? 1 : 0);
        }

        public void ToggleGamepadYInvert() {
                _gamepadControl.flipY = _invertGamepadYToggle.isOn;
                PlayerPrefs.SetInt("InvertYGamepad", _gamepadControl.flipY ? 1 : 0);
        }

        public void ToggleButtonIcons() {
                ZenriVik.Preferences.ControlsOverlayHidden = (_buttonsToggle.isOn) ? 1 : 0;
        }

        public void SetIconsTo360() {
                _gamepadIcons.SetIcons(GamepadIcons.XBox360);
        }
        
        public void SetIconsToPS4() {
                _gamepadIcons.SetIcons(GamepadIcons.PlayStation4);
        }

        public void ToggleMouseDragIndicator() {
                ZenriVik.Preferences.MouseDragIndicatorHidden = _mouseDragIndicatorToggle.isOn ? 1 : 0;
        }
}
