/*
 * Plays a one-shot pulse on a text overlay. Setting DisplayText or calling Pulse restarts an
 * elapsed timer. Update then samples the scale and colour curves at the elapsed time divided by
 * PulseDuration, and stops once that normalised time reaches 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownOverlayUI : MonoBehaviour
{
    public RectTransform RectTransform;
    public Text Text;
    
    public AnimationCurve ColourCurve;
    public AnimationCurve ScaleCurve;

    private bool m_isPulsing = false;
    private float m_pulseDuration = 0f;

    public float PulseDuration = 1f;
    public Color StartColor = new Color(1f, 1f, 1f, 1f);
    public Color EndColor = new Color(1f, 1f, 1f, 1f);

    [ExposedMethod("Pulse")]
    public string TestPulse = "Pulse";

    void Start()
    {
        RectTransform = GetComponent<RectTransform>();
        // Starting at zero scale keeps the overlay invisible until the first pulse applies a curve
        // scale.
        transform.localScale = Vector3.zero;
    }

    public string DisplayText
    {
        set { Text.text = value; Pulse(); }
    }

    public void Pulse()
    {
        m_isPulsing = true;
        m_pulseDuration = 0f;
    }

    void Update()
    {
        if (m_isPulsing)
        {
            float t = Mathf.Clamp01(m_pulseDuration / PulseDuration);
            float scale = ScaleCurve.Evaluate(t);
            float colour = ColourCurve.Evaluate(t);

            Text.color = Color.Lerp(StartColor, EndColor, colour);
            RectTransform.localScale = new Vector3(scale, scale, 1f);

            m_pulseDuration += Time.deltaTime;
            // The check uses t from before the increment, so the frame that reaches t = 1 still
            // applies the final curve values.
            if (t >= 1f)
                m_isPulsing = false;
        }  
    }
}
