/*
 * Writes swipe parameters into the inherited Material each frame before it is blitted.
 */
using UnityEngine;

public class FullscreenScreenSwipePostEffect : FullScreenOverlayPostEffect
{
    [SerializeField] private ZeroGIntroCapture _capture;

    public float FadeWidthPct;
    public float HorizontalSwipe;

    public float MinSwipe;
    public float MaxSwipe = 1.0f;

    public Camera Camera
    {
        get { return GetComponent<Camera>(); }
    }

    private void Update()
    {
        // Mathf.Lerp clamps HorizontalSwipe to 0..1, so MinSwipe 0.2, MaxSwipe 1 and a value of
        // 0.5 give 0.6.
        float swipe = Mathf.Lerp(MinSwipe, MaxSwipe, HorizontalSwipe);
        Material.SetFloat("_Swipe", swipe);
        Material.SetFloat("_SwipeWidth", FadeWidthPct);
    }
}
