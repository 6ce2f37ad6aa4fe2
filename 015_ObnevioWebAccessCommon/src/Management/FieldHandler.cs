using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Xml;
using Obnevio.RepositoryAccess;
using RepositoryField = Obnevio.RepositoryAccess.Field;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Field administration on the repository's field definitions. The repository keeps no access
    /// rights per field: whoever holds the template and field privilege has every field right, the
    /// others may read and set values.
    /// </summary>
    internal class FieldHandler : IField
    {
        private const WebFieldRights AllRights = WebFieldRights.ReadValue | WebFieldRights.SetValue | WebFieldRights.SetValueOnce
            | WebFieldRights.ModifyDefinition | WebFieldRights.Delete | WebFieldRights.ReadPermissions | WebFieldRights.ChangePermissions;

        private readonly WARepository m_repo;

        internal FieldHandler(WARepository repo)
        {
            m_repo = repo;
        }

        public WebField GetFieldByName(string name)
        {
            return ToWebField(RepositoryField.GetInfo(name, m_repo.Session), true);
        }

        public WebField[] GetAllFields(bool loadFullinfo)
        {
            return RepositoryField.EnumAll(m_repo.Session).OrderBy(f => f.Name, StringComparer.OrdinalIgnoreCase)
                .Select(f => ToWebField(f, loadFullinfo)).ToArray();
        }

        public WebField[] GetFieldsById(int[] ids, bool useSessionLocale)
        {
            return ids.Select(id => ToWebField(RepositoryField.GetInfo(id, m_repo.Session), true)).ToArray();
        }

        public WebField[] GetTemplateFields(int id)
        {
            return Template.GetInfo(id, m_repo.Session).Fields.Select(f => ToWebField(f, false)).ToArray();
        }

        public WebField EditField(WebField field, bool skipProperty)
        {
            FieldInfo info = RepositoryField.GetInfo(field.ID, m_repo.Session);
            Apply(field, info);
            return ToWebField(RepositoryField.Update(info, m_repo.Session), true);
        }

        public WebField CreateField(WebField field)
        {
            FieldInfo info = new FieldInfo();
            Apply(field, info);
            return ToWebField(RepositoryField.Create(info, true, m_repo.Session), true);
        }

        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict, Dictionary<string, object> inputFields)
        {
            throw new NotSupportedException("Importing field definitions is not offered by this repository.");
        }

        public void DeleteFields(string[] ids)
        {
            foreach (string id in ids)
                RepositoryField.Delete(int.Parse(id, CultureInfo.InvariantCulture), m_repo.Session);
        }

        /// <summary>The sample value as the format shows it, in the session's culture.</summary>
        public string GetFormatExample(WebFieldType type, string strSample, WebFieldFormat format, string customValue, string currency)
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            if (type == WebFieldType.Date || type == WebFieldType.DateTime || type == WebFieldType.Time)
            {
                DateTime value;
                if (!DateTime.TryParse(strSample, culture, DateTimeStyles.None, out value))
                    value = DateTime.Now;
                switch (format)
                {
                    case WebFieldFormat.ShortDate: return value.ToString("d", culture);
                    case WebFieldFormat.LongDate: return value.ToString("D", culture);
                    case WebFieldFormat.ShortDateTime: return value.ToString("g", culture);
                    case WebFieldFormat.LongDateTime: return value.ToString("F", culture);
                    case WebFieldFormat.ShortTime: return value.ToString("t", culture);
                    case WebFieldFormat.LongTime: return value.ToString("T", culture);
                    case WebFieldFormat.Custom: return value.ToString(customValue, culture);
                    default: return value.ToString(culture);
                }
            }
            decimal number;
            if (!decimal.TryParse(strSample, NumberStyles.Any, culture, out number))
                return strSample;
            switch (format)
            {
                case WebFieldFormat.Currency: return string.IsNullOrEmpty(currency) ? number.ToString("C", culture) : currency + number.ToString("N2", culture);
                case WebFieldFormat.Percent: return (number / 100).ToString("P", culture);
                case WebFieldFormat.Scientific: return ((double)number).ToString("E", culture);
                case WebFieldFormat.Custom: return number.ToString(customValue, culture);
                default: return number.ToString(culture);
            }
        }

        public WebFieldSecurity[] GetFieldSecurityById(string id)
        {
            return new WebFieldSecurity[0];
        }

        public void SetFieldSecurity(WebFieldSecurity[] fieldSecurities)
        {
            throw new NotSupportedException("This repository keeps no access rights per field.");
        }

        public bool HasChangeSecurityPermission(string id)
        {
            return false;
        }

        public void IndexFields(string[] ids, bool indexed)
        {
            throw new NotSupportedException("This repository indexes every field.");
        }

        /// <summary>Each field is copied under the first free name "name (n)".</summary>
        public void DuplicateFields(int[] fieldIds)
        {
            HashSet<string> names = new HashSet<string>(RepositoryField.EnumAll(m_repo.Session).Select(f => f.Name), StringComparer.OrdinalIgnoreCase);
            foreach (int id in fieldIds)
            {
                FieldInfo source = RepositoryField.GetInfo(id, m_repo.Session);
                FieldInfo copy = new FieldInfo();
                Apply(ToWebField(source, true), copy);
                int n = 1;
                while (names.Contains(copy.Name = source.Name + " (" + n + ")"))
                    n++;
                names.Add(copy.Name);
                RepositoryField.Create(copy, true, m_repo.Session);
            }
        }

        public SingleFieldEffectiveRights[] GetSingleFieldEffectiveRightsById(string id, string sid)
        {
            WebFieldRights rights = RightsOf(new SecurityIdentifier(sid));
            return Enum.GetValues(typeof(WebFieldRights)).Cast<WebFieldRights>()
                .Select(right => new SingleFieldEffectiveRights { ID = right, Granted = (rights & right) == right }).ToArray();
        }

        public FieldGrantedExplain[] LoadWhyGrantedSingleFieldRights(string sid, string fieldID, int index)
        {
            return LoadWhyGrantedFieldRights(sid, fieldID).Where(e => e.Right == (WebFieldRights)index).ToArray();
        }

        /// <summary>Every right comes from the privileges of the trustee or of its groups.</summary>
        public FieldGrantedExplain[] LoadWhyGrantedFieldRights(string sid, string fieldID)
        {
            SecurityIdentifier trustee = new SecurityIdentifier(sid);
            WebFieldRights rights = RightsOf(trustee);
            string name = m_repo.GetAccountReference(trustee).AccountName;
            return Enum.GetValues(typeof(WebFieldRights)).Cast<WebFieldRights>().Where(right => (rights & right) == right)
                .Select(right => new FieldGrantedExplain { Type = AccessRightType.Allow, Name = name, Right = right }).ToArray();
        }

        public string BuildFieldXMLString(string[] ids)
        {
            throw new NotSupportedException("Exporting field definitions is not offered by this repository.");
        }

        public List<AssignedTemplate> GetAssignedTemplates(string id)
        {
            return RepositoryField.GetTemplates(int.Parse(id, CultureInfo.InvariantCulture), m_repo.Session)
                .Select(t => new AssignedTemplate { ID = t.Key.ToString(CultureInfo.InvariantCulture), Name = t.Value, FieldID = id }).ToList();
        }

        public bool HasPrivilege(string sid)
        {
            return (RightsOf(new SecurityIdentifier(sid)) & WebFieldRights.ModifyDefinition) != 0;
        }

        public Dictionary<string, WebFieldRights> GetEffectiveRights(int[] ids)
        {
            WebFieldRights rights = SessionRights();
            return ids.ToDictionary(id => id.ToString(CultureInfo.InvariantCulture), id => rights);
        }

        public WebFieldRights[] GetEffectiveRights(string[] names)
        {
            WebFieldRights rights = SessionRights();
            return names.Select(name => rights).ToArray();
        }

        public AssignedTemplate[] GetAssignedTemplatesForMultipleFields(string[] ids)
        {
            return ids.SelectMany(GetAssignedTemplates).ToArray();
        }

        public string MergeFields(WebFieldMergedField mergedField)
        {
            throw new NotSupportedException("Merging fields is not offered by this repository.");
        }

        private WebFieldRights SessionRights()
        {
            return m_repo.SessionAdapter.HasAnyPrivileges(Privileges.TemplateFieldAdmin) ? AllRights : WebFieldRights.ReadValue | WebFieldRights.SetValue;
        }

        private WebFieldRights RightsOf(SecurityIdentifier sid)
        {
            EffectiveAccessTokenInfo token = RepositoryAccess.Trustee.GetEffectiveAccessTokenInfo(sid, m_repo.Session);
            return (token.Privileges & (Privileges.TemplateFieldAdmin | Privileges.Administrator)) != 0 ? AllRights : WebFieldRights.ReadValue | WebFieldRights.SetValue;
        }

        private WebField ToWebField(FieldInfo info, bool fullInfo)
        {
            WebField field = new WebField
            {
                ID = info.Id,
                Name = info.Name,
                Type = info.FieldType,
                Length = info.Length,
                Format = ToWebFormat(info.Format),
                FormatPattern = info.FormatPattern,
                IsMultiValue = info.IsMultiValue,
                IsRequired = info.IsRequired,
                DefaultValue = info.DefaultValue,
                Description = info.Description,
                ListItems = info.ListItems.ToArray(),
                Indexed = info.IsIndexed,
            };
            if (fullInfo)
            {
                bool canChange = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.TemplateFieldAdmin);
                field.AssignedTemplateCount = RepositoryField.GetTemplates(info.Id, m_repo.Session).Count;
                field.CanChange = canChange;
                field.CanDelete = canChange;
            }
            return field;
        }

        private static void Apply(WebField field, FieldInfo info)
        {
            info.Name = (field.Name ?? "").Trim();
            info.FieldType = field.Type;
            if (field.Length > 0)
                info.Length = field.Length;
            info.Format = ToFormat(field.Format);
            info.FormatPattern = field.FormatPattern ?? "";
            info.IsMultiValue = field.IsMultiValue;
            info.IsRequired = field.IsRequired;
            info.DefaultValue = field.DefaultValue ?? "";
            info.Description = field.Description ?? "";
            info.ListItems.Clear();
            if (field.ListItems != null)
                info.ListItems.AddRange(field.ListItems);
        }

        private static WebFieldFormat ToWebFormat(FieldFormat format)
        {
            switch (format)
            {
                case FieldFormat.ShortDate: return WebFieldFormat.ShortDate;
                case FieldFormat.LongDate: return WebFieldFormat.LongDate;
                case FieldFormat.ShortDateTime: return WebFieldFormat.ShortDateTime;
                case FieldFormat.LongDateTime: return WebFieldFormat.LongDateTime;
                case FieldFormat.ShortTime: return WebFieldFormat.ShortTime;
                case FieldFormat.LongTime: return WebFieldFormat.LongTime;
                case FieldFormat.Decimal: return WebFieldFormat.GeneralNumber;
                case FieldFormat.Currency: return WebFieldFormat.Currency;
                case FieldFormat.Percent: return WebFieldFormat.Percent;
                case FieldFormat.Scientific: return WebFieldFormat.Scientific;
                case FieldFormat.Custom: return WebFieldFormat.Custom;
                default: return WebFieldFormat.None;
            }
        }

        private static FieldFormat ToFormat(WebFieldFormat format)
        {
            switch (format)
            {
                case WebFieldFormat.ShortDate: return FieldFormat.ShortDate;
                case WebFieldFormat.LongDate: return FieldFormat.LongDate;
                case WebFieldFormat.ShortDateTime: return FieldFormat.ShortDateTime;
                case WebFieldFormat.LongDateTime: return FieldFormat.LongDateTime;
                case WebFieldFormat.ShortTime: return FieldFormat.ShortTime;
                case WebFieldFormat.LongTime: return FieldFormat.LongTime;
                case WebFieldFormat.GeneralNumber: return FieldFormat.Decimal;
                case WebFieldFormat.Currency: return FieldFormat.Currency;
                case WebFieldFormat.Percent: return FieldFormat.Percent;
                case WebFieldFormat.Scientific: return FieldFormat.Scientific;
                case WebFieldFormat.Custom: return FieldFormat.Custom;
                default: return FieldFormat.None;
            }
        }
    }
}
