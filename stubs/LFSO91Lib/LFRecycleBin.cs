// Stand-in for the repository's older COM API (LFSO91Lib): the LFRecycleBin object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFRecycleBin : ILFRecycleBin
    {
        readonly LFDatabase m_database;

        internal LFRecycleBin(LFDatabase database)
        {
            m_database = database;
        }

        /// <summary>Puts the deleted entry back at its full path (the folder of that path), or where it was when the path is empty.</summary>
        public void RestoreByID(int p0, string p1)
        {
            Obnevio.RepositoryAccess.Session session = m_database.Session;
            int recycleId = session.Store.Read(data =>
            {
                Obnevio.RepositoryAccess.Store.RecycledRecord r = System.Linq.Enumerable.LastOrDefault(data.RecycleBin, x => x.EntryId == p0);
                if (r == null)
                    throw new Obnevio.RepositoryAccess.ObjectNotFoundException("Entry " + p0 + " is not in the recycle bin.");
                return r.Id;
            });
            string folder = string.IsNullOrEmpty(p1) ? "" : p1.Substring(0, System.Math.Max(p1.TrimEnd('\\').LastIndexOf('\\'), 0));
            Obnevio.RepositoryAccess.RecycleBin.Restore(session, recycleId, folder.Length == 0 && !string.IsNullOrEmpty(p1) ? "\\" : folder);
        }
        public LFRecycleBinListing GetListing(int p0, Recycle_Bin_Column p1, Sort_Direction p2)
        {
            throw new System.NotSupportedException("LFRecycleBin.GetListing is not kept by the repository store stand-in.");
        }
    }
}
