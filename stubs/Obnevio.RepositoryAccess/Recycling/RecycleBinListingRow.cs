// Stand-in for the repository client SDK: one deleted entry in the recycle bin.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class RecycleBinListingRow
    {
        readonly Session m_session;
        readonly RecycledRecord m_record;

        internal RecycleBinListingRow(Session session, RecycledRecord record, string deleterName)
        {
            m_session = session;
            m_record = record;
            DeleterName = deleterName;
        }

        public int Id { get { return m_record.Id; } }
        public int EntryId { get { return m_record.EntryId; } }
        public string EntryIdAsString { get { return m_record.EntryId.ToString(); } }
        public string Name { get { return m_record.Name; } }
        public EntryType EntryType { get { return m_record.EntryType; } }
        public RecycleBinObjectType ObjectType { get { return RecycleBinObjectType.Entry; } }
        public string ParentPath { get { return m_record.ParentPath; } }
        public int PageNumber { get { return 0; } }
        public string PageNumberAsString { get { return ""; } }
        public int PageCount { get { return m_record.PageCount; } }
        public string PageCountAsString { get { return m_record.PageCount.ToString(); } }
        public long FileSize { get { return m_record.FileSize; } }
        public string Extension { get { return m_record.Extension; } }
        public string DeleterName { get; private set; }
        public DateTime DeletedTime { get { return m_record.Deleted; } }
        public DateTime CreatedTime { get { return m_record.Created; } }

        /// <summary>Puts the entry back, into the folder at the path or, when it is empty, where it was.</summary>
        public LongOperation RestoreAsync(string path)
        {
            return new LongOperation(() => RecycleBin.Restore(m_session, m_record.Id, path));
        }

        public bool Purge()
        {
            RecycleBin.Purge(m_session, m_record.Id);
            return true;
        }
    }
}
