// Stand-in for Unity's scripting API: Texture2D.GetPixel, EncodeToPNG and LoadImage, writing and reading real
// 8-bit RGB/RGBA PNG files (rows bottom-up in the texture, top-down in the file, as in Unity).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public partial class Texture2D
    {
        /// <summary>
        /// Coordinates out of range are always clamped to the edge here, whereas Unity clamps or
        /// repeats them by the texture's wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return m_pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = m_pixels[y * width + x];
                    foreach (float f in new[] { c.r, c.g, c.b, c.a }) raw.WriteByte((byte)Mathf.Clamp((int)Math.Round(f * 255f), 0, 255));
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, width); BigEndian(header, 4, height);
            header[8] = 8; header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", ZLibCompress(raw.ToArray()));
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>Replaces the texture's size and pixels with the PNG's; false when the bytes are not a PNG this reads.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only 8-bit, non-interlaced RGB or RGBA PNGs are read here, and anything else gives
            // false; Unity's LoadImage also reads JPG and the other PNG colour types.
            try
            {
                if (data.Length < 8 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
                int w = 0, h = 0, type = 0, pos = 8;
                var idat = new MemoryStream();
                while (pos + 8 <= data.Length)
                {
                    int length = ReadBigEndian(data, pos);
                    string name = Encoding.ASCII.GetString(data, pos + 4, 4);
                    if (name == "IHDR")
                    {
                        w = ReadBigEndian(data, pos + 8); h = ReadBigEndian(data, pos + 12); type = data[pos + 17];
                        if (data[pos + 16] != 8 || (type != 2 && type != 6) || data[pos + 20] != 0) return false;
                    }
                    else if (name == "IDAT") idat.Write(data, pos + 8, length);
                    pos += 12 + length;
                }
                int bpp = type == 6 ? 4 : 3, stride = w * bpp;
                var raw = new MemoryStream();
                using (var z = new ZLibStream(new MemoryStream(idat.ToArray()), CompressionMode.Decompress)) z.CopyTo(raw);
                byte[] bytes = raw.ToArray(), prior = new byte[stride], row = new byte[stride];
                Allocate(w, h);
                for (int r = 0; r < h; r++)
                {
                    int filter = bytes[r * (stride + 1)];
                    for (int i = 0; i < stride; i++)
                    {
                        int a = i >= bpp ? row[i - bpp] : 0, b = prior[i], c = i >= bpp ? prior[i - bpp] : 0;
                        int v = bytes[r * (stride + 1) + 1 + i];
                        int p = a + b - c, pa = Math.Abs(p - a), pb = Math.Abs(p - b), pc = Math.Abs(p - c);
                        int add = filter == 1 ? a : filter == 2 ? b : filter == 3 ? (a + b) / 2 : filter == 4 ? (pa <= pb && pa <= pc ? a : pb <= pc ? b : c) : 0;
                        row[i] = (byte)(v + add);
                    }
                    for (int x = 0; x < w; x++)
                        m_pixels[(h - 1 - r) * w + x] = new Color(row[x * bpp] / 255f, row[x * bpp + 1] / 255f, row[x * bpp + 2] / 255f, bpp == 4 ? row[x * bpp + 3] / 255f : 1f);
                    Array.Copy(row, prior, stride);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static byte[] ZLibCompress(byte[] data)
        {
            var output = new MemoryStream();
            using (var z = new ZLibStream(output, CompressionLevel.Optimal, true)) z.Write(data, 0, data.Length);
            return output.ToArray();
        }

        static void Chunk(Stream png, string name, byte[] body)
        {
            var head = new byte[8];
            BigEndian(head, 0, body.Length);
            Encoding.ASCII.GetBytes(name, 0, 4, head, 4);
            png.Write(head, 0, 8);
            png.Write(body, 0, body.Length);
            var crc = new byte[4];
            BigEndian(crc, 0, (int)Crc(head, body));
            png.Write(crc, 0, 4);
        }

        static uint Crc(byte[] head, byte[] body)
        {
            uint crc = 0xffffffff;
            for (int i = 4; i < 8 + body.Length; i++)
            {
                crc ^= i < 8 ? head[i] : body[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            return crc ^ 0xffffffff;
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static int ReadBigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }
}
