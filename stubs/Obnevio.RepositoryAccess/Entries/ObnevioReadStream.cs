// Stand-in for the repository client SDK: the read stream of stored content (an electronic file, an attachment), which checks it against its stored checksum.
using System.IO;
using System.Security.Cryptography;

namespace Obnevio.RepositoryAccess
{
    /// <summary>
    /// Content read from the repository, held in memory once read. ComputedChecksum (MD5, hex) is
    /// that of the content; StoredChecksum is the one the store keeps, null when it keeps none.
    /// </summary>
    public class ObnevioReadStream : MemoryStream
    {
        private readonly byte[] m_content;

        internal ObnevioReadStream(byte[] content)
            : this(content, null)
        {
        }

        public ObnevioReadStream(byte[] content, string storedChecksum)
            : base(content, false)
        {
            m_content = content;
            StoredChecksum = storedChecksum;
        }

        public string StoredChecksum { get; private set; }

        public string ComputedChecksum
        {
            get
            {
                using (MD5 md5 = MD5.Create())
                {
                    return System.BitConverter.ToString(md5.ComputeHash(m_content)).Replace("-", "").ToLowerInvariant();
                }
            }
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
