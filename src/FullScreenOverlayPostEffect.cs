/*
 * Runs in a camera's OnRenderImage and copies the rendered frame to the destination through
 * Material's shader.
 */
using UnityEngine;

public class FullScreenOverlayPostEffect : MonoBehaviour
{
    public Material Material;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, Material);
    }
}
