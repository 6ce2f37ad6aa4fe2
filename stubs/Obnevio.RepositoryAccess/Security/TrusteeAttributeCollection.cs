// Stand-in for the repository client SDK: the named text attributes of a trustee (user settings
// and the like); Save writes the changed collection back.
using System;
using System.Collections;
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public class TrusteeAttributeCollection : ObnevioObject, IDictionary<string, string>
    {
        private readonly Dictionary<string, string> m_values;
        [NonSerialized]
        private Session m_session;
        private readonly string m_sid;

        internal TrusteeAttributeCollection(Session session, string sid, Dictionary<string, string> values)
        {
            m_session = session;
            m_sid = sid;
            m_values = new Dictionary<string, string>(values, StringComparer.OrdinalIgnoreCase);
        }

        public override void Save()
        {
            string sid = m_sid;
            var values = new Dictionary<string, string>(m_values, StringComparer.OrdinalIgnoreCase);
            m_session.Store.Write(data => { data.TrusteeAttributes[sid] = values; });
        }

        public string this[string key]
        {
            get { string v; return m_values.TryGetValue(key, out v) ? v : null; }
            set { m_values[key] = value; }
        }

        public ICollection<string> Keys { get { return m_values.Keys; } }
        public ICollection<string> Values { get { return m_values.Values; } }
        public int Count { get { return m_values.Count; } }
        public bool IsReadOnly { get { return false; } }
        public void Add(string key, string value) { m_values.Add(key, value); }
        public void Add(KeyValuePair<string, string> item) { m_values[item.Key] = item.Value; }
        public bool ContainsKey(string key) { return m_values.ContainsKey(key); }
        public bool Contains(KeyValuePair<string, string> item) { return ((ICollection<KeyValuePair<string, string>>)m_values).Contains(item); }
        public bool Remove(string key) { return m_values.Remove(key); }
        public bool Remove(KeyValuePair<string, string> item) { return ((ICollection<KeyValuePair<string, string>>)m_values).Remove(item); }
        public bool TryGetValue(string key, out string value) { return m_values.TryGetValue(key, out value); }
        public void Clear() { m_values.Clear(); }
        public void CopyTo(KeyValuePair<string, string>[] array, int arrayIndex) { ((ICollection<KeyValuePair<string, string>>)m_values).CopyTo(array, arrayIndex); }
        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return m_values.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
