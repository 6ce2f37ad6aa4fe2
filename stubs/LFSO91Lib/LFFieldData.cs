// Stand-in for the repository's older COM API (LFSO91Lib): an entry's template and field values, read from the store and written back by Update.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LFSO91Lib
{
    public partial class LFFieldData : ILFFieldData
    {
        readonly LFEntry m_entry;
        readonly Obnevio.RepositoryAccess.FieldValueCollection m_values;
        LFTemplate m_template;
        bool m_templateChanged;

        public LFFieldData()
        {
            m_values = new Obnevio.RepositoryAccess.FieldValueCollection();
        }

        internal LFFieldData(LFEntry entry)
        {
            m_entry = entry;
            Obnevio.RepositoryAccess.EntryInfo info = entry.Info;
            m_values = info.GetFieldValues();
            m_template = info.TemplateId == 0 ? null : entry.Database.GetTemplateByID(info.TemplateId);
        }

        public LFDatabase Database
        {
            get { return m_entry == null ? null : m_entry.Database; }
        }

        /// <summary>The template; a new one (or null) is written by Update.</summary>
        public LFTemplate Template
        {
            get { return m_template; }
            set
            {
                m_template = value;
                m_templateChanged = true;
            }
        }

        IEnumerable<LFTemplateField> TemplateFields
        {
            get { return m_template == null ? Enumerable.Empty<LFTemplateField>() : m_template.Items.Cast<LFTemplateField>(); }
        }

        /// <summary>Fields with a value that are not in the template.</summary>
        List<string> SupplementalNames
        {
            get { return m_values.FieldNames.Where(n => !TemplateFields.Any(f => string.Equals(f.Name, n, StringComparison.OrdinalIgnoreCase))).ToList(); }
        }

        List<string> AllNames
        {
            get { return TemplateFields.Select(f => f.Name).Concat(SupplementalNames).ToList(); }
        }

        public int FieldCount
        {
            get { return AllNames.Count; }
        }

        public int SupplementalFieldCount
        {
            get { return SupplementalNames.Count; }
        }

        public string get_FieldName(int p0)
        {
            return AllNames[p0 - 1];
        }

        public bool get_IsSupplementalField(string p0)
        {
            return SupplementalNames.Contains(p0, StringComparer.OrdinalIgnoreCase);
        }

        public LFTemplateField get_SupplementalField(int p0)
        {
            return get_FieldObject(SupplementalNames[p0 - 1]);
        }

        public LFTemplateField get_FieldObject(string p0)
        {
            LFTemplateField field = TemplateFields.FirstOrDefault(f => string.Equals(f.Name, p0, StringComparison.OrdinalIgnoreCase));
            if (field != null)
                return field;
            if (m_entry == null)
                throw new Obnevio.RepositoryAccess.ObjectNotFoundException("Field " + p0 + " not found.");
            return m_entry.Database.GetTemplateFieldByName(p0);
        }

        public LFTemplateField get_FieldObjectByIndex(int p0)
        {
            return get_FieldObject(get_FieldName(p0));
        }

        public Field_Type get_FieldType(string p0)
        {
            return get_FieldObject(p0).Type;
        }

        public Field_Type get_FieldTypeByIndex(int p0)
        {
            return get_FieldObjectByIndex(p0).Type;
        }

        /// <summary>The value of a field by name (or one-based index); null when it has none.</summary>
        public object get_Field(object p0)
        {
            return p0 is int ? get_FieldByIndex((int)p0) : m_values[Convert.ToString(p0)];
        }

        public object get_FieldByIndex(int p0)
        {
            return m_values[get_FieldName(p0)];
        }

        public object get_FieldByObject(LFTemplateField p0)
        {
            return m_values[p0.Name];
        }

        public string get_FieldAsString(string p0)
        {
            return AsString(m_values[p0]);
        }

        public object get_FieldByIndexAsString(int p0)
        {
            return AsString(get_FieldByIndex(p0));
        }

        static string AsString(object value)
        {
            var many = value as System.Collections.IEnumerable;
            if (many != null && !(value is string))
                return string.Join("; ", many.Cast<object>().Select(v => Convert.ToString(v)));
            return value == null ? "" : Convert.ToString(value);
        }

        public void set_Field(object p0, object p1)
        {
            m_values[p0 is int ? get_FieldName((int)p0) : Convert.ToString(p0)] = p1;
        }

        public void set_FieldByObject(LFTemplateField p0, object p1)
        {
            m_values[p0.Name] = p1;
        }

        /// <summary>Adds a value to a multi-value field.</summary>
        public void AppendValue(string p0, string p1)
        {
            object current = m_values[p0];
            var values = new List<object>();
            if (current is object[])
                values.AddRange((object[])current);
            else if (current != null)
                values.Add(current);
            values.Add(p1);
            m_values[p0] = values.ToArray();
        }

        public void RemoveField(object p0)
        {
            m_values.Remove(p0 is int ? get_FieldName((int)p0) : Convert.ToString(p0));
        }

        /// <summary>Writes the template and the field values to the entry.</summary>
        public void Update()
        {
            if (m_entry == null)
                throw new InvalidOperationException("The field data belongs to no entry.");
            Obnevio.RepositoryAccess.EntryInfo info = m_entry.Info;
            if (m_templateChanged)
                info.SetTemplate(m_template == null ? null : m_template.Name);
            info.SetFieldValues(m_values);
            info.Save();
            m_templateChanged = false;
        }
    }
}
