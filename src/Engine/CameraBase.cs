using UnityEngine;

namespace Engine
{
  /// <summary>
  /// A camera operator: each update it works out a point of view (POV). The POV is kept between
  /// updates; the first read in a frame updates the camera, so a camera that reads another gets
  /// that frame's view, and a camera that reads its own POV while calculating gets the last one.
  /// </summary>
  public abstract class CameraBase : MonoBehaviour
  {
   #region Fields

    private POV m_pov;
    private int m_updatedFrame = -1;
    private bool m_initialised;

   #endregion Fields

   #region Properties

    /// <summary>
    /// The POV of the last update, updated first when it has not been this frame.
    /// </summary>
    public POV POV
    {
      get
      {
        if(m_updatedFrame != Time.frameCount) {
          UpdateCamera();
        }
        return m_pov;
      }
    }

   #endregion Properties

   #region Unity Methods

    protected virtual void Start()
    {
      InitCamera();
      OnStart();
    }

   #endregion Unity Methods

   #region Methods

    /// <summary>
    /// Seeds the POV with InitalPOV, once.
    /// </summary>
    public void InitCamera()
    {
      if(m_initialised) {
        return;
      }
      m_initialised = true;
      m_pov = InitalPOV();
      OnInitialised();
    }

    /// <summary>
    /// Runs this camera's update step and recalculates its POV.
    /// </summary>
    public void UpdateCamera()
    {
      m_updatedFrame = Time.frameCount;
      InitCamera();
      OnUpdate();
      m_pov = CalculatePOV();
      if(m_pov != null) {
        OnPOVSet(m_pov);
      }
    }

    /// <summary>
    /// Refreshes the view (the projection) from the POV: a Unity camera on this object takes its
    /// field of view.
    /// </summary>
    public void UpdateView()
    {
      Camera view = GetComponent<Camera>();
      if(view != null && m_pov != null) {
        view.fieldOfView = m_pov.FOV;
      }
    }

    protected virtual POV InitalPOV()
    {
      return new POV(transform.position, transform.rotation, 70.0f);
    }

    protected virtual void OnInitialised()
    {
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnUpdate()
    {
    }

    protected virtual void OnPOVSet(POV pov)
    {
    }

    protected abstract POV CalculatePOV();

   #endregion Methods
  }
}
