using System;
using System.Collections.Generic;

using UnityEngine;

namespace Engine
{
  /// <summary>
  /// Managed load queue helper.
  /// </summary>
  public class SceneStreamer : MonoBehaviour, IService, IGameService
  {
    /// <summary>
    /// Active loader being operated on.
    /// </summary>
    private SceneLoader m_activeloader;

    /// <summary>
    /// Contains all requests made to the scene streamer while it isn't busy.
    /// </summary>
    private Queue<SceneLoader> m_requests = new Queue<SceneLoader>();

    /// <summary>
    /// Contains all scenes looked up by their scene name.
    /// </summary>
    private Dictionary<string, Scene> m_loadedScenesByName = new Dictionary<string, Scene>();

    /// <summary>
    /// Singleton accessor to the scene streamer.
    /// </summary>
    public static SceneStreamer Instance
    {
      get
      {
        return Singleton.GetOrCreateComponent<SceneStreamer>();
      }
    }

    public Scene GetLoadedScene(string sceneName)
    {
      Scene target;
      // Null when no scene is registered under that exact, case-sensitive name.
      if (this.m_loadedScenesByName.TryGetValue(sceneName, out target))
      {
        return target;
      }

      return null;
    }

    /// <summary>
    /// Gets a value indicating whether the named scene is registered as loaded.
    /// </summary>
    /// <param name="sceneName">The name of the scene to check.</param>
    /// <returns>True if the scene is loaded, false otherwise.</returns>
    public bool IsSceneLoaded(string sceneName)
    {
      return this.m_loadedScenesByName.ContainsKey(sceneName);
    }

    /// <summary>
    /// Asynchronously loads a scene and fires the specified callback when
    /// the load has successfully completed.
    /// </summary>
    /// <param name="sceneName">The scene to load.</param>
    /// <param name="onComplete">The complete callback to fire.</param>
    /// <returns>The load session object that is being used.</returns>
    public static SceneLoader Load(string sceneName, Action<Scene> onComplete, bool async = true, bool additive = false, int postLoadFrameDelay = 2)
    {
      return Instance.LoadScene(sceneName, onComplete, async, additive, postLoadFrameDelay);
    }

    /// <summary>
    /// Asynchronously loads a scene and fires the specified callback when
    /// the load has successfully completed.
    /// </summary>
    /// <param name="sceneName">The scene to load.</param>
    /// <param name="onComplete">The complete callback to fire.</param>
    /// <param name="async">Is the load to be asynchronous.</param>
    /// <param name="additive">Is the loading of this scene additive.</param>
    /// <param name="postLoadFrameDelay">
    /// The amount of frames to delay after async loading
    /// has completed.  Helps ensure that game objects are initialized
    /// correctly by UnityEngine.
    /// </param>
    /// <returns>The load session object that is being used.</returns>
    public SceneLoader LoadScene(string sceneName, Action<Scene> onComplete, bool async = true, bool additive = false, int postLoadFrameDelay = 2)
    {
      Scene alreadyLoaded;
      // An already registered scene is unloaded first; its Unloaded event removes it from the map,
      // so the queued request loads afresh instead of completing from the map.
      if (this.m_loadedScenesByName.TryGetValue(sceneName, out alreadyLoaded))
      {
        alreadyLoaded.Unload();
      }

      var loader = new SceneLoader(sceneName, onComplete, async, additive, postLoadFrameDelay);
      // Added after the caller's handler, so the caller's callback runs before the scene is
      // registered and the active loader cleared.
      loader.Complete += this.OnSceneLoaded;

      this.m_requests.Enqueue(loader);
      // Starts the load in this call when the streamer is idle, rather than next frame.
      this.Update();

      return loader;
    }

    /// <summary>
    /// Registers a new loaded scene to this streaming manager.
    /// </summary>
    /// <param name="loadedScene">The scene that has been loaded.</param>
    private void OnSceneLoaded(Scene loadedScene)
    {
      Debug.LogFormat("Scene loaded {0}", loadedScene != null ? loadedScene.SceneName : "Unknown.");
      loadedScene.Unloaded += OnSceneUnloaded;
      this.m_loadedScenesByName.Add(loadedScene.SceneName, loadedScene);

      // Clearing the active loader lets the next queued request start on the following Update.
      this.m_activeloader = null;
    }

    /// <summary>
    /// Forces the unloading of a loaded scene.
    /// </summary>
    /// <param name="sceneName">The name of the scene to unload.</param>
    public void UnloadScene(string sceneName)
    {
      Scene loadedScene;
      if (this.m_loadedScenesByName.TryGetValue(sceneName, out loadedScene))
      {
        loadedScene.Unload();
      }
    }

    /// <summary>
    /// Fired when a scene has been unloaded to remove the scene from this manager.
    /// </summary>
    /// <param name="scene">The scene that has been unloaded.</param>
    private void OnSceneUnloaded(Scene scene)
    {
      scene.Unloaded -= this.OnSceneUnloaded;

      if (scene == null)
      {
        throw new ArgumentNullException("scene");
      }

      if (!this.m_loadedScenesByName.ContainsKey(scene.SceneName))
        return;

      this.m_loadedScenesByName.Remove(scene.SceneName);
      // A full collection runs on every unload, stalling the frame it happens in.
      GC.Collect();
    }

    /// <summary>
    /// Forces an arbitrary scene to be registered as loaded.
    /// </summary>
    /// <param name="scene">The scene to register.</param>
    public void SetLoaded(Scene scene)
    {
      // For scenes present without a queued load; the active loader is kept.
      var activeLoader = this.m_activeloader;
      this.OnSceneLoaded(scene);
      this.m_activeloader = activeLoader;
    }

    /// <summary>
    /// Update Routine.
    /// </summary>
    private void Update()
    {
      // Requests run one at a time in FIFO order; a request for a registered scene completes
      // straight from the map and the loop moves on without loading.
      while (this.m_activeloader == null && this.m_requests.Count > 0)
      {
        var request = this.m_requests.Dequeue();
        if (this.m_loadedScenesByName.ContainsKey(request.SceneName))
        {
          request.Complete -= this.OnSceneLoaded;
          request.ForceRaiseCompletedEvent(this.m_loadedScenesByName[request.SceneName]);
          continue;
        }

        request.Load();
        this.m_activeloader = request;
        break;
      }

      if (this.m_activeloader != null)
      {
        // SceneLoader has no frame callback of its own, so it advances only here.
        this.m_activeloader.Update();
      }
    }

    /// <summary>
    /// Ensure that the scene streamer doesn't get destroyed
    /// when a scene is unloaded accidentally.
    /// </summary>
    private void Awake()
    {
      // Otherwise a non-additive load would destroy the streamer with its queue and registered
      // scenes.
      DontDestroyOnLoad(this);
    }
  }
}
