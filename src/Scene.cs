using System;
using System.Collections.Generic;

using System.Linq;
using UnityEngine;

/// <summary>
/// Scene Definition class used for defining Scene markers in the system.
/// </summary>
/// <example>
/// // MainMenu.cs.
/// public class MainMenu : Scene
/// {
///   public override void OnUnloaded()
///   { 
///     Debug.Log("Unloading Main Menu!");
///   }
/// }
///
/// // Managed Scene Prefab Instance.
///    using UnityEngine;
///    using System.Collections;
///    using Engine.EditorTools;
///    using Engine;
///
///    [ExecuteInEditMode]
///    public class Test : Scene
///    {
///      [ExposedMethod(DisplayText="Async Load Scene")]
///      public string ToAsyncLoadScene = "TestSceneName";
///      [ExposedMethod(DisplayText="Async Load Scene Additive")]
///      public string ToAsyncLoadSceneAdd = "TestSceneName";
///      [ExposedMethod(DisplayText="Sync Load Scene")]
///      public string ToSyncLoadScene = "TestSceneName";
///      [ExposedMethod(DisplayText="Sync Load Scene Additive")]
///      public string ToSyncLoadSceneAdd = "TestSceneName";
///
///      [ExposedMethod(DisplayText="SceneStreamer Load Scene")]
///      public string ToSceneStreamerLoadScene = "TestSceneName";
///      [ExposedMethod(DisplayText="SceneStreamer Load Scene Additive")]
///      public string ToSceneStreamerLoadSceneAdditive = "TestSceneName";
///      [ExposedMethod(DisplayText="SceneStreamer Unload Scene")]
///      public string ToSceneStreamerUnloadScene = "TestSceneName";
///
///      [ExposedMethod(DisplayText="Unload Scene")]
///      public string ToUnload = "Unload";
///        
///      private SceneLoader Loader;
///      private void AsyncLoadScene(string sceneName, bool isAdditive)
///      {
///        this.Loader = new SceneLoader(sceneName, this.LoaderComplete, true, isAdditive);
///        this.Loader.Load();
///      }
///
///      private void SyncLoadScene(string sceneName, bool isAdditive)
///      {
///        this.Loader = new SceneLoader(sceneName, this.LoaderComplete, false, isAdditive);
///        this.Loader.Load();
///      }
///        
///      private void StreamerLoadScene(string sceneName, bool isAdditive)
///      {
///        SceneStreamer.Load(sceneName, this.LoaderComplete, true, isAdditive);
///      }
///        
///      private void LoaderComplete(Scene loadedScene)
///      {
///        Debug.Log("Async Loaded!");
///      }
///
///      private void Unload()
///      {
///        this.Loader = null;
///      }
///    }
/// </example>
[ExecuteInEditMode]
public class Scene : MonoBehaviour
{
  /// <summary>
  /// Name of the scene (replaces Application.loadedLevelName)
  /// </summary>
  public string SceneName;
  
  /// <summary>
  /// Path of the scene.
  /// </summary>
  public string ScenePath;

  /// <summary>
  /// This should be registered as a root managed by this scene.
  /// </summary>
  public List<GameObject> RootGOs = new List<GameObject>();

  [ExposedMethod("Unload")]
  public string DebugUnload = "Unload";
  
  /// <summary>
  /// Fired when the scene has been unloaded.  Usually this is handled by the scene streamer
  /// and the internal helper functions of the scene management system.
  /// </summary>
  public event Action<Scene> Unloaded;

  /// <summary>
  /// Fired when a scene has been loaded.
  /// </summary>
  public virtual void OnLoaded()
  {
  }

  public virtual void OnUnloaded()
  {
  }

  /// <summary>
  /// Destroys the registered roots but leaves the marker alive.
  /// </summary>
  public void DestroyContents()
  {
    // Skips destroyed entries and this marker's own GameObject, which Unload destroys last.
    foreach (var o in this.RootGOs.Where(o => o != null && o != this.gameObject))
    {
      o.SafeDestroy();
    }

    Debug.Log(string.Format("Scene Contents for {0} Destroyed.", this.SceneName));
  }

  /// <summary>
  /// Called when the scene should be unloaded from the currently open scene.
  /// </summary>
  public void Unload()
  {
    // Order matters: subclass hook, then root objects, then Unloaded listeners, then the marker
    // itself, so listeners still get a live Scene whose contents have already been passed to
    // SafeDestroy.
    this.OnUnloading();
    this.DestroyContents();
    
    if (this.Unloaded != null)
    {
      this.Unloaded.Invoke(this);
    }

    this.gameObject.SafeDestroy();
  }

  /// <summary>
  /// Override point for handling behaviours for unloading of this scene.
  /// </summary>
  protected virtual void OnUnloading()
  {
  }

  private void Awake()
  {
    // DontDestroyOnLoad acts on the whole GameObject and only works when it is a root, keeping the
    // marker through non-additive loads until Unload.
    GameObject.DontDestroyOnLoad(this);
  }

  public static Scene FindMarkerByScenePath(string scenePath)
  {
    // FindObjectsOfTypeAll also returns inactive objects and prefab assets, so an asset marker can
    // match; the first match wins, null if none.
    var scenes = Resources.FindObjectsOfTypeAll(typeof(Scene));
    return scenes != null ? scenes.OfType<Scene>()
      .FirstOrDefault(o => o.ScenePath == scenePath)
      : null;
  }

  /// <summary>
  /// Locates a scene marker in this streaming state by its name.
  /// </summary>
  /// <param name="sceneName">The name of the scene to locate.</param>
  /// <returns>The scene that has managed this name.</returns>
  public static Scene FindMarker(string sceneName)
  {
    var scenes = Resources.FindObjectsOfTypeAll(typeof(Scene));
    // Matches SceneName exactly and case-sensitively; null when no marker has it.
    return scenes != null ? scenes.OfType<Scene>()
      .FirstOrDefault(o => o.SceneName == sceneName)
      : null;
  }
}
