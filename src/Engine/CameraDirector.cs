/*
 * Drives a Unity camera from a CameraBlender. Start pushes the serialized active camera at full
 * weight. Update retransitions in the editor when that field changes and refreshes the blender
 * each frame. LateUpdate then copies the blended POV onto the Unity camera. In play mode inside
 * the editor, LateUpdate also reads the blender's top camera back into the field.
 */
using UnityEngine;

namespace Engine
{
  /// <summary>
  /// Camera Director.
  /// </summary>
  [ExecuteInEditMode]
  [RequireComponent(typeof(CameraBlender))]
  public class CameraDirector : CameraBase
  {
   #region Private Fields

    ///<summary>
    /// The final applier of the camera
    /// </summary>
    public Camera UnityCamera;

    /// <summary>
    /// Holds the active camera seen at the last sync, so Update can tell when the inspector field
    /// has changed.
    /// </summary>
    private CameraBase m_previousActiveCamera;

   #endregion Private Fields

   #region Serialized Fields

    [SerializeField]
    private CameraBase _activeCamera;

    [SerializeField]
    private CameraBlender _cameraBlender;

   #endregion Serialized Fields

   #region Unity Methods

    protected override void Start()
    {
      base.Start();

      // Without a serialized camera, the blender stays empty until Transition is called.
      if(_activeCamera != null) {
        _activeCamera.InitCamera();
        _cameraBlender.Transition(_activeCamera, StaticBlendFactor.Full);
      }
    }

    /// <summary>
    /// Updates the camera.
    /// </summary>
    public void Update()
    {
      if(_cameraBlender != null) {
        // A camera that differs from the last synced one is pushed at full weight, so an inspector
        // change takes effect at once.
        if(Application.isEditor && _activeCamera != null && _activeCamera != m_previousActiveCamera) {
          _cameraBlender.Transition(_activeCamera, new StaticBlendFactor(1.0f));
        }

        _cameraBlender.UpdateCamera();
        _cameraBlender.UpdateView();
      }
    }

    void LateUpdate()
    {
      // Runs after Update has refreshed the blender, so this reads the POV for the current frame.
      POV pov = _cameraBlender.POV;

      if(pov != null) {
        UnityCamera.fieldOfView = pov.FOV;
        UnityCamera.transform.position = pov.Position;
        UnityCamera.transform.rotation = pov.Orientation;
      }

      //Not perfect... but needed to handle Undo in the editor
      if(Application.isEditor && Application.isPlaying) {
        // Syncing both fields with the blender's top camera keeps cameras pushed through
        // Transition from being detected as an inspector change.
        _activeCamera = _cameraBlender.Top();
        m_previousActiveCamera = _activeCamera;
      }
    }
   #endregion Unity Methods

   #region Methods
    /// <summary>
    /// Clear this instance.
    /// </summary>
    public void Clear()
    {
      _cameraBlender.Clear();
    }

    /// <summary>
    /// Transitions to the destination camera.
    /// </summary>
    /// <param name="destination">Destination.</param>
    /// <param name="blend">Blend.</param>
    public void Transition(CameraBase destination, IBlendFactor blend)
    {
      _cameraBlender.Transition(destination, blend);
    }
   #endregion Methods

   #region CameraBase Methods

    protected override POV CalculatePOV()
    {
      // Returns a copy, so changes made by callers do not alter the blender's POV.
      return _cameraBlender.POV != null ? _cameraBlender.POV.Clone() : null;
    }
   #endregion
  }
}
