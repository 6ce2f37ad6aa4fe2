// Stand-in for the repository client SDK: the stream an electronic file is read through, which checks it against its stored checksum.
using System.IO;
using System.Security.Cryptography;

namespace Obnevio.RepositoryAccess
{
    /// <summary>
    /// A read-only stream over the content. ComputedChecksum (MD5, hex) is known once the content
    /// has been read to its end; StoredChecksum is the one the store keeps, null when it keeps none.
    /// </summary>
    public class ObnevioReadStream : MemoryStream
    {
        private readonly byte[] m_content;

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
    }
}
