/*
 * Downloads an image over HTTP inside a coroutine, decodes it into a texture the caller supplies,
 * and reports the outcome through a success or failure callback; FromUrl returns at once while the
 * request is awaited.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Loads images from the web.
/// </summary>
public class ImageStreamer : MonoBehaviour, IService, IGameService
{
  /// <summary>
  /// The download runs as a coroutine on this component, so it stops if this object is deactivated
  /// or destroyed.
  /// </summary>
  public void FromUrl(string url, Texture2D tex, Action<Texture2D> outTextureAction, Action failAction = null)
  {
    this.StartCoroutine(this.FromUrlRoutine(url, tex, outTextureAction, failAction));
  }
  
  IEnumerator FromUrlRoutine(string url, Texture2D tex, Action<Texture2D> outTextureAction, Action failAction = null)
  {
    var request = new HTTP.Request("GET", url);
    yield return request.Send();

    // A transport exception is logged; failAction runs for it, a non-200 status, an unaccepted
    // content type or bytes LoadImage rejects.
    if (request.exception != null)
    {
      Debug.LogError(request.exception);
      if (failAction != null)
      {
        failAction();
      }
    }
    else
    {
      var response = request.response;
      if (request.response.status != 200)
      {
        if (failAction != null)
        {
          failAction();
        }

        yield break;
      }
      
      var contentType = response.headers.Get("Content-Type");
      Debug.Log(contentType);

      // The header must equal one of the two types exactly; a value with parameters appended is
      // rejected.
      if (contentType != @"image/png" && contentType != @"image/jpeg")
      {
        if (failAction != null)
        {
          failAction();
        }

        yield break;
      }

      // LoadImage decodes into the caller's texture in place, and that same texture is passed to
      // the success callback.
      if (!tex.LoadImage(response.Bytes))
      {
        if (failAction != null)
        {
          failAction();
        }

        yield break;
      }

      if (outTextureAction != null)
      {
        outTextureAction(tex);
      }
    }
  }
}
