using System;

namespace Common
{
    public static class ByteArray
    {
        /// <summary>
        /// Copies count bytes; source and destination may be the same overlapping buffer.
        /// </summary>
        public static void Copy(byte[] src, int srcOffset, byte[] dst, int dstOffset, int count)
        {
            Buffer.BlockCopy(src, srcOffset, dst, dstOffset, count);
        }
    }
}
