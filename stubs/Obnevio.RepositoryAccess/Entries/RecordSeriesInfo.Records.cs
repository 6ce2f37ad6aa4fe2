// Stand-in for the repository client SDK: a record series' code, description and records management properties.
using Obnevio.RepositoryAccess.Records;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class RecordSeriesInfo
    {
        private string m_newCode;
        private string m_newComment;

        public RecordSeriesProperties GetSeriesProperties()
        {
            return Session.Store.Read(data => new RecordSeriesProperties(Session, RecordRules.Require(data, Id, RmEntryRecord.Series)));
        }

        /// <summary>The series code (saved by Save).</summary>
        public string Code
        {
            get { return m_newCode ?? Session.Store.Read(data => RecordRules.Require(data, Id, RmEntryRecord.Series).Code); }
            set { m_newCode = value ?? ""; }
        }

        /// <summary>The series description (saved by Save).</summary>
        public new string Comment
        {
            get { return m_newComment ?? base.Comment; }
            set { m_newComment = value ?? ""; }
        }

        public void Unlock()
        {
            int id = Id;
            Session.Store.Write(data => { EntryRecord e = Entries.Get(data, id); e.LockOwnerSid = null; e.LockToken = null; });
        }

        /// <summary>Renames the series at once.</summary>
        public void RenameTo(string name)
        {
            Name = name;
            base.Save();
        }

        /// <summary>Writes the changed name, code and description.</summary>
        public new void Save()
        {
            int id = Id;
            Session.Store.Write(data =>
            {
                EntryRecord e = Entries.Get(data, id);
                Entries.Demand(data, Session, e, EntryRights.WMe);
                if (m_newCode != null)
                    RecordRules.Require(data, id, RmEntryRecord.Series).Code = m_newCode;
                if (m_newComment != null)
                    e.Comment = m_newComment;
            });
            m_newCode = null;
            m_newComment = null;
            base.Save();
        }
    }
}
