/*
 * Each LateUpdate, copies a camera's POV onto this object's transform, so the object stays fixed
 * relative to the view. Rotation and position are switched separately, and each offset is
 * expressed in the camera's frame. ExecuteInEditMode makes it follow in the editor as well.
 */
using UnityEngine;

  /// <summary>
  /// Aligns a game object to a camera, often used for setting obscuring objects between the player and camera.
  /// </summary>
  [ExecuteInEditMode]
  public class AlignTransformToCamera : MonoBehaviour
  {
   #region Inner Classes
    [System.Serializable]
    public class RotationOptions : object
    {
     #region Fields

      public bool Enabled;
      public Vector3 Offset = Vector3.zero;

     #endregion Fields
    }

    [System.Serializable]
    public class PositionOptions : object
    {
     #region Fields

      public bool Enabled;
      public Vector3 Offset = Vector3.zero;

     #endregion Fields
    }

    [System.Serializable]
    public class ScaleOptions : object
    {
     #region Fields

      public bool Enabled;
      public Vector3 Offset = Vector3.one;

     #endregion Fields
    }
   #endregion Inner Classes

   #region Protected Fields
    [SerializeField]
    Engine.CameraBase _camera;

    public PositionOptions Position = new PositionOptions();
    public RotationOptions Rotation = new RotationOptions();
   #endregion Protected Fields

   #region Unity Methods
    void LateUpdate()
    {
      // Nothing moves until a camera is assigned and has produced a POV.
      if(_camera != null && _camera.POV != null) {
        if(Rotation.Enabled) {			
          // The camera orientation comes first, so the Euler offset turns about the camera's own
          // axes.
          transform.rotation = _camera.POV.Orientation * Quaternion.Euler(Rotation.Offset);
        }
										
        if(Position.Enabled) {			
          // Uses the camera's orientation rather than this transform's, so placement works the
          // same whether or not rotation is enabled. Offset (0,0,5) puts the object 5 units ahead
          // along the view direction.
          transform.position = _camera.POV.Position + _camera.POV.Orientation * Position.Offset;
        }			
      }  
    }
   #endregion Unity Methods
  }
