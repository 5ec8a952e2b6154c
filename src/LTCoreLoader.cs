using System.Collections;
using Engine;
using ZenriVik;
using UnityEngine;

/// <summary>
/// Loads the core Iab_persistent scene
/// </summary>
public class LTCoreLoader:MonoBehaviour
{
	private const string c_coreSceneName = "iab_persistent";

	public LevelAsset LevelAsset;

	private Scene m_thisScene;

    private void OnEnable()
    {
    }

	protected void Awake()
	{
		// Keeps this component alive so OnGameSceneLoaded can still run after the scene change.
		DontDestroyOnLoad(this);
		m_thisScene = GetComponent<Scene>();

		//This makes sure the core scene does not load more than once
		if (LTCore.IsLoaded)
		{
			return;
		}

		if( m_thisScene != null )
		{
			// By default, SceneStreamer automatically loads any scene in the build index
			// Set the scene as 'loaded' already, so it doesn't load itself again
			// Which will cause the mid and late load coroutines to kick off twice
			SceneStreamer.Instance.SetLoaded(m_thisScene);
		}

		SceneStreamer.Load(c_coreSceneName, OnGameSceneLoaded,false,true,MonoBehaviourOrder.Second);

		// Set right after requesting the load, before it finishes, so a second loader in the same
		// frame is also blocked.
		LTCore.IsLoaded = true;
	}

	private void OnGameSceneLoaded(Scene scene)
	{
		if( m_thisScene != null )
		{
			var loadedLevelComponent = m_thisScene.GetComponent<Level>();

			var asset = LevelAsset;

			// Without an assigned asset, a temporary one is built from the scene's Level so the
			// level can be played directly.
			if (loadedLevelComponent != null && asset == null)
			{
				asset = new LevelAsset();
				asset.Venue = loadedLevelComponent.Venue;
				asset.SceneName = m_thisScene.SceneName;
				asset.Title = "Temp Level";

			}

			// loadedLevelComponent must not be null here; a scene with no Level component throws.
			LTGame.Instance.SceneManager.SetLoadedLevel(asset, loadedLevelComponent, loadedLevelComponent.GameMode);

			StartCoroutine(TransitionToGame(loadedLevelComponent));
		}
	}

	private IEnumerator TransitionToGame(Level loadedLevel)
	{
        // Short wait before switching to the play state and fading out the splash screen.
        yield return new WaitForSeconds(0.5f);

        // Start Game
        var game = LTGame.Instance;
        game.GameLogic.StateMachine.Goto(game.GameModes[loadedLevel.GameMode].PlayState, false);

		LTGame.Instance.SplashScreenUI.FadeOut(0.5f);
	}
}
