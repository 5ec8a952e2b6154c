using UnityEngine;

namespace Engine
{
  [ExecuteInEditMode]
  [RequireComponent(typeof(Camera))]
  public class CameraManager : MonoBehaviour
  {
   #region Public Fields

    /// <summary>
    /// The camera component operator for the manager
    /// </summary>
    public CameraBase ActiveCamera;

    /// <summary>
    /// Additional position/rotation offset for shake
    /// </summary>
    public Transform ShakeTM;

   #endregion Public Fields

   #region Private Fields

    private Camera m_actualCamera;

   #endregion Private Fields

   #region Unity Methods

    private void Awake()
    {
      m_actualCamera = GetComponent<Camera>();
    }

    private void Start()
    {
      // The active camera is initialized once here. Assigning a different one later does not call
      // InitCamera.
      if(ActiveCamera != null)
        ActiveCamera.InitCamera();
    }

    /// <summary>
    /// View Logic... (1) Update the operator and (2) Set the actual Camera
    /// POV
    /// </summary>
    private void Update()
    {
      // The operator is updated and its POV is applied in the same frame.
      if(ActiveCamera != null) {
        ActiveCamera.UpdateCamera();
        ActiveCamera.UpdateView();

        POV pov = ActiveCamera.POV;

        m_actualCamera.fieldOfView = pov.FOV;      
        m_actualCamera.transform.position = pov.Position;
        m_actualCamera.transform.rotation = pov.Orientation;

				// Shake is layered on after the POV. Position is added in world axes, and rotation
				// is post-multiplied, so it acts in view space.
				if(ShakeTM != null) {
          m_actualCamera.transform.position += ShakeTM.localPosition;
          m_actualCamera.transform.rotation *= ShakeTM.localRotation;
        }

      }
    }
   #endregion
  }
}
