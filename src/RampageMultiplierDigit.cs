/*
 * A UI digit that flips into view by easing the x rotation of Base toward a target pitch every
 * frame. Conceal parks it at -90, Reveal and a new Value aim it at 0, and Update closes the gap;
 * setting Value also rewrites both texts and restarts the swing from -70.
 */
using UnityEngine;
using UnityEngine.UI;

public class RampageMultiplierDigit : MonoBehaviour {
    [SerializeField]
    private LayoutElement _layoutElement;
    /// <summary>
    /// Only a change starts a spin, so assigning the same number again does not restart the
    /// animation.
    /// </summary>
    public int Value {
        set {
            if (m_desiredValue != value) {
                m_desiredValue = value;
                SpinToValue(value);
            }
        }
    }
    public Text FrontText, DropShadowText;
    public RectTransform Base;

    public float DesiredPitch;
    public float SpinRate = 5f;
    int m_value;

    bool m_revealed;

    // Number to display.
    int m_desiredValue;
    int m_nextValue;

    float m_hideAngle = 90f;
    float m_showAngle;

    readonly Quaternion s_hideRotation = Quaternion.Euler(-90f, 0f, 0f);

    float m_midAngle;

    void Update() {
        // Frame-rate scaled easing: at 60 fps and SpinRate 5, each frame covers about 8% of the
        // remaining gap, so the pitch approaches the target without exactly reaching it.
        m_actualPitch = Mathf.Lerp(m_actualPitch, m_desiredPitch, Time.deltaTime * SpinRate);
        Vector3 rotation = Base.transform.localRotation.eulerAngles;
        rotation.x = m_actualPitch;
        Base.transform.localRotation = Quaternion.Euler(rotation);
    }

    [ExposedMethod("SpinToValue")]
    public string TestSpin = "Spin";

    void SpinToValue(int value) {
        // The values have rotated around the other way.
        m_hideAngle += 180;
        m_showAngle += 180;

        Base.transform.localRotation = s_hideRotation;

        FrontText.text = value.ToString();
        DropShadowText.text = value.ToString();

        m_desiredPitch = 0f;
        m_actualPitch = -70f;
    }

    static float ClampAngle(float angle, float min, float max) {
        // Wraps by a single 360 step before clamping, so -400 becomes -40 and is then clamped to
        // min and max.
        if (angle < -360f)
            angle += 360f;
        if (angle > 360f)
            angle -= 360f;
        return Mathf.Clamp(angle, min, max);
    }

    void SwitchNumber(int value) {
        if (m_desiredValue == value)
            return;
    }

    void Awake() {
        Conceal();
    }

    private float m_previousPitch;
    private float m_desiredPitch;
    private float m_actualPitch;

    public void Reveal() {
        if (m_revealed) {
            return;
        }

        Base.transform.localRotation = s_hideRotation;
        m_desiredPitch = 0f;
    }

    public void Conceal() {
        m_revealed = false;
        Base.transform.localRotation = s_hideRotation;
        this.m_desiredPitch = -90f;
        m_actualPitch = -90f;
    }
}
