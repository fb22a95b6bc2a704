/*
 * Inflates gzip data held in memory into a new byte array by copying the decompressing GZipStream
 * into a growing MemoryStream.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace Siesta.Client.Android
{
    internal static class GZipUtilities
    {
        public static byte[] Decompress(byte[] data)
        {
            using (var compressedStream = new MemoryStream(data))
            {
                using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                {
                    using (var resultStream = new MemoryStream())
                    {
                        zipStream.CopyTo(resultStream);
                        return resultStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Works like the other overload but decompresses only the first count bytes of data, so a
        /// buffer with unused space at its end can be passed as it is.
        /// </summary>
        public static byte[] Decompress(byte[] data, int count)
        {
            using (var compressedStream = new MemoryStream(data,0,count))
            {
                using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
                {
                    using (var resultStream = new MemoryStream())
                    {
                        zipStream.CopyTo(resultStream);
                        return resultStream.ToArray();
                    }
                }
            }
        }
    }
}
