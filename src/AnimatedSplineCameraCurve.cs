/*
 * Plays a spline camera over Duration seconds. Each frame it advances elapsed time, maps the
 * normalized time through DisplacementCurve to the spline's Time, and takes the FOV from FOVCurve.
 * Play rewinds through Stop. Pause keeps the elapsed time, so a later Play starts again from zero.
 */
using UnityEngine;

  public class AnimatedSplineCameraCurve : AnimatedSplineCameraBase
  {
   #region Public Fields

    public AnimationCurve DisplacementCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);

    public AnimationCurve FOVCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 45.0f);

    public float Duration = 1.0f;

   #endregion Public Fields

   #region Private Fields

    float m_elapsedTime;
    bool m_isPlaying;

   #endregion Private Fields

   #region Unity Methods

    void Update()
    {
      if(m_isPlaying) {
        m_elapsedTime += Time.deltaTime;

        // HasCompleted is set once, and the clock stops at that point.
        if(m_elapsedTime >= Duration) {
          this.HasCompleted = true;
          m_isPlaying = false;
        }                
      }

      // Runs while paused or finished too, so the view keeps showing the last evaluated point.
      if(this.Camera != null) {
        this.UpdateCamera();
        this.UpdateView();
      }
    }

   #endregion Unity Update Methods

   #region Methods

    public override void Play() 
    {
      // Stop rewinds the spline camera to Time 0 before the checks below.
      this.Stop();

      if(Camera == null) {
        Debug.LogWarning("Missing spline camera");
        return;
      }

      this.HasCompleted = false;

      m_elapsedTime = 0.0f;
      m_isPlaying = true;
    }

    public override void Pause()
    {
      m_isPlaying = false;
    }

    public override void Stop()
    {
      m_elapsedTime = 0.0f;
      m_isPlaying = false;

      if(Camera != null) {
        Camera.Time = 0.0f;
        Camera.UpdateCamera();
        Camera.UpdateView();
      }
    }

    protected override Engine.POV CalculatePOV()
    {
      // With Duration 2 and 0.5 seconds elapsed, hT is 0.25; the default curves give displacement
      // 0.25 and FOV 11.25.
      float hT = Mathf.Clamp01(m_elapsedTime / Duration);

      float displacement = DisplacementCurve.Evaluate(hT);
      
      Engine.POV pov = new Engine.POV();
      if(Camera != null) {
        // The spline camera must be updated after its Time is set, so its POV reflects the new
        // displacement before it is cloned.
        Camera.Time = displacement;
        Camera.UpdateCamera();

        Camera.UpdateView();
        pov = Camera.POV.Clone();

        float fov = FOVCurve.Evaluate(hT);

        // The default FOVCurve rises from 0 to 45, and its value at hT becomes the field of view.
        pov.FOV = fov;
      }

      return pov;
    }

   #endregion Methods
  }
