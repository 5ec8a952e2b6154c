using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Flashes its graphic: Flash sets the flash colour, which fades back to the graphic's own colour
/// over the duration.
/// </summary>
[RequireComponent(typeof(Graphic))]
public class FlashColour : MonoBehaviour
{
    public Color FlashColor = Color.white;
    public float Duration = 0.5f;

    private Graphic m_graphic;
    private Color m_baseColor;
    private float m_elapsed = -1f;

    public void Flash()
    {
        if (m_elapsed < 0f)
        {
            m_graphic = GetComponent<Graphic>();
            m_baseColor = m_graphic.color;
        }
        m_elapsed = 0f;
        m_graphic.color = FlashColor;
    }

    void Update()
    {
        if (m_elapsed < 0f)
        {
            return;
        }
        m_elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(m_elapsed / Duration);
        m_graphic.color = Color.Lerp(FlashColor, m_baseColor, t);
        if (t >= 1f)
        {
            m_elapsed = -1f;
        }
    }
}
