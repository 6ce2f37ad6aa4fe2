// Stand-in for the repository client SDK: pages copied or moved from one document to another.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        /// <summary>Appends copies of the pages (image and text) to the end of the target document, in page order.</summary>
        public void CopyPagesTo(PageSet pages, DocumentInfo target)
        {
            int id = Id, targetId = target.Id;
            List<KeyValuePair<int, int>> copied = Session.Store.Write(data =>
            {
                EntryRecord source = Entries.Get(data, id);
                Entries.Demand(data, Session, source, EntryRights.Rea);
                EntryRecord dest = Entries.Get(data, targetId);
                Entries.Demand(data, Session, dest, EntryRights.ADa);
                CheckLock(data, dest);
                var pairs = new List<KeyValuePair<int, int>>();
                foreach (PageRecord p in source.Pages.Where(p => pages.Contains(p.PageNumber)).OrderBy(p => p.PageNumber).ToList())
                {
                    var copy = new PageRecord { PageId = data.NextId++, PageNumber = dest.Pages.Count + 1, HasImage = p.HasImage, HasText = p.HasText, ImageSize = p.ImageSize, ImageExtension = p.ImageExtension, Width = p.Width, Height = p.Height };
                    dest.Pages.Add(copy);
                    pairs.Add(new KeyValuePair<int, int>(p.PageId, copy.PageId));
                }
                dest.Modified = DateTime.UtcNow;
                return pairs;
            });
            foreach (KeyValuePair<int, int> pair in copied)
            {
                foreach (string kind in new[] { ".img", ".txt" })
                {
                    string from = System.IO.Path.Combine(Session.Store.ContentFolder(id), "p" + pair.Key + kind);
                    if (File.Exists(from))
                        File.Copy(from, Session.Store.ContentPath(targetId, "p" + pair.Value + kind), true);
                }
            }
            target.Refresh();
            Session.Store.Audit(Session.UserName, "CopyPages", targetId, copied.Count.ToString());
        }

        /// <summary>Copies the pages to the end of the target document and removes them from this one.</summary>
        public void MovePagesTo(PageSet pages, DocumentInfo target)
        {
            CopyPagesTo(pages, target);
            DeletePages(pages);
        }
    }
}
