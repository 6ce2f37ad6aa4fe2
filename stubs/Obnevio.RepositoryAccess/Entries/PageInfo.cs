// Stand-in for the repository client SDK: one page of a document, with its image and text.
using System;
using System.IO;
using System.Linq;
using System.Text;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class PageInfo
    {
        readonly DocumentInfo m_document;
        readonly PageRecord m_page;
        readonly string m_versionFolder;

        internal PageInfo(DocumentInfo document, PageRecord page, string versionFolder)
        {
            m_document = document;
            m_page = page;
            m_versionFolder = versionFolder;
        }

        public int Id { get { return m_page.PageId; } }

        public int PageNumber { get { return m_page.PageNumber; } }

        public bool HasImage { get { return m_page.HasImage; } }

        public bool HasText { get { return m_page.HasText; } }

        public long ImageDataSize { get { return m_page.ImageSize; } }

        public string ImageExtension { get { return m_page.ImageExtension; } }

        public int Width { get { return m_page.Width; } }

        public int Height { get { return m_page.Height; } }

        string PartPath(PagePart part)
        {
            string name = "p" + m_page.PageId + (part == PagePart.Text || part == PagePart.Location ? ".txt" : ".img");
            string folder = m_document.Session.Store.ContentFolder(m_document.Id);
            return m_versionFolder == null ? Path.Combine(folder, name) : Path.Combine(folder, m_versionFolder, name);
        }

        /// <summary>The page image (Normal), or its text (Text, Location).</summary>
        public Stream ReadPagePart(PagePart part)
        {
            if ((part == PagePart.Text || part == PagePart.Location) ? !m_page.HasText : !m_page.HasImage)
                return new MemoryStream(new byte[0], false);
            return new MemoryStream(File.ReadAllBytes(PartPath(part)), false);
        }

        public Stream ReadPagePart(PagePart part, LocationDataFormat format)
        {
            return ReadPagePart(part);
        }

        public string ReadTextData()
        {
            using (var reader = new StreamReader(ReadPagePart(PagePart.Text), Encoding.UTF8))
                return reader.ReadToEnd();
        }

        /// <summary>Returns a stream for the page image or text; it is stored when the stream is closed.</summary>
        public Stream WritePagePart(PagePart part, long length)
        {
            if (m_versionFolder != null)
                throw new InvalidOperationException("A kept version cannot be changed.");
            Session session = m_document.Session;
            int docId = m_document.Id, pageId = m_page.PageId;
            bool text = part == PagePart.Text || part == PagePart.Location;
            return new ContentWriteStream(bytes =>
            {
                session.Store.Write(data =>
                {
                    EntryRecord e = Entries.Get(data, docId);
                    Entries.Demand(data, session, e, EntryRights.MCn);
                    PageRecord p = e.Pages.FirstOrDefault(x => x.PageId == pageId);
                    if (p == null)
                        throw new ObjectNotFoundException("Page " + pageId + " not found.");
                    File.WriteAllBytes(session.Store.ContentPath(docId, "p" + pageId + (text ? ".txt" : ".img")), bytes);
                    if (text)
                        p.HasText = bytes.Length > 0;
                    else
                    {
                        p.HasImage = bytes.Length > 0;
                        p.ImageSize = bytes.Length;
                        p.ImageExtension = ImageKind(bytes);
                    }
                    e.Modified = DateTime.UtcNow;
                    m_page.HasText = p.HasText;
                    m_page.HasImage = p.HasImage;
                    m_page.ImageSize = p.ImageSize;
                    m_page.ImageExtension = p.ImageExtension;
                });
            });
        }

        public void WriteTextData(string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            using (Stream s = WritePagePart(PagePart.Text, bytes.Length))
                s.Write(bytes, 0, bytes.Length);
        }

        static string ImageKind(byte[] b)
        {
            if (b.Length > 3 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G') return "png";
            if (b.Length > 2 && b[0] == 0xFF && b[1] == 0xD8) return "jpg";
            if (b.Length > 3 && ((b[0] == 'I' && b[1] == 'I') || (b[0] == 'M' && b[1] == 'M'))) return "tif";
            if (b.Length > 1 && b[0] == 'B' && b[1] == 'M') return "bmp";
            if (b.Length > 2 && b[0] == 'G' && b[1] == 'I' && b[2] == 'F') return "gif";
            return "";
        }
    }
}
