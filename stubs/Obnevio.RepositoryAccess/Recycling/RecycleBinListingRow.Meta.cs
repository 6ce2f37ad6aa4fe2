// Stand-in for the repository client SDK: recycle bin rows named by the web app (restore, purge) without a listing.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class RecycleBinListingRow
    {
        /// <summary>The row of the deleted entry with this id (the store keeps entries only, no pages or electronic files).</summary>
        public static RecycleBinListingRow ConstructRow(int id, long documentId, RecycleBinObjectType objectType, ISession session)
        {
            Session s = Entries.Of(session);
            if (objectType != RecycleBinObjectType.Entry)
                throw new ObjectNotFoundException("Recycle bin item " + id + " not found: the recycle bin holds entries only.");
            return s.Store.Read(data =>
            {
                RecycledRecord r = data.RecycleBin.FirstOrDefault(x => x.EntryId == id);
                if (r == null)
                    throw new ObjectNotFoundException("Recycle bin item " + id + " not found.");
                return new RecycleBinListingRow(s, r, Entries.AccountName(data, r.DeleterSid));
            });
        }

        public LongOperation RestorePageAsync(string path, PageRestoreOption option)
        {
            throw new NotSupportedException("The repository store stand-in keeps no deleted pages.");
        }

        public LongOperation RestorePageAsync(string path, PageRestoreOption option, long location)
        {
            throw new NotSupportedException("The repository store stand-in keeps no deleted pages.");
        }
    }
}
