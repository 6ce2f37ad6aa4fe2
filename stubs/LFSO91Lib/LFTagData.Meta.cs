// Stand-in for the repository's older COM API (LFSO91Lib): an entry's tag data read from and saved to the store.
using System.Linq;

namespace LFSO91Lib
{
    public partial class LFTagData
    {
        private LFEntry m_entry;

        internal static LFTagData Of(LFEntry entry)
        {
            var data = new LFTagData { m_entry = entry };
            if (entry.m_database != null)
                foreach (var t in entry.Info.GetAssignedTags())
                    data.Items.Add(new LFTag { ID = t.TagId, Name = t.TagName, IsSecure = t.IsSecure });
            return data;
        }

        /// <summary>Assigns the added tags to the entry and unassigns the removed ones.</summary>
        private void SaveToEntry()
        {
            Obnevio.RepositoryAccess.EntryInfo info = m_entry.Info;
            var stored = info.GetAssignedTags().Select(t => t.TagId).ToList();
            var wanted = Items.Cast<LFTag>().Select(t => t.ID).ToList();
            foreach (int id in stored.Except(wanted))
                info.UnassignTag(id);
            foreach (int id in wanted.Except(stored))
                info.AssignTag(Obnevio.RepositoryAccess.Tag.GetInfo(id, m_entry.m_database.Session), "");
        }
    }
}
