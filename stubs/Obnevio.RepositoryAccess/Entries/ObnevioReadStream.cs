// Stand-in for the repository client SDK: the read stream of stored content (an electronic file, an attachment).
using System.IO;

namespace Obnevio.RepositoryAccess
{
    /// <summary>Content read from the repository, held in memory once read.</summary>
    public class ObnevioReadStream : MemoryStream
    {
        internal ObnevioReadStream(byte[] content)
            : base(content, false)
        {
        }

        /// <summary>The part of content that range names (all of it without a range).</summary>
        internal static ObnevioReadStream Of(byte[] content, StreamRange range)
        {
            if (range == null)
                return new ObnevioReadStream(content);
            long start = System.Math.Min(System.Math.Max(0, range.Start), content.Length);
            long length = range.Length < 0 ? content.Length - start : System.Math.Min(range.Length, content.Length - start);
            byte[] part = new byte[length];
            System.Array.Copy(content, start, part, 0, length);
            return new ObnevioReadStream(part);
        }
    }
}
