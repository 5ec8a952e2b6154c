using UnityEngine;

  public class CameraSnapShotRenderer : MonoBehaviour
  {
   #region Private Fields

    /// <summary>
    /// The main camera "Manager" used to Apply POV to a target
    /// </summary>
    private POVCameraApplier m_renderCamera;

   #endregion Private Fields

   #region Serialized Fields

    /// <summary>
    /// Actual camera
    /// </summary>
    [SerializeField]
    private Camera ActualCamera;

    /// <summary>
    /// The render target to write to
    /// </summary>
    [SerializeField]
    RenderTexture m_renderTarget;

    /// <summary>
    /// Mask to use when culling the objects from the camera
    /// </summary>
    [SerializeField]
    LayerMask _cullingMask;

   #endregion Serialized Fields

   #region Unity Methods

    /// <summary>
    /// The applier is created at runtime and bound to ActualCamera. _cullingMask decides which
    /// layers the snapshots include.
    /// </summary>
    void Awake()
    {
      // Attach the camera applier
      m_renderCamera = this.gameObject.AddComponent<POVCameraApplier>();
      m_renderCamera.UnityCamera = ActualCamera;
      
      // The culling mask for the actual camera
      ActualCamera.cullingMask = (int) _cullingMask;
    }
   #endregion Unity Methods

    #region Public Methods

    /// <summary>
    /// The caller's RenderTexture.active is saved and restored, so other rendering is not
    /// redirected.
    /// </summary>
    public Texture Render(Engine.CameraBase camera)
    {
      // Update the projection of the camera (otherwise when only called occasionally... 
      // The projection will be off it's own camera
      camera.UpdateView();

      m_renderCamera.Apply(camera.POV);
      m_renderCamera.enabled = true;

      // Get render target
      RenderTexture activeRenderTexture = RenderTexture.active;

      // ReadPixels copies from the active render texture, so the camera's target must be active
      // before reading.
      RenderTexture.active = ActualCamera.targetTexture;

      ActualCamera.Render();

      // A new texture is created on every call and returned to the caller.
      Texture2D image = new Texture2D(ActualCamera.targetTexture.width, ActualCamera.targetTexture.height);
      image.ReadPixels(new Rect(0, 0, ActualCamera.targetTexture.width, ActualCamera.targetTexture.height), 0, 0);
      image.Apply();

      m_renderCamera.enabled = false;

      RenderTexture.active = activeRenderTexture;
      return image;
    }

    /// <summary>
    /// Render the camera's POV
    /// </summary>
    /// <param name="camera">Camera.</param>
    public Texture Render(Engine.CameraBase camera, ref Texture2D inout_texture)
    {
      // Update the projection of the camera (otherwise when only called occasionally... 
		  // The projection will be off it's own camera
      camera.UpdateView();

      // The POV is applied and the applier enabled before Render, so the snapshot is taken from
      // the camera's viewpoint.
      m_renderCamera.Apply(camera.POV);
      m_renderCamera.enabled = true;
        
      // Get render target
      RenderTexture activeRenderTexture = RenderTexture.active;

      RenderTexture.active = ActualCamera.targetTexture;

      ActualCamera.Render();

      // Or texture is of the wrong size, resize it
      Texture2D image = inout_texture;
      // The caller's texture is reused and resized only when its size differs from the render
      // target.
      if(image.width != ActualCamera.targetTexture.width ||
        image.height != ActualCamera.targetTexture.height)
      {
        image.Resize(ActualCamera.targetTexture.width, ActualCamera.targetTexture.height);        
      }

      image.ReadPixels(new Rect(0, 0, ActualCamera.targetTexture.width, ActualCamera.targetTexture.height), 0, 0);
      image.Apply();
      // The applier is disabled afterwards, so it stops driving ActualCamera between snapshots.
      m_renderCamera.enabled = false;
      RenderTexture.active = activeRenderTexture;
      return image;
    }
  #endregion Public Methods
  }
