using System;
using ZenriVik.Server;
using UnityEngine;

/// <summary>
/// Loads an image for a noticeboard from the server and applies it to the renderer's material
/// </summary>
public class NoticeboardImageLoader : MonoBehaviour
{
    private const int Width = 2048;
    private const int Height = 2048;
    private const float RetryDelay = 5f;

    // The texture loaded by the call to the webservice
    private Texture2D _texture;
    
    /// <summary>
    /// Requests image information from the backend
    /// </summary>
    protected void Start()
    {
        // Lazy-load the texture so we can hold off on memory alloation until the image is actually ready to draw
        Server.Remote.Service<NoticeboardService>().GetLatest(OnSuccess, OnFail);
    }

    /// <summary>
    /// Called once the website call has returned, and will stream the image from the url provided
    /// The image will be applied to the renderer's material in the Callback
    /// </summary>
    private void OnSuccess(string url)
    {
        // OnSuccess allocates the texture, so a second success callback would leak the first
        // texture and restart the stream; this guard turns that into an error instead.
        if (_texture != null)
        {
            throw new InvalidOperationException("Callback called multiple times");
        }

        // Allocates 2048 by 2048 with mipmaps only after a URL arrives, so nothing is held if the
        // lookup never succeeds.
        _texture = new Texture2D(Width, Height, TextureFormat.RGBA32, true);
        GameServices.Get<ImageStreamer>().FromUrl(url, _texture, OnImageLoaded, OnImageLoadFailed);
    }

    /// <summary>
    /// Called when the image has loaded, changes the "_PhotoTex" in this component's renderer to the loaded image
    /// </summary>
    /// <param name="texture">The loaded Texture2D object, attached to this object's renderer's material</param>
    private void OnImageLoaded(Texture2D texture)
    {
        Renderer r = GetComponent<Renderer>();
        Material m = r.material;
        // Applies the field rather than the callback argument, so the streamer is expected to fill
        // the texture it was given.
        m.SetTexture("_PhotoTex", _texture);
    }
    
    /// <summary>
    /// Logs an error and requests the image information again after a delay
    /// </summary>
    private void OnFail()
    {
        Debug.LogError("Failed to retrieve news image URL");
        // Retries after RetryDelay seconds with no limit, so a backend that keeps failing, or no
        // network, is asked again every few seconds rather than every frame.
        Invoke("Start", RetryDelay);
    }
    
    /// <summary>
    /// Logs an error
    /// </summary>
    private static void OnImageLoadFailed()
    {
        Debug.LogError("Failed to load image");
    }

    /// <summary>
    /// Destroys the Texture2D
    /// </summary>
    protected void OnDestroy()
    {
        // The texture is created by this script, so it must be destroyed here; it is null when no
        // URL ever arrived.
        Destroy(_texture);
    }
}
