using System;
using System.IO;

namespace Obnevio.WebAccess.Common.Streaming
{
    internal static class StreamWrapperHelper
    {
        public const int ChunkSize = 65536;

        /// <summary>
        /// Hands the bytes from start to end (inclusive; -1 or Int64.MaxValue for the end of the
        /// content) to onChunk a chunk at a time, until onChunk answers false.
        /// </summary>
        public static void ReadStreamInChunks(IStream stream, long start, long end, Func<byte[], int, int, bool> onChunk)
        {
            long remaining = end < 0 || end == long.MaxValue ? long.MaxValue : end - start + 1;
            byte[] buffer = new byte[ChunkSize];
            using (Stream content = stream.Open(start, end))
            {
                while (remaining > 0)
                {
                    int read = content.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
                    if (read == 0 || !onChunk(buffer, 0, read))
                    {
                        return;
                    }
                    remaining -= read;
                }
            }
        }
    }
}
