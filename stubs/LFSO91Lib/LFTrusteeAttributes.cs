// Stand-in for the repository's older COM API (LFSO91Lib): the LFTrusteeAttributes object with the members that 015 calls
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess;

namespace LFSO91Lib
{
    /// <summary>
    /// One section of a trustee's attributes (the names starting with a prefix), read from the
    /// repository store; changes are written by Update, which then reads the section again.
    /// </summary>
    public partial class LFTrusteeAttributes
    {
        readonly Session m_session;
        readonly string m_sid;
        readonly string m_prefix;
        Dictionary<string, string> m_values;
        readonly Dictionary<string, string> m_changes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal LFTrusteeAttributes(Session session, string sid, string prefix)
        {
            m_session = session;
            m_sid = sid;
            m_prefix = prefix ?? "";
            Load();
        }

        TrusteeAttributeCollection Stored()
        {
            return Trustee.GetAttributes(new AccountReference(new SecurityIdentifier(m_sid), m_session), m_session);
        }

        void Load()
        {
            m_values = Stored().Where(a => a.Key.StartsWith(m_prefix, StringComparison.OrdinalIgnoreCase))
                .ToDictionary(a => a.Key, a => a.Value, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>Writes the changes made since the last Update, then reads the section again.</summary>
        public void Update()
        {
            if (m_changes.Count > 0)
            {
                TrusteeAttributeCollection stored = Stored();
                foreach (KeyValuePair<string, string> change in m_changes)
                {
                    if (change.Value == null)
                        stored.Remove(change.Key);
                    else
                        stored[change.Key] = change.Value;
                }
                stored.Save();
                m_changes.Clear();
            }
            Load();
        }
        public bool HasAttribute(string p0)
        {
            return m_values.ContainsKey(p0);
        }
        public string GetAttribute(string p0)
        {
            string value;
            return m_values.TryGetValue(p0, out value) ? value : null;
        }
        /// <summary>Sets an attribute (null removes it) until Update writes it.</summary>
        public void PutAttribute(string p0, string p1)
        {
            if (p1 == null)
                m_values.Remove(p0);
            else
                m_values[p0] = p1;
            m_changes[p0] = p1;
        }
        public void RemoveAttribute(string p0)
        {
            PutAttribute(p0, null);
        }
        public int AttributeCount
        {
            get { return m_values.Count; }
        }
        /// <summary>The name of the attribute at a one-based position.</summary>
        public string get_AttributeName(int p0)
        {
            return m_values.Keys.ElementAt(p0 - 1);
        }
    }
}
