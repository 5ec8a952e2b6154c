/*
 * Drives the main menu camera by handing its point of view to a SimpleCameraBlender that is found
 * or added on the same object. Awake maps each view to a scene camera and registers the named
 * transition cameras, then jumps to _initialView. Every lookup indexes these maps, so they must be
 * filled before other methods run. JumpTo and TransitionTo blend straight to a view's camera.
 * AttemptTransition plays a registered transition camera by name, which is how the menu states
 * move between screens.
 */
using Engine;
using ZenriVik;
using UnityEngine;
using System.Collections.Generic;

public class MainMenuCameraController : CameraBase
{
    public enum Views
    {
        CompanyLogo,
        Sky,
        Logo,
        Community,
        LevelSelect,
        Credits,
        ModeSelect,
        /// <summary>
        /// None has no camera in m_camerasByView, so passing it to JumpTo, TransitionTo or
        /// IsTransitioningTo throws KeyNotFoundException.
        /// </summary>
        None
    }

    [SerializeField]
    private CameraBase _companyLogoCamera = null;

    [SerializeField]
    private CameraBase _skyCamera = null;
    
    [SerializeField]
    private CameraBase _logoCamera = null;

    [SerializeField]
    private CameraBase _communityCamera = null;

	[SerializeField]
    private CameraBase _levelSelectCamera = null;

    [SerializeField]
    private CameraBase _creditsCamera = null;

    [SerializeField]
    private CameraBase _modeSelectCamera = null;
    
    [SerializeField]
	public Views _initialView = Views.CompanyLogo;

	public TransitionCamera _modeSelectToCommunityCamera = null;
	public TransitionCamera _communityToModeSelectCamera = null;
	public TransitionCamera _modeSelectToLevelSelectCamera = null;
	public TransitionCamera _levelSelectToModeSelectCamera = null;

    public TransitionCamera _communityToLevelSelectCamera = null;
    public TransitionCamera _communityToCreditsCamera = null;
    public TransitionCamera _levelSelectToCommunityCamera = null;

    public TransitionCamera _companyLogoToGameLogoCamera = null;
    public TransitionCamera _titleToCommunityCamera = null;
    public TransitionCamera _creditsToCommunityCamera = null;

    SimpleCameraBlender m_simpleBlender = null;

    Dictionary<Views, CameraBase> m_camerasByView = new Dictionary<Views, CameraBase>();
    /// <summary>
    /// Keyed by the strings the menu states pass to AttemptTransition, such as "credits" or
    /// "game-logo".
    /// </summary>
    Dictionary<string, TransitionCamera> m_namedTransitions = new Dictionary<string, TransitionCamera>();

    Views m_currentView;
    public bool IsTransitioning { get { return m_simpleBlender.IsTransitioning; } }

    public void JumpTo(Views view)
    {
        // Uses a zero-duration blend to the view's camera.
        m_simpleBlender.TransitionTo(m_camerasByView[view], 0.0f);
    }

    public bool IsTransitioningTo(Views view)
    {
        // True only while a blend is running and its destination is the camera mapped to view;
        // false otherwise.
        return m_simpleBlender.IsTransitioning && m_simpleBlender.DestinationCamera == m_camerasByView[view];
    }

    public void TransitionTo(Views view, 
                             float duration,
                             System.Action onTransitioned = null,
                             BlendFunctions function = BlendFunctions.Linear)
    {
        m_simpleBlender.TransitionTo(m_camerasByView[view], duration, () =>
        {
            onTransitioned.SafeInvoke();
        });
    }

    public bool AttemptTransition(string transitionName, System.Action onTransitioned = null)
    {
        TransitionCamera transitionCamera;

        // An unknown name returns false without touching the blender. Otherwise the result is
        // whatever TransitionVia reports, and onTransitioned is passed along for it to call.
        if (m_namedTransitions.TryGetValue(transitionName, out transitionCamera))
        {
            return m_simpleBlender.TransitionVia(transitionCamera, onTransitioned);
        }

        return false;
    }
    
    protected override POV CalculatePOV()
    {
        return m_simpleBlender.POV;
    }

    void AddTransition(string transitionName, TransitionCamera camera)
    {
        // Dictionary.Add throws on a duplicate key, so each transition name can be registered only
        // once.
        m_namedTransitions.Add(transitionName, camera);
    }

    void Awake()
    {
        // The blender is fetched or created first because the JumpTo at the end of Awake depends
        // on it.
        GameExtensions.EnsureComponent(gameObject, ref m_simpleBlender);

        m_camerasByView.Add(Views.CompanyLogo, _companyLogoCamera);
        m_camerasByView.Add(Views.Sky, _skyCamera);
        m_camerasByView.Add(Views.Logo, _logoCamera);

        m_camerasByView.Add(Views.Community, _communityCamera);
        m_camerasByView.Add(Views.LevelSelect, _levelSelectCamera);
        m_camerasByView.Add(Views.Credits, _creditsCamera);
        m_camerasByView.Add(Views.ModeSelect, _modeSelectCamera);


        AddTransition("credits", _communityToCreditsCamera);
        AddTransition("level-select", _communityToLevelSelectCamera);
        AddTransition("community", _levelSelectToCommunityCamera);
        AddTransition("game-logo", _companyLogoToGameLogoCamera);

        AddTransition("title-community", _titleToCommunityCamera);
        AddTransition("credits-community", _creditsToCommunityCamera);
        
        // Newer mode select stuff
        AddTransition("community-mode-select", _communityToModeSelectCamera);
        AddTransition("mode-select-community", _modeSelectToCommunityCamera);
        AddTransition("mode-select-level-select", _modeSelectToLevelSelectCamera);
        AddTransition("level-select-mode-select", _levelSelectToModeSelectCamera);

        JumpTo(_initialView);
    }
}
