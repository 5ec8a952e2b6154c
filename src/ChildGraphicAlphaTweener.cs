/*
 * Fades every Graphic on RootGO, and on each object EnumerateChildren hands back, toward one alpha
 * over a duration, ignoring time scale. Unchecked toggles then have their check graphic snapped to
 * fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChildGraphicAlphaTweener : MonoBehaviour
{    
    public GameObject RootGO;

    public void LerpTo(float alpha, float duration)
    {
        Graphic[] graphics = RootGO.GetComponents<Graphic>();
        foreach (var graphic in graphics)
        {
            if (graphic != null)
            {
                graphic.CrossFadeAlpha(alpha, duration, true);
            }
        }

        RootGO.EnumerateChildren(
            o =>
            {
                var childGraphics = o.GetComponents<Graphic>();
                foreach (var graphic in childGraphics)
                {
                    if (graphic != null)
                    {
                        graphic.CrossFadeAlpha(alpha, duration, true);
                    }
                }
                
                // The zero-duration fade to 0 replaces any cross-fade already started on an
                // unchecked toggle's graphic, so the mark stays hidden even on a fade-in.
                if (o.GetComponent<Toggle>() != null)
                {
                    if (o.GetComponent<Toggle>().isOn == false)
                    {
                        o.GetComponent<Toggle>().graphic.CrossFadeAlpha(0.0f, 0.0f, true);
                    }
                }
            }, true);
    }
}
