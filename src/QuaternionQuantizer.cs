/*
 * Packs a unit rotation into a few bytes and unpacks it again. Each of x, y and z is mapped from
 * -1..1 onto an unsigned integer of its own bit width, followed by one bit for the sign of w.
 * Unpack rebuilds w from unit length. Both sides must use the same precisions.
 */
using System.Collections;
using UnityEngine;

public class QuaternionQuantizer
{
    public int XPrecision = 16;
    public int YPrecision = 16;
    public int ZPrecision = 16;

    public QuaternionQuantizer(int xPrecision, int yPrecision, int zPrecision)
    {
        XPrecision = xPrecision;
        YPrecision = yPrecision;
        ZPrecision = zPrecision;
    }

    public byte[] Pack(Quaternion rot)
    {
        int curPos = 0;
        // With the default 16 bits per axis this is 49 bits, which rounds up to 7 bytes below.
        int totalBits = 1 + XPrecision + YPrecision + ZPrecision;
        
        var bits = new BitArray(totalBits);

        WriteFloat(bits, rot.x, XPrecision, ref curPos);
        WriteFloat(bits, rot.y, YPrecision, ref curPos);
        WriteFloat(bits, rot.z, ZPrecision, ref curPos);
        WriteBits(bits, (rot.w >= 0f)?1:0, 1, ref curPos);

        var numBytes = (totalBits + 7)/8;
        var bytes = new byte[numBytes];

        bits.CopyTo(bytes, 0);

        return bytes;
    }

    public Quaternion Unpack(byte[] bytes, int offset = 0)
    {
        // offset counts bits, not bytes, because it indexes the BitArray directly.
        int curPos = offset;
        var bits = new BitArray(bytes);

        var rot = new Quaternion();

        rot.x = ReadFloat(bits, XPrecision, ref curPos);
        rot.y = ReadFloat(bits, YPrecision, ref curPos);
        rot.z = ReadFloat(bits, ZPrecision, ref curPos);

        rot.w = Mathf.Sqrt(1.0f - rot.x*rot.x - rot.y*rot.y - rot.z*rot.z) * (ReadBits(bits, 1, ref curPos) == 1 ? 1 : -1);

        return rot;
    }

    void WriteFloat(BitArray dst, float val, int nBits, ref int curPos)
    {
        var range = 1 << nBits;
        // With 16 bits the range is 65536: 0 maps to 32768, and 1.0 would give 65536, so it is
        // clamped to 65535.
        var mappedVal = Mathf.Clamp((int)((val*0.5f + 0.5f) * range), 0, range - 1);

        WriteBits(dst, mappedVal, nBits, ref curPos);
    }

    void WriteBits(BitArray dst, int val, int nBits, ref int curPos)
    {
        // Bits are stored lowest first; BitArray.CopyTo puts bit 0 in the lowest bit of byte 0.
        for (int i = 0; i < nBits; i++)
            dst[i + curPos] = (val & (1 << i)) > 0;

        curPos += nBits;
    }
    
    int ReadBits(BitArray src, int nBits, ref int curPos)
    {
        int sum = 0;
        for (int i = 0; i < nBits; i++)
            sum |= (src[i + curPos] ? 1 : 0) << i;
        
        curPos += nBits;

        return sum;
    }

    float ReadFloat(BitArray src, int nBits, ref int curPos)
    {
        var mappedVal = ReadBits(src, nBits, ref curPos);
        var range = 1 << nBits;
        // Reverses the mapping: 32768 out of 65536 gives 0, and 65535 gives about 0.99997.
        return Mathf.Clamp((((float)mappedVal/range) - 0.5f)*2.0f, -1.0f, 1.0f);
    }
}
