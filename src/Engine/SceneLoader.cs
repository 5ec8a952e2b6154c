using System;
using UnityEngine;

namespace Engine
{
  /// <summary>
  /// Scene load routine helper, used by the scene streamer.
  /// </summary>
  public class SceneLoader
  {
    /// <summary>
    /// The amount of frames to wait after load has completed to
    /// ensure that the scene has fully initialized.
    /// </summary>
    private const int c_postLoadDelay = 2;

    /// <summary>
    /// The frame that the load completed.
    /// </summary>
    private int m_loadCompleteFrame;

    /// <summary>
    /// Fired when the scene has completed loading.
    /// </summary>
    public event Action<Scene> Complete;

    /// <summary>
    /// Gets a value indicating whether the load is complete.
    /// </summary>
    public bool IsLoaded
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets a value indicating whether this scene is loading.
    /// </summary>
    public bool IsLoading
    {
      get;
      private set;
    }

    /// <summary>
    /// Gets the scene name to load.
    /// </summary>
    public string SceneName
    {
      get;
      set;
    }

    /// <summary>
    /// Gets a value indicating whether this scene should be loaded additively.
    /// </summary>
    public bool Additive
    {
      get;
      set;
    }

    /// <summary>
    /// Gets a value indicating whether this scene should be loaded asynchronously
    /// or synchronously.  Synchronous load will stall the main thread.
    /// </summary>
    public bool ASync
    {
      get;
      set;
    }

    /// <summary>
    /// Field backing LoadedScene marker.
    /// </summary>
    private Scene m_loadedScene;

    /// <summary>
    /// Underlying load object for the unity level streamer.
    /// </summary>
    private AsyncOperation m_asyncloader;

    /// <summary>
    /// Gets the loaded scene marker.
    /// </summary>
    public Scene LoadedScene
    {
      get
      {
        return this.m_loadedScene;
      }

      private set
      {
        this.m_loadedScene = value;
        if (this.m_loadedScene != null)
        {
          this.m_loadedScene.OnLoaded();

          Debug.Log("Successfully loaded scene \"" + this.m_loadedScene.SceneName + "\"");
        }
      }
    }

    private int m_postLoadFrameDelay;

    /// <summary>
    /// Registers a scene as loaded from an external source.
    /// </summary>
    public void ForceRaiseCompletedEvent(Scene loadedScene)
    {
      if (this.Complete != null)
      {
        // Each handler is invoked on its own so one throwing handler does not stop the rest;
        // DynamicInvoke wraps its exception in TargetInvocationException, which is logged.
        var invokes = this.Complete.GetInvocationList();

        // Invoke each of the targets exception safe.
        foreach (var invoke in invokes)
        {
          try
          {
            invoke.DynamicInvoke(loadedScene);
          }
          catch (Exception e)
          {
            Debug.LogException(e);
          }
        }
      }
    }

    /// <summary>
    /// Update called by the scene streamer.
    /// </summary>
    public void Update()
    {
      if (this.IsLoading)
      {
        // The frame isDone first reads true starts the post-load count.
        var complete = this.m_asyncloader.isDone;
        if (complete)
        {
          this.m_loadCompleteFrame = Time.frameCount;
          this.IsLoading = false;
          this.IsLoaded = true;
        }
      }
      else if (this.IsLoaded)
      {
        var framesWaiting = Time.frameCount - this.m_loadCompleteFrame;
        // With delay 2 and completion on frame 100, framesWaiting first reaches 3 on frame 103.
        // IsLoaded is never cleared, so each later Update raises Complete again; the streamer
        // stops calling once its handler clears the active loader.
        if (framesWaiting >= this.m_postLoadFrameDelay + 1)
        {
          // The level must contain a Scene whose SceneName equals the name loaded, otherwise
          // SceneLoadException is thrown. Assigning also runs OnLoaded.
          LoadedScene = Scene.FindMarker(this.SceneName);

          if (this.LoadedScene == null)
          {
            throw new SceneLoadException(this.SceneName);
          }

          this.ForceRaiseCompletedEvent(this.m_loadedScene);
        }
      }
    }

    /// <summary>
    /// Load the scene.
    /// </summary>
    public void Load()
    {
      // Ignored while a load is in flight; IsLoaded is not checked, so a finished loader loads
      // again.
      if (!this.IsLoading)
      {
        if (this.ASync)
        {
          this.m_asyncloader = this.Additive
                                 ? Application.LoadLevelAdditiveAsync(this.SceneName)
                                 : Application.LoadLevelAsync(this.SceneName);

          if (this.m_asyncloader == null)
          {
            Debug.LogError("Failed to load scene \"" + this.SceneName
                           + "\".  Has it been added to the build settings?");
          }

          // A null operation leaves IsLoading false, so Update does nothing and Complete is never
          // raised.
          this.IsLoading = this.m_asyncloader != null;
        }
        else
        {
          this.IsLoading = true;
          // The fixed step is zero for the blocking load and then set to 0.02 seconds, 50 physics
          // steps per second.
          Time.fixedDeltaTime = 0;

          if (this.Additive)
          {
            Application.LoadLevelAdditive(this.SceneName);
          }
          else
          {
            Application.LoadLevel(this.SceneName);
          }

          this.IsLoading = false;
          this.IsLoaded = true;
          this.m_loadCompleteFrame = Time.frameCount;

          Time.fixedDeltaTime = 0.02f;
        }
      }
    }

    /// <summary>
    /// Ctor for scene loader.
    /// </summary>
    /// <param name="sceneName">The scene name to load.</param>
    /// <param name="onComplete">The event handler to register for OnScneLoaded</param>
    /// <param name="async">Is the operation asynchronous.</param>
    /// <param name="additive">Should the scene be loaded additively.</param>
    /// <param name="postLoadFrameDelay">
    ///  Ammount of frames to delay after load before complete event is fired.
    /// </param>
    public SceneLoader(string sceneName, Action<Scene> onComplete, bool async = true, bool additive = false, int postLoadFrameDelay = c_postLoadDelay)
    {
      // Assignment replaces any handlers; the streamer adds its own with += afterwards.
      this.Complete = onComplete;
      this.SceneName = sceneName;
      this.Additive = additive;
      this.ASync = async;
      this.m_postLoadFrameDelay = postLoadFrameDelay;
    }

    /// <summary>
    /// Gets the progress of the load.
    /// </summary>
    /// <returns>0 - 1 fraction loaded.</returns>
    public float GetProgressPercent()
    {
      // 0 for synchronous loads or when no async operation was started.
      return this.ASync == true && this.m_asyncloader != null
               ? m_asyncloader.progress
               : 0;
    }
  }

  public class SceneLoadException : Exception
  {
    public string SceneName;

    public SceneLoadException(string sceneName)
    {
      this.SceneName = sceneName;
    }
  }
}
