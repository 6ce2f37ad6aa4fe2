// Stand-in for the repository client SDK: a kept version of a document, readable like the document itself.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentVersion : IDocumentVersion, IDocumentContents
    {
        readonly DocumentInfo m_document;
        readonly VersionRecord m_version;

        internal DocumentVersion(DocumentInfo document, VersionRecord version)
        {
            m_document = document;
            m_version = version;
        }

        public DocumentInfo Document { get { return m_document; } }

        public int Version { get { return m_version.Version; } }

        public DateTime CreationTime { get { return m_version.Created; } }

        public string Comment
        {
            get { return m_version.Comment; }
            set
            {
                string comment = value ?? "";
                int id = m_document.Id, number = m_version.Version;
                m_document.Session.Store.Write(data => { VersionRecord v = Entries.Get(data, id).Versions.FirstOrDefault(x => x.Version == number); if (v != null) v.Comment = comment; });
                m_version.Comment = comment;
            }
        }

        public string Creator { get { return m_document.Session.Store.Read(data => Entries.AccountName(data, m_version.CreatorSid)); } }

        public string Name { get { return m_version.Name; } }

        public string Extension { get { return m_version.Edoc != null ? m_version.Edoc.Extension : ""; } }

        public DocumentStatistics GetStatistics()
        {
            return new DocumentStatistics(m_version.Pages, m_version.Edoc) { ElecDocumentPath = m_version.Edoc != null ? System.IO.Path.Combine(m_document.Session.Store.ContentFolder(m_document.Id), "v" + m_version.Version, "edoc.bin") : "" };
        }

        public IEnumerable<PageInfo> GetPageInfos()
        {
            return m_version.Pages.Select(p => new PageInfo(m_document, p, "v" + m_version.Version)).ToList();
        }

        public Stream ReadEdoc(out string mimeType)
        {
            if (m_version.Edoc == null)
                throw new ObjectNotFoundException("The version has no electronic file.");
            mimeType = m_version.Edoc.MimeType;
            string path = Path.Combine(m_document.Session.Store.ContentFolder(m_document.Id), "v" + m_version.Version, "edoc.bin");
            return new ObnevioReadStream(File.ReadAllBytes(path), null);
        }
    }
}
