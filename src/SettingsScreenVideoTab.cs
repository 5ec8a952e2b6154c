/*
 * Drives the video page of the settings screen. Awake builds resolution, texture and shadow
 * selectors from one prefab, seeds the quality selectors from ZenriVik.Preferences and links
 * navigation. OnEnable points the resolution selector at the current screen size each time the tab
 * opens. Update refreshes the toggles from Preferences and the snapshot service every frame, while
 * public handlers write single values back. Quality changes save at once through callbacks, but a
 * resolution is stored only when ApplyResolution runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SettingsScreenVideoTab : SettingsScreenTab {
        [SerializeField] GameObject _menuSelectorPrefab;
        [SerializeField] Transform _resolutionParent;
        [SerializeField] Selectable _applyResolutionButton;
        [SerializeField] Toggle _windowedToggle;
        [SerializeField] Transform _textureQualityParent;
        [SerializeField] Transform _shadowQualityParent;
        [SerializeField] Toggle _ssaoToggle;
        [SerializeField] Toggle _antiAliasingToggle;
        [SerializeField] Toggle _bloomToggle;
        [SerializeField] Toggle _depthOfFieldToggle;
        [SerializeField] Toggle _gifRecordToggle;
        
        MenuSelector _resolution;
        MenuSelector _texture;
        MenuSelector _shadow;
        /// <summary>
        /// Filled in Awake; resolution selector indices point into this array.
        /// </summary>
        Resolution[] _resolutions;

        protected void Awake() {
                _resolutions = Screen.resolutions;
                var resolutionStrings = new string[_resolutions.Length];
                for (int i=0; i<_resolutions.Length; i++)
                        resolutionStrings[i] = _resolutions[i].width + "x" + _resolutions[i].height;
                _resolution = CreateSelector(resolutionStrings, _resolutionParent, null);
                _texture = CreateSelector(new[] {"Low", "Medium", "High"}, _textureQualityParent, OnTextureQualityChanged);
                _shadow = CreateSelector(new[]{"Off", "Low", "Medium", "High"}, _shadowQualityParent, OnShadowQualityChanged);
                // Stored quality values serve directly as option indices, e.g. shadow quality 0
                // shows "Off" and 3 shows "High".
                _texture.Selection = ZenriVik.Preferences.TextureQuality;
                _shadow.Selection = ZenriVik.Preferences.ShadowQuality;
                SettingsScreenNavigation.LinkUpDown(_resolution.Selectable, _applyResolutionButton);
                SettingsScreenNavigation.LinkUpDown(_windowedToggle, _texture.Selectable);
                SettingsScreenNavigation.LinkUpDown(_texture.Selectable, _shadow.Selectable);
                SettingsScreenNavigation.LinkUpDown(_shadow.Selectable, _ssaoToggle);
                // Navigation is a struct, so it is copied, edited and assigned back; only this
                // toggle's up link is set by hand.
                var nav = _antiAliasingToggle.navigation;
                nav.selectOnUp = _shadow.Selectable;
                _antiAliasingToggle.navigation = nav;
        }
   
        /// <summary>
        /// Awake runs before OnEnable on the same object, so _resolutions and _resolution already
        /// exist here.
        /// </summary>
        protected void OnEnable() {
                var current = Screen.currentResolution;
                bool foundResolution = false;
                // There is no break, and one size can be listed at several refresh rates, so the
                // last match wins: 1920x1080 at 60 and 144 Hz selects whichever is listed later.
                for (int i=0; i<_resolutions.Length; i++) {
                        if (_resolutions[i].width == current.width && _resolutions[i].height == current.height) {
                                _resolution.Selection = i;
                                foundResolution = true;
                        }
                }
                // Without a match the selection keeps its previous value.
                if (!foundResolution)
                        Debug.LogWarning("Couldn't find current resolution in list (" + current.width + "x" + current.height + ")");
        }
        
        /// <summary>
        /// Shared by all three selectors; SetParent with false keeps the prefab's local layout
        /// rather than its world position.
        /// </summary>
        MenuSelector CreateSelector(string[] options, Transform parent, Action<int> callback) {
                GameObject selectorObject = Instantiate(_menuSelectorPrefab);
                RectTransform rect = (RectTransform)selectorObject.transform;
                rect.SetParent(parent, false);
                MenuSelector selector = selectorObject.GetComponent<MenuSelector>();
                selector.Options = options;
                selector.AddListener(callback);
                return selector;
        }
        
        /// <summary>
        /// A missing snapshot service logs a warning on every frame and leaves the GIF toggle
        /// unchanged.
        /// </summary>
        protected void Update() {
                _windowedToggle.isOn = ZenriVik.Preferences.WindowedMode;
                _ssaoToggle.isOn = ZenriVik.Preferences.SSAOEnabled;
                _antiAliasingToggle.isOn = ZenriVik.Preferences.AntiAliasingEnabled;
                _bloomToggle.isOn = ZenriVik.Preferences.BloomEnabled;
                _depthOfFieldToggle.isOn = ZenriVik.Preferences.DepthOfFieldEnabled;
                var snaps = GameServices.Get<SnapshotService>();
                if (snaps != null) {
                        _gifRecordToggle.isOn = snaps.GifRecording;
                } else {
                        Debug.LogWarning("No snapshot service found!");
                }
        }
        
        void OnShadowQualityChanged(int quality) {
                ZenriVik.Preferences.ShadowQuality = quality;
        }

        void OnTextureQualityChanged(int quality) {
                ZenriVik.Preferences.TextureQuality = quality;
        }
        
        /// <summary>
        /// Stores the whole Resolution entry at the selected index, refresh rate included.
        /// </summary>
        public void ApplyResolution() {
                ZenriVik.Preferences.PreferredResolution = _resolutions[_resolution.Selection];
        }
        
        public void ToggleWindowedMode() {
                ZenriVik.Preferences.WindowedMode = _windowedToggle.isOn;
        }
        
        public void ToggleSSAO() {
                ZenriVik.Preferences.SSAOEnabled = _ssaoToggle.isOn;
        }
        
        public void ToggleAntiAliasing() {
                ZenriVik.Preferences.AntiAliasingEnabled = _antiAliasingToggle.isOn;
        }
        
        public void ToggleBloom() {
                ZenriVik.Preferences.BloomEnabled = _bloomToggle.isOn;
        }
        
        public void ToggleDepthOfField() {
                ZenriVik.Preferences.DepthOfFieldEnabled = _depthOfFieldToggle.isOn;
        }

        public void ToggleGifRecording() {
                var snaps = GameServices.Get<SnapshotService>();
                if (snaps != null) {
                        // The event name is taken from the state before assignment, so it names
                        // the transition: turning recording off sends "share-gif-disabled".
                        Bossalytics.SendEvent(snaps.GifRecording ? "share-gif-disabled" : "share-gif-enabled", null);
                        snaps.GifRecording = _gifRecordToggle.isOn;
                } else {
                        Debug.LogWarning("No snapshot service found!");
                }
        }

        public override Selectable FirstSelectable { get { return _resolution.Selectable; } }
        public override Selectable LastSelectable { get { return _gifRecordToggle; } }
        public override string TabName { get { return "Video"; } }
}
