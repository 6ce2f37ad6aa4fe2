// Stand-in for the repository client SDK: reading part of a document's electronic file, its change times and its check-out (persistent lock).
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        public ObnevioReadStream ReadEdoc(StreamRange range, out string mimeType)
        {
            using (System.IO.MemoryStream all = (System.IO.MemoryStream)ReadEdoc(out mimeType))
                return ObnevioReadStream.Of(all.ToArray(), range);
        }

        /// <summary>When the electronic file was last written (UTC).</summary>
        public DateTime ElecDocumentLastModifiedUtc
        {
            get { return Record.Edoc != null ? DateTime.SpecifyKind(Record.Edoc.Modified, DateTimeKind.Utc) : DateTime.MinValue; }
        }

        public DateTime LastModifiedTimeUtc
        {
            get { return DateTime.SpecifyKind(Record.Modified, DateTimeKind.Utc); }
        }



        /// <summary>Checks the document out with a comment (the check-out's note, such as an editor's lock id).</summary>
        public void CheckOut(string comment)
        {
            CheckOut();
            ChangeCheckOutComment(comment);
        }

        /// <summary>The comment of the document's check-out, or null when it is not checked out.</summary>
        public string CheckOutComment
        {
            get { return IsPersistentlyLocked ? Record.LockComment ?? "" : null; }
        }

        /// <summary>Changes the comment of the session user's check-out of the document; with a comment the check-out is a persistent lock (as an editor's lock is).</summary>
        public void ChangeCheckOutComment(string comment)
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                Store.EntryRecord e = Store.Entries.Get(data, id);
                if (e.LockOwnerSid != Session.GetAccount(data).Sid)
                    throw new ObnevioRepositoryException("The document is not checked out by " + Session.UserName + ".", 14);
                e.LockComment = comment;
                e.LockPersistent = true;
            });
            Refresh();
        }

        /// <summary>The thumbnails of the pages (of those with an image), page by page.</summary>
        public PageThumbnailReader GetThumbnails(PageSet pages)
        {
            return new PageThumbnailReader(GetPageInfos(pages));
        }
    }
}
