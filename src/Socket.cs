/*
 * Frames messages for the socket protocol. Requests carry an 8-byte header of magic, seq, cmd and
 * size; replies carry a 6-byte header of seq, cmd and size. Each field is a 16-bit unsigned value
 * written little-endian by BinaryWriter, followed by size payload bytes. The Serialize methods
 * build frames and the Deserialize methods split them back, returning null when a buffer is too
 * short or disagrees with its header.
 */
using System.IO;
using System.Net.Sockets;

public class c2s
{
    public ushort magic;
    public ushort seq;
    public ushort cmd;
    public ushort size;
    public byte[] data;
}

public class s2c
{
    public ushort seq;
    public ushort cmd;
    public ushort size;
    public byte[] data;
}

public static class proto
{
    /// <summary>
    /// Builds a request frame; a null payload gives size 0 and a header-only frame. For example,
    /// cmd 5, seq 1 and a 3-byte payload yield 11 bytes: magic, 01 00, 05 00, 03 00, then the
    /// payload.
    /// </summary>
    public static byte[] SerializeC2S(ushort cmd, ushort seq, byte[] bytes)
    {
        c2s c2s = new c2s();
        c2s.magic = 13449;
        c2s.seq = seq;
        c2s.cmd = cmd;
        c2s.size = (ushort)(bytes != null ? bytes.Length : 0);

        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        bw.Write(c2s.magic);
        bw.Write(c2s.seq);
        bw.Write(c2s.cmd);
        bw.Write(c2s.size);
        if (bytes != null)
        {
            bw.Write(bytes);
        }

        return ms.ToArray();
    }

    public static byte[] SerializeS2C(ushort cmd, ushort seq, byte[] bytes)
    {
        s2c s2c = new s2c();
        s2c.seq = seq;
        s2c.cmd = cmd;
        s2c.size = (ushort)(bytes != null ? bytes.Length : 0);

        MemoryStream ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        bw.Write(s2c.seq);
        bw.Write(s2c.cmd);
        bw.Write(s2c.size);
        if (bytes != null)
        {
            bw.Write(bytes);
        }
        return ms.ToArray();
    }

    /// <summary>
    /// Accepts only a buffer of exactly 8 + size bytes; a shorter or longer one returns null, as
    /// does anything under 8 bytes.
    /// </summary>
    public static c2s DeserializeC2S(byte[] bytes)
    {
        c2s c2s = null;
        if (bytes != null && bytes.Length >= 8)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    c2s = new c2s();
                    c2s.magic = br.ReadUInt16();
                    c2s.seq = br.ReadUInt16();
                    c2s.cmd = br.ReadUInt16();
                    c2s.size = br.ReadUInt16();
                    if (bytes.Length == 8 + c2s.size)
                    {
                        c2s.data = br.ReadBytes(c2s.size);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
        return c2s;
    }

    /// <summary>
    /// len is the count of valid bytes, and bytes may be a larger receive buffer. At least 6 + size
    /// valid bytes are required, and anything after the payload is ignored; with len 20 and size 4,
    /// a 4-byte payload is returned and the other 10 bytes are dropped.
    /// </summary>
    public static s2c DeserializeS2C(byte[] bytes, int len)
    {
        s2c s2c = null;
        if (bytes != null && len >= 6)
        {
            using (MemoryStream ms = new MemoryStream(bytes))
            {
                using (BinaryReader br = new BinaryReader(ms))
                {
                    s2c = new s2c();
                    s2c.seq = br.ReadUInt16();
                    s2c.cmd = br.ReadUInt16();
                    s2c.size = br.ReadUInt16();
                    if (len >= 6 + s2c.size)
                    {
                        s2c.data = br.ReadBytes(s2c.size);
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }
        return s2c;
    }
}
