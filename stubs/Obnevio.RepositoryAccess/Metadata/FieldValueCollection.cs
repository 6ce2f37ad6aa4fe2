// Stand-in for the repository client SDK: an entry's field values by field name (an object[] for a multi-value field).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class FieldValueCollection : IEnumerable<KeyValuePair<string, object>>
    {
        readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public FieldValueCollection()
        {
        }

        /// <summary>The value, or null when the field has none.</summary>
        public object this[string fieldName]
        {
            get
            {
                object v;
                return m_values.TryGetValue(fieldName, out v) ? v : null;
            }
            set { m_values[fieldName] = value; }
        }

        public void Add(string fieldName, object value)
        {
            m_values[fieldName] = value;
        }

        public bool Remove(string fieldName)
        {
            return m_values.Remove(fieldName);
        }

        public bool ContainsKey(string fieldName)
        {
            return m_values.ContainsKey(fieldName);
        }

        public int Count { get { return m_values.Count; } }

        public IEnumerable<string> FieldNames { get { return m_values.Keys; } }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            return m_values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal FieldValueCollection Clone()
        {
            var c = new FieldValueCollection();
            foreach (var kv in m_values)
                c.m_values[kv.Key] = kv.Value is object[] ? ((object[])kv.Value).Clone() : kv.Value;
            return c;
        }

        /// <summary>The values of the template's fields (null when empty) and of any other field set on the entry.</summary>
        internal static FieldValueCollection FromRecord(StoreData data, EntryRecord e)
        {
            var c = new FieldValueCollection();
            TemplateRecord t = data.Templates.FirstOrDefault(x => x.Id == e.TemplateId);
            var names = new List<string>();
            if (t != null)
                names.AddRange(t.FieldIds.Select(id => data.Fields.FirstOrDefault(f => f.Id == id)).Where(f => f != null).Select(f => f.Name));
            names.AddRange(e.Fields.Keys.Where(k => !names.Contains(k, StringComparer.OrdinalIgnoreCase)));
            foreach (string name in names)
            {
                FieldRecord f = data.Fields.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                List<object> stored;
                e.Fields.TryGetValue(f != null ? f.Name : name, out stored);
                object[] values = (stored ?? new List<object>()).Select(v => f != null ? Normalize(f, v) : v).ToArray();
                if (f != null && f.IsMultiValue)
                    c.m_values[name] = values;
                else
                    c.m_values[name] = values.Length > 0 ? values[0] : null;
            }
            return c;
        }

        /// <summary>Checks each value against its field definition and stores it on the entry.</summary>
        internal void ApplyTo(StoreData data, EntryRecord e)
        {
            foreach (var kv in m_values)
            {
                FieldRecord f = data.Fields.FirstOrDefault(x => string.Equals(x.Name, kv.Key, StringComparison.OrdinalIgnoreCase));
                if (f == null)
                    throw new ObjectNotFoundException("Field " + kv.Key + " not found.");
                object[] values = kv.Value == null ? new object[0] : kv.Value is object[] ? (object[])kv.Value : new[] { kv.Value };
                if (!f.IsMultiValue && values.Length > 1)
                    throw new ObnevioRepositoryException("Field " + f.Name + " holds one value.", 15);
                var list = values.Where(v => v != null && !(v is string && (string)v == "")).Select(v => Normalize(f, v)).ToList();
                if (f.Type == FieldType.String && list.Any(v => ((string)v).Length > f.Length))
                    throw new ObnevioRepositoryException("The value of field " + f.Name + " is too long.", 16);
                if (f.Type == FieldType.List && f.ListItems.Count > 0 && list.Any(v => !f.ListItems.Contains((string)v)))
                    throw new ObnevioRepositoryException("The value of field " + f.Name + " is not in its list.", 17);
                if (list.Count == 0)
                    e.Fields.Remove(f.Name);
                else
                    e.Fields[f.Name] = list;
            }
        }

        internal static object Normalize(FieldRecord f, object v)
        {
            if (v == null)
                return null;
            switch (f.Type)
            {
                case FieldType.LongInteger: return Convert.ToInt32(v, CultureInfo.InvariantCulture);
                case FieldType.ShortInteger: return Convert.ToInt16(v, CultureInfo.InvariantCulture);
                case FieldType.Number: return Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                case FieldType.Date:
                case FieldType.DateTime:
                case FieldType.Time:
                    return v is DateTime ? (DateTime)v : DateTime.Parse(Convert.ToString(v, CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
                default: return Convert.ToString(v, CultureInfo.InvariantCulture);
            }
        }
    }
}
