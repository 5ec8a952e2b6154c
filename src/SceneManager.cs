/*
 * Keeps one primary scene loaded at a time, either a level or the main menu, and records the
 * venue, game mode and asset of the loaded level. Each load first unloads the current primary
 * scene through the shared SceneStreamer. A load by venue and mode then records asset, mode and
 * venue and raises LevelLoaded. Replacing the current Level deactivates the old one and updates
 * LTGame.CurrentLevel, and ReloadLevel reuses the recorded venue and mode after a short delay.
 */
using UnityEngine;
using System.Collections;
using Engine;
using ZenriVik;
using System;

/// <summary>
/// Exposes the asset of the level loaded by the game's SceneManager, read fresh on each access.
/// </summary>
public class Levels
	: MonoBehaviour
{
	public ZenriVik.LevelAsset Current
	{
		get { return LTGame.Instance.SceneManager.LoadedLevelAsset; }
	}
}

public class SceneManager : MonoBehaviour
{
	[SerializeField]
	private Levels _levels;

	/// <summary>
	/// Seconds waited between unloading and reloading in ReloadLevel.
	/// </summary>
	[SerializeField]
	private float _postReloadDelay = 0.5f;

	private Engine.SceneStreamer m_sceneStreamer;

	public Scene PrimaryScene
	{
		get;
		private set;
	}

	private Level m_loadedLevel;
	private LTVenue? _mLoadedLTVenue;
	private LTGameMode? _mLoadedLTGameMode;

	/// <summary>
	/// Any assignment, including null, first makes the outgoing level relinquish control, so the
	/// replaced level is deactivated.
	/// </summary>
	private Level LoadedLevel
	{
		get { return m_loadedLevel; }
		set
		{
			if (m_loadedLevel != null)
			{
				m_loadedLevel.RelinquishControl();
			}

			m_loadedLevel = value;
			LTGame.Instance.CurrentLevel = m_loadedLevel;
		}
	}

	public Levels Levels
	{
		get { return _levels; }
	}
	public bool IsLoadedVenue(LTVenue level)
	{
		return _mLoadedLTVenue.HasValue && _mLoadedLTVenue.Value == level;
	}

	public ZenriVik.LevelAsset LoadedLevelAsset
	{
		get { return m_loadedLevelAsset; }
	}

	private ZenriVik.LevelAsset m_loadedLevelAsset;

	public LTVenue? LoadedLTVenue { get { return _mLoadedLTVenue; } }
	public LTGameMode? LoadedLTGameMode { get { return _mLoadedLTGameMode; } }

	public void ReloadLevel(Action onReloaded)
	{
		// Both values are recorded by SetLoadedLevel, which runs after a load by venue and mode.
		if (_mLoadedLTVenue.HasValue && _mLoadedLTGameMode.HasValue)
		{
			StartCoroutine(DelayedLoadRoutine(_mLoadedLTVenue.Value, _mLoadedLTGameMode.Value, _postReloadDelay, onReloaded));
		}
		else
		{
			Debug.LogError("Trying to reload current level but loaded " + (_mLoadedLTVenue.HasValue ? "level" : "game mode") + " is null");
		}
	}

	private IEnumerator DelayedLoadRoutine(LTVenue venue, LTGameMode mode, float cooldownTime, Action onLoaded)
	{
		// Unloading here sets PrimaryScene to null, so the unload inside the LoadLevel call that
		// follows does nothing.
		UnloadPrimaryScene();
		yield return new WaitForSeconds(cooldownTime);
		LoadLevel(venue, mode, level => { 
			if(onLoaded != null) 
			{
				onLoaded();
			}
		});
	}

	public void ClearLoadedLevel()
	{
		m_loadedLevelAsset = null;
		_mLoadedLTVenue = null;
		_mLoadedLTGameMode = null;
		LoadedLevel = null;
	}
	public void SetLoadedLevel(ZenriVik.LevelAsset asset, Level level, LTGameMode mode)
	{
		PrimaryScene = level;

		m_loadedLevelAsset = asset;
		_mLoadedLTGameMode = mode;
		_mLoadedLTVenue = asset.Venue;

		OnVenueLoaded(level);
	}

	/// <summary>
	/// Sets only PrimaryScene; the recorded venue, mode and asset are set by the venue-and-mode
	/// overload.
	/// </summary>
	public void LoadLevel(ZenriVik.LevelAsset levelToLoad, Action<Level> onLoaded)
	{
		UnloadPrimaryScene();
		m_sceneStreamer.LoadScene(levelToLoad.SceneName, scene =>
		{
			var level = scene.GetComponent<Level>();

			PrimaryScene = scene;

			if(onLoaded != null) onLoaded(level);
		});
	}
	public void LoadLevel(LTVenue venue, LTGameMode mode, Action<Level> onLoaded)
	{
		// The table is indexed by mode first, then venue.
		var levelToLoad = LTGame.Instance.GameModes[mode, venue];

		if (levelToLoad == null)
			throw new Exception("Failed to find level definition");

		LoadLevel(levelToLoad, (level) =>
		{
			// SetLoadedLevel runs before the caller's callback, so LoadedLTVenue and CurrentLevel
			// already hold the new level inside it.
			SetLoadedLevel(levelToLoad, level, mode);
			onLoaded.SafeInvoke(level);
		});
	}

	public void LoadMainMenu(Action onLoaded)
	{
		UnloadPrimaryScene();
		m_sceneStreamer.LoadScene("MainMenu", scene =>
		{
			// Runs once the menu scene exists: it resets venue, mode and asset and deactivates the
			// previous level through LoadedLevel.
			ClearLoadedLevel();
			
			PrimaryScene = scene;

			if (onLoaded != null) onLoaded();
		});
	}

	private void UnloadPrimaryScene()
	{
		if (PrimaryScene != null)
		{
			m_sceneStreamer.UnloadScene(PrimaryScene.SceneName);
			PrimaryScene = null;
		}
	}

	private void OnVenueLoaded(Level level)
	{
		LoadedLevel = level;

		LTGame.Events.Raise(GameEvents.LevelLoaded, "level", level);
	}

	/// <summary>
	/// The streamer is cached here, so loads must not be requested before this component has woken.
	/// </summary>
	private void Awake()
	{
		m_sceneStreamer = Engine.SceneStreamer.Instance;
	}
}
