// Stand-in for the repository client SDK: one entry of a user area, with a text of its own (Data).
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class UserAreaEntryInfo
    {
        private readonly UserAreaInfo m_area;
        private readonly int m_entryId;

        internal UserAreaEntryInfo(UserAreaInfo area, int entryId)
        {
            m_area = area;
            m_entryId = entryId;
            Data = m_area.Session.Store.Read(data =>
            {
                Dictionary<int, string> values;
                string value;
                return data.UserAreaData.TryGetValue(m_area.AreaKey(data), out values) && values.TryGetValue(entryId, out value) ? value : null;
            });
        }

        public int EntryId { get { return m_entryId; } }
        public string Data { get; set; }

        public void Save()
        {
            string value = Data;
            m_area.Session.Store.Write(data =>
            {
                Dictionary<int, string> values;
                string key = m_area.AreaKey(data);
                if (!data.UserAreaData.TryGetValue(key, out values))
                    data.UserAreaData[key] = values = new Dictionary<int, string>();
                values[m_entryId] = value;
            });
        }

        /// <summary>Moves the entry to the end of the area's list.</summary>
        public void MoveToBottom()
        {
            m_area.Session.Store.Write(data =>
            {
                List<int> ids;
                if (data.UserAreas.TryGetValue(m_area.AreaKey(data), out ids) && ids.Remove(m_entryId))
                    ids.Add(m_entryId);
            });
        }
    }
}
