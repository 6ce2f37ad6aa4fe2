// Stand-in for the repository client SDK: an entry locked for editing, and its template set while its fields stay or go.
using System;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class EntryInfo
    {
        /// <summary>
        /// Fails when another account has the document checked out; the store keeps no session
        /// locks besides check-outs (and none on folders), so there is nothing else to take.
        /// </summary>
        public void Lock(LockType type)
        {
            DocumentInfo document = this as DocumentInfo;
            if (document != null)
                document.LockWithCheck(type);
        }

        /// <summary>Gives the entry a template when Save is called; removeOtherFields also drops the values of fields not in it.</summary>
        public void SetTemplate(string templateName, bool removeOtherFields)
        {
            SetTemplate(templateName);
            if (removeOtherFields)
            {
                TemplateInfo template = string.IsNullOrEmpty(templateName) ? null : Template.GetInfo(templateName, m_session);
                FieldValueCollection values = GetFieldValues();
                foreach (string name in values.FieldNames.ToList())
                    if (template == null || !template.Fields.Any(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)))
                        values[name] = null;
                SetFieldValues(values);
            }
        }
    }
}
