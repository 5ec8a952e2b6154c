// Stand-in for the CaptureTheGIF asset (the GIF recorder and encoder the game calls): writes real
// GIF89a files from textures, one frame per engine frame, colours reduced to a fixed 6x7x6 palette.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CaptureTheGIF : MonoBehaviour
{
    static CaptureTheGIF s_instance;

    /// <summary>The file that MakeFile opened last.</summary>
    public static string filePath;

    public static CaptureTheGIF Instance
    {
        get
        {
            if (s_instance == null)
            {
                var go = new GameObject("CaptureTheGIF");
                DontDestroyOnLoad(go);
                s_instance = go.AddComponent<CaptureTheGIF>();
            }
            return s_instance;
        }
    }

    /// <summary>Creates (or replaces) dir/name.gif and returns its open stream.</summary>
    public static Stream MakeFile(string dir, string name)
    {
        Directory.CreateDirectory(dir);
        filePath = Path.Combine(dir, name + ".gif");
        return File.Create(filePath);
    }

    /// <summary>Encodes one frame per engine frame (progress after each), then closes the stream and calls done.</summary>
    public void MakeGif(List<Texture2D> frames, float frameDelay, Stream output, bool loop, Action done = null, Action<float> progress = null)
    {
        StartCoroutine(Encode(new List<Texture2D>(frames), frameDelay, output, loop, done, progress));
    }

    /// <summary>Records the screen (the active render texture) for the number of frames at the rate, then writes dir/name.gif.</summary>
    public void Capture(int frames, int width, int height, float frameRate, string dir, string name, bool loop)
    {
        StartCoroutine(Record(frames, width, height, frameRate, dir, name, loop));
    }

    IEnumerator Record(int count, int width, int height, float frameRate, string dir, string name, bool loop)
    {
        var frames = new List<Texture2D>();
        while (frames.Count < count)
        {
            var frame = new Texture2D(width, height);
            frame.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            frames.Add(frame);
            yield return new WaitForSeconds(1f / frameRate);
        }
        MakeGif(frames, 1f / frameRate, MakeFile(dir, name), loop);
    }

    IEnumerator Encode(List<Texture2D> frames, float frameDelay, Stream output, bool loop, Action done, Action<float> progress)
    {
        int width = frames.Count > 0 ? frames[0].width : 1, height = frames.Count > 0 ? frames[0].height : 1;
        var w = new BinaryWriter(output);
        w.Write("GIF89a".ToCharArray());
        w.Write((ushort)width); w.Write((ushort)height);
        w.Write((byte)0xF7); w.Write((byte)0); w.Write((byte)0);
        for (int i = 0; i < 256; i++)
        {
            w.Write((byte)(i < 252 ? i / 42 * 51 : 0)); w.Write((byte)(i < 252 ? i / 6 % 7 * 255 / 6 : 0)); w.Write((byte)(i < 252 ? i % 6 * 51 : 0));
        }
        if (loop) { w.Write(new byte[] { 0x21, 0xFF, 11 }); w.Write("NETSCAPE2.0".ToCharArray()); w.Write(new byte[] { 3, 1, 0, 0, 0 }); }
        for (int f = 0; f < frames.Count; f++)
        {
            w.Write(new byte[] { 0x21, 0xF9, 4, 0 }); w.Write((ushort)Math.Round(frameDelay * 100f)); w.Write(new byte[] { 0, 0 });
            w.Write((byte)0x2C); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)width); w.Write((ushort)height); w.Write((byte)0);
            var indices = new byte[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    Color c = frames[f].GetPixel(x, height - 1 - y);
                    indices[y * width + x] = (byte)(Level(c.r, 5) * 42 + Level(c.g, 6) * 6 + Level(c.b, 5));
                }
            w.Write((byte)8);
            byte[] data = Lzw(indices);
            for (int i = 0; i < data.Length; i += 255) { int n = Math.Min(255, data.Length - i); w.Write((byte)n); w.Write(data, i, n); }
            w.Write((byte)0);
            if (progress != null) progress((f + 1f) / frames.Count);
            yield return null;
        }
        w.Write((byte)0x3B);
        output.Close();
        if (done != null) done();
    }

    static int Level(float v, int top) { return Mathf.Clamp((int)Math.Round(v * top), 0, top); }

    /// <summary>GIF's variable-width LZW with 8-bit symbols: a clear code first, and again whenever the table is full.</summary>
    static byte[] Lzw(byte[] symbols)
    {
        var bytes = new List<byte>();
        int bitBuffer = 0, bitCount = 0, codeSize = 9, maxCode = 511, next = 258;
        bool clear = false;
        var table = new Dictionary<int, int>();
        Action<int> emit = code =>
        {
            bitBuffer |= code << bitCount; bitCount += codeSize;
            while (bitCount >= 8) { bytes.Add((byte)bitBuffer); bitBuffer >>= 8; bitCount -= 8; }
            if (clear) { codeSize = 9; maxCode = 511; clear = false; }
            else if (next > maxCode) { codeSize++; maxCode = codeSize == 12 ? 4096 : (1 << codeSize) - 1; }
        };
        emit(256);
        int prefix = symbols.Length > 0 ? symbols[0] : 0;
        for (int i = 1; i < symbols.Length; i++)
        {
            int key = prefix << 8 | symbols[i], code;
            if (table.TryGetValue(key, out code)) { prefix = code; continue; }
            emit(prefix);
            prefix = symbols[i];
            if (next < 4096) table[key] = next++;
            else { table.Clear(); next = 258; clear = true; emit(256); }
        }
        emit(prefix);
        emit(257);
        if (bitCount > 0) bytes.Add((byte)bitBuffer);
        return bytes.ToArray();
    }
}
