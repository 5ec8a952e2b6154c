using UnityEngine;
using Engine.Core;
using ZenriVik;

public class CameraEffectController : MonoBehaviour 
{

    public bool DepthOfFieldOn { get; set; }
    public bool InSpaceTransition { get; set; }

    [SerializeField] private MonoBehaviour _ssao;
    [SerializeField] private MonoBehaviour _antialiasing;
    [SerializeField] private MonoBehaviour _bloom;
    [SerializeField] private MonoBehaviour _depthOfField;

    public FishEyePostEffect FishEyeEffect;

    private float _ssaoDisableTime;

    protected void Start()
    {
        InSpaceTransition = false;

        var args = System.Environment.GetCommandLineArgs();
        Debug.Log("Environment variables are: " + string.Join(", ", args));

        if (System.Linq.Enumerable.Contains(args, "-safemode"))
        {
            // Reset all user settings and disable quality settings.
            Preferences.PreferredResolution = Screen.resolutions[0];
            Preferences.TextureQuality = 0;
            Preferences.ShadowQuality = 0;
            Preferences.AntiAliasingEnabled = false;
            Preferences.BloomEnabled = false;
            Preferences.DepthOfFieldEnabled = false;
            Preferences.SSAOEnabled = false;
        }
        else
        {
            // Make sure quality settings are in line with preferences.
            Preferences.PreferredResolution = Preferences.PreferredResolution;
            // Assigning each value to itself runs the setter again with the stored value.
            Preferences.TextureQuality = Preferences.TextureQuality;
        }

        LTGame.Events.AddListener(GameEvents.LevelLoaded, OnLevelLoaded);
    }

    void OnLevelLoaded(GameEvents id, System.Collections.Generic.Dictionary<string, object> parameters)
    {
        // SSAO stays off for one second after a level load.
        _ssaoDisableTime = 1.0f;
    }

    protected void Update()
    {
        // The timer keeps running below zero. SSAO turns on only once it is negative, and never
        // during a space transition.
        _ssao.enabled = (_ssaoDisableTime < 0f) && Preferences.SSAOEnabled && !InSpaceTransition;
        _ssaoDisableTime -= Time.deltaTime;

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer) 
        {
            // On macOS the fish-eye effect is forced off every frame, whatever else enables it.
            FishEyeEffect.enabled = false;
        }

        _antialiasing.enabled = Preferences.AntiAliasingEnabled;
		_bloom.enabled = Preferences.BloomEnabled;
		// Depth of field needs both the runtime flag and the user preference.
		_depthOfField.enabled = DepthOfFieldOn && Preferences.DepthOfFieldEnabled && !InSpaceTransition;
    }
}
