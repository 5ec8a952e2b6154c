using UnityEngine;

/// <summary>
/// Marker class used to identify levels from the Unity Engine.
/// </summary>
/// <remarks>Note: The marker must be included in the hierarchy for the scene to be loaded
/// properly.</remarks>
public class SceneReference : MonoBehaviour
{
  /// <summary>
  /// Gets the name of the scene.
  /// </summary>
  [HideInInspector]
  public string SceneName;

  /// <summary>
  /// Gets the path to the scene relative to the project.
  /// </summary>
  [HideInInspector]
  public string ScenePath;

  /// <summary>
  /// An OnEnable method, even an empty one, makes Unity show the enable checkbox for this
  /// component.
  /// </summary>
  private void OnEnable()
  {
    return;
  }
}
