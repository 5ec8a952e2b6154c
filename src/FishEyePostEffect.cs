using UnityEngine;

/// <summary>
/// The fish-eye lens on the game camera in a level; off in the menu. Needs to sit on a camera.
/// </summary>
public class FishEyePostEffect : MonoBehaviour
{
    public Material Material;

    private void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, Material);
    }
}
