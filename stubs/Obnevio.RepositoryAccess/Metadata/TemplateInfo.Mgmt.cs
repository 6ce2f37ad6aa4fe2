// Stand-in for the repository client SDK: a template's per-field flags (kept by template and field name) and saving a template read from the repository.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class TemplateInfo : ITemplateInfo
    {
        private readonly Dictionary<string, int> m_flagChanges = new Dictionary<string, int>();

        /// <summary>The session the template was read through.</summary>
        internal Session Session { get; set; }

        public int GetFieldLocalFlags(string fieldName)
        {
            int flags;
            if (m_flagChanges.TryGetValue(fieldName, out flags))
                return flags;
            string key = Id + "/" + fieldName;
            return Session == null ? 0 : Session.Store.Read(data => data.TemplateFieldFlags.TryGetValue(key, out flags) ? flags : 0);
        }

        public void SetFieldLocalFlags(string fieldName, int flags)
        {
            m_flagChanges[fieldName] = flags;
        }

        /// <summary>Writes the template and its changed field flags.</summary>
        public void Save()
        {
            Template.Update(this, Session);
            int id = Id;
            Session.Store.Write(data =>
            {
                foreach (KeyValuePair<string, int> change in m_flagChanges)
                    data.TemplateFieldFlags[id + "/" + change.Key] = change.Value;
            });
            m_flagChanges.Clear();
        }
    }
}
