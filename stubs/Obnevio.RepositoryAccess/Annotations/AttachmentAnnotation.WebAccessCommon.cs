// Stand-in for the repository client SDK: reading the file of an attachment annotation.
using System.IO;

namespace Obnevio.RepositoryAccess
{
    public partial class AttachmentAnnotation
    {
        internal byte[] Data { get; set; }

        /// <summary>The attached file's content.</summary>
        public Stream GetAttachmentReader()
        {
            return new MemoryStream(Data ?? new byte[0], false);
        }
    }
}
