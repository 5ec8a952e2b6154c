/*
 * Turns mouse drags into camera motion each frame while target is set and the game is playing.
 * Holding the right button orbits the assigned OrbitCamera and the intelligentCamera, the middle
 * button adds pitch and yaw to the look-around camera, and releasing both resets that offset to
 * zero. Invert flags come from PlayerPrefs on enable and sensitivity from Preferences at Start.
 */
using ZenriVik;
using UnityEngine;

public class MouseCameraControl : MonoBehaviour
{
    public OrbitCamera Camera;

    public ThirdPersonCamera intelligentCamera;
    public Transform target;
    public bool flipX;
    public bool flipY;
    private int autoRotateDirection;
    private UserInputInterface _inputInterface;

    /// <summary>
    /// Picks a multiplier between the min and max values; 0.5 with multipliers 0.5 and 2 gives
    /// 1.25.
    /// </summary>
    [Range(0.0f, 1.0f)] 
    public float Sensitivity;
    [SerializeField]
    private float _minSensitivityMultiplier;
    [SerializeField]
    private float _maxSensitivityMultiplier;

    private GameCamera m_gameCamera; 

    public float xSpeedMac = 2.5f;
    public float ySpeedMac = 1.2f;

    public float xSpeedWindows = 2.5f;
    public float ySpeedWindows = 1.2f;

    public float MinSurfaceDistance = 1f;

    /// <summary>
    /// Speed is chosen by platform: the Mac values in the macOS player and editor, the Windows
    /// values on every other platform.
    /// </summary>
    public float xSpeed {
        get
        {
            if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                return xSpeedMac;
            }
                
            return xSpeedWindows;
        }
    }

    public float ySpeed{
        get
        {
            if(Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
            {
                return ySpeedMac;
            }

            return ySpeedWindows;
        }
    }
 
    private void OnEnable()
    {
        if(intelligentCamera == null)
        {
            GetCameraReference();
        }

        // Saved invert settings override the inspector values only when the key exists; any
        // nonzero stored int means inverted.
        if(PlayerPrefs.HasKey("InvertXMouse"))
            flipX = PlayerPrefs.GetInt("InvertXMouse") == 0 ? false : true;

        if(PlayerPrefs.HasKey("InvertYMouse"))
            flipY = PlayerPrefs.GetInt("InvertYMouse") == 0 ? false : true;
    }

    /// <summary>
    /// Finds the game camera through the first PlayableBread in the scene; once m_gameCamera is set
    /// it does nothing more.
    /// </summary>
    void GetCameraReference()
    {
        if (m_gameCamera == null)
        {
            PlayableBread searchResult = FindObjectOfType<PlayableBread>();
            if (searchResult != null)
            {
                m_gameCamera = searchResult.Bread.Camera;
                if (m_gameCamera != null && intelligentCamera == null)
                {
                    intelligentCamera = m_gameCamera.PlayCamera;
                }
            }
        }
    }

    private void OnLevelWasLoaded(int loadedLevel)
    {
        GetCameraReference();
    }

    private void Start()
	{
        Sensitivity = Preferences.MouseViewSensitivity;
	}

	protected void Update () {
        if (target && Application.isPlaying)
        {
            GetCameraReference();

            float xSpeed = flipX ? -this.xSpeed : this.xSpeed;
            float ySpeed = flipY ? -this.ySpeed : this.ySpeed;

            if (Input.GetMouseButton(1)) // rotate camera
            {
                Vector2 mouseMove = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
                float sensitivityFactor = Mathf.Lerp(_minSensitivityMultiplier, _maxSensitivityMultiplier, Sensitivity);
                mouseMove *= sensitivityFactor;

                // Vertical mouse motion becomes the x component and horizontal the y; Mouse Y of 1
                // with factor 1, ySpeed 1.2 and 0.02 s frames gives x = -0.024.
                Vector3 cameraMove = new Vector3(-mouseMove.y * (ySpeed * Time.deltaTime), mouseMove.x * xSpeed * Time.deltaTime, 0);

                if (Camera != null)
                {
                    Camera.Orbit(cameraMove);
                }

                if (intelligentCamera != null)
                {
                    // Only the intelligent camera is gated by GameManager; the OrbitCamera above
                    // always receives the orbit.
                    if (GameManager.Instance.PermitCameraInput)
                    {
                        // The axes cross here: angleX takes the horizontal-derived y component and
                        // angleY the vertical-derived x.
                        intelligentCamera.angleX += cameraMove.y;
                        intelligentCamera.angleY += cameraMove.x;
                        // we don't bother touching tilt, as that tilts the side-thrust of the orbit motion.. 
                    }
                }

			}
			else if(Input.GetMouseButton(2)) // look around
			{
				Vector2 mouseMove = new Vector2(Input.GetAxis ("Mouse X"), Input.GetAxis ("Mouse Y"));

                float sensitivityFactor = Mathf.Lerp(_minSensitivityMultiplier, _maxSensitivityMultiplier, Sensitivity);
                mouseMove *= sensitivityFactor;

				// This branch reads the unflipped properties, so the invert settings do not apply
				// to look-around.
				Vector3 cameraMove = new Vector3(-mouseMove.y * (this.ySpeed * Time.deltaTime), mouseMove.x * this.xSpeed * Time.deltaTime, 0);
                if (m_gameCamera != null)
                {
                    m_gameCamera.LookAroundCamera.Pitch += cameraMove.x;
                    m_gameCamera.LookAroundCamera.Yaw   += cameraMove.y;
                }
			}
            else if(m_gameCamera != null)
            {
                m_gameCamera.LookAroundCamera.Pitch = 0;
                m_gameCamera.LookAroundCamera.Yaw   = 0;
            }
                
		}
	}
}
