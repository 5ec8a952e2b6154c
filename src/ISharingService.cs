using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saves the snapshot or the recorded GIF frames to the desktop, or uploads them and shares the link.
/// </summary>
public interface ISharingService : IGameService
{
    void SavePngToDisk(Texture2D image, Action onComplete = null);

    Coroutine StartSaveGifCoroutine(List<Texture2D> image, Action onComplete = null);

    Coroutine StartSharePNGCoroutine(SocialNetwork network, Texture2D image, Action onShared = null);

    Coroutine StartShareGifCoroutine(SocialNetwork network, List<Texture2D> image, Action onShared = null);

    void CancelShare();
}
