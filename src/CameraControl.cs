using InControl;
using UnityEngine;

/// <summary>
/// The gamepad's camera control, the counterpart of MouseCameraControl: the right stick turns the
/// play camera, each axis inverted while its flip is set.
/// </summary>
public class CameraControl : MonoBehaviour
{
    public bool flipX;
    public bool flipY;

    /// <summary>
    /// Degrees a second at full stick.
    /// </summary>
    public float xSpeed = 120f;
    public float ySpeed = 60f;

    private IntelligentCameraVertical m_camera;

    private void OnEnable()
    {
        // A stored nonzero value means inverted. With no key, the inspector value stays.
        if(PlayerPrefs.HasKey("InvertXGamepad"))
            flipX = PlayerPrefs.GetInt("InvertXGamepad") == 0 ? false : true;

        if(PlayerPrefs.HasKey("InvertYGamepad"))
            flipY = PlayerPrefs.GetInt("InvertYGamepad") == 0 ? false : true;
    }

    protected void Update()
    {
        if (m_camera == null)
        {
            PlayableBread searchResult = FindObjectOfType<PlayableBread>();
            m_camera = searchResult != null ? searchResult.Bread.Camera.PlayCamera as IntelligentCameraVertical : null;
        }

        if (m_camera != null)
        {
            // The camera adds its input every frame, so this frame's share is given, zero while
            // camera input is not permitted. Unflipped, the stick turns the camera as the mouse does.
            Vector2 stick = GameManager.Instance.PermitCameraInput ? InputManager.ActiveDevice.RightStick.Vector * Time.deltaTime : Vector2.zero;
            m_camera.Input((flipX ? -stick.x : stick.x) * xSpeed, (flipY ? stick.y : -stick.y) * ySpeed);
        }
    }
}
