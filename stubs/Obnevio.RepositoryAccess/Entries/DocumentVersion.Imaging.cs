// Stand-in for the repository client SDK: a kept version's electronic file (type, size, time) and reading part of it.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentVersion
    {
        public ObnevioReadStream ReadEdoc(StreamRange range, out string mimeType)
        {
            using (System.IO.MemoryStream all = (System.IO.MemoryStream)ReadEdoc(out mimeType))
                return ObnevioReadStream.Of(all.ToArray(), range);
        }

        public string MimeType
        {
            get { return m_version.Edoc != null ? m_version.Edoc.MimeType : ""; }
        }

        public long ElecDocumentSize
        {
            get { return m_version.Edoc != null ? m_version.Edoc.Size : 0; }
        }

        public DateTime ElecDocumentLastModifiedUtc
        {
            get { return m_version.Edoc != null ? DateTime.SpecifyKind(m_version.Edoc.Modified, DateTimeKind.Utc) : DateTime.MinValue; }
        }
    }
}
