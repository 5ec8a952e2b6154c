/*
 * Cross-fades each non-null Graphic in the serialized list to the given alpha over the duration,
 * ignoring time scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GraphicAlphaTweener : MonoBehaviour
{
    [SerializeField]
    private List<Graphic> _graphics;

    public void LerpTo(float alpha, float duration)
    {
        foreach (var graphic in _graphics)
        {
            if (graphic != null)
            {
                graphic.CrossFadeAlpha(alpha, duration, true);
            }
        }
    }
}
