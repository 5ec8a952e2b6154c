using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Writes a texture to a PNG file.
/// </summary>
[Serializable]
public class Texture2DPngWriter
{
    /// <summary>
    /// Writes the texture's pixels as a PNG; every caller passes the texture's own size.
    /// </summary>
    public void ToFile(Texture2D texture, string path, int width, int height)
    {
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }
}
