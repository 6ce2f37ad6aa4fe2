// Stand-in for the repository client SDK: reverting a document to a kept version (its pages, electronic file and field values).
using System;
using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentInfo
    {
        /// <summary>
        /// Makes the version's contents the document's; refused when the document has field values
        /// the version lacks, unless OverrideFieldLoss is given. Needs the right to change the
        /// contents, and the check-out when another account holds it.
        /// </summary>
        public void Revert(int version, RevertOptions options)
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.MCn);
                CheckLock(data, e);
                VersionRecord v = e.Versions.FirstOrDefault(x => x.Version == version);
                if (v == null)
                    throw new ObjectNotFoundException("Version " + version + " not found.");
                if ((options & RevertOptions.OverrideFieldLoss) == 0 && e.Fields.Keys.Any(k => !v.Fields.ContainsKey(k)))
                    throw new ObnevioRepositoryException("Reverting to version " + version + " loses field values.", 9045);
                string dir = Session.Store.ContentPath(id, "v" + version);
                e.Pages = v.Pages.Select(p => new PageRecord { PageId = p.PageId, PageNumber = p.PageNumber, HasImage = p.HasImage, HasText = p.HasText, ImageSize = p.ImageSize, ImageExtension = p.ImageExtension, Width = p.Width, Height = p.Height }).ToList();
                foreach (PageRecord p in e.Pages)
                {
                    foreach (string ext in new[] { ".img", ".txt" })
                    {
                        string src = System.IO.Path.Combine(dir, "p" + p.PageId + ext);
                        if (File.Exists(src))
                            File.Copy(src, Session.Store.ContentPath(id, "p" + p.PageId + ext), true);
                    }
                }
                e.Edoc = v.Edoc;
                string edoc = System.IO.Path.Combine(dir, "edoc.bin");
                if (e.Edoc != null && File.Exists(edoc))
                    File.Copy(edoc, Session.Store.ContentPath(id, "edoc.bin"), true);
                e.Fields = v.Fields.ToDictionary(kv => kv.Key, kv => kv.Value.ToList());
                e.Modified = DateTime.UtcNow;
            });
            Refresh();
            Session.Store.Audit(Session.UserName, "Revert", id, version.ToString());
        }
    }
}
