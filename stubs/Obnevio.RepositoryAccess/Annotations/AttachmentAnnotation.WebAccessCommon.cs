// Stand-in for the repository client SDK: reading the file of an attachment annotation.
using System.IO;

namespace Obnevio.RepositoryAccess
{
    public partial class AttachmentAnnotation
    {
        internal byte[] Data { get; set; }

        /// <summary>The attached file's content.</summary>
        public ObnevioReadStream GetAttachmentReader()
        {
            return new ObnevioReadStream(Data ?? new byte[0]);
        }
    }
}
