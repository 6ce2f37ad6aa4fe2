using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Principal;
using System.Xml;
using Obnevio.RepositoryAccess;
using RepositoryField = Obnevio.RepositoryAccess.Field;
using RepositoryTemplate = Obnevio.RepositoryAccess.Template;
using RepositoryTemplateInfo = Obnevio.RepositoryAccess.TemplateInfo;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Template administration on the repository's templates. As with fields, the repository keeps
    /// no access rights per template: the template and field privilege gives every template right,
    /// the others may read the definitions.
    /// </summary>
    internal class TemplateHandler : ITemplate
    {
        private const WebTemplateRights AllRights = WebTemplateRights.ReadDefinition | WebTemplateRights.Modify | WebTemplateRights.Delete
            | WebTemplateRights.ReadPermissions | WebTemplateRights.ChangePermissions;

        private readonly WARepository m_repo;

        internal TemplateHandler(WARepository repo)
        {
            m_repo = repo;
        }

        public WebTemplate[] GetAllTemplates()
        {
            return RepositoryTemplate.EnumAll(m_repo.Session).OrderBy(t => t.Name, StringComparer.OrdinalIgnoreCase).Select(ToWebTemplate).ToArray();
        }

        /// <summary>Deletes the templates, then the fields chosen to go with them.</summary>
        public void DeleteTemplates(string[] templIds, string[] fieldIds)
        {
            foreach (string id in templIds ?? new string[0])
                RepositoryTemplate.Delete(int.Parse(id, CultureInfo.InvariantCulture), m_repo.Session);
            foreach (string id in fieldIds ?? new string[0])
                RepositoryField.Delete(int.Parse(id, CultureInfo.InvariantCulture), m_repo.Session);
        }

        public WebField[] EditTemplate(WebTemplate template, WebFormLogicRule[] rules)
        {
            if (rules != null && rules.Length > 0)
                throw new NotSupportedException("This repository keeps no form logic rules.");
            RepositoryTemplateInfo info = new RepositoryTemplateInfo(int.Parse(template.ID, CultureInfo.InvariantCulture));
            Apply(template, info);
            return ToWebTemplate(RepositoryTemplate.Update(info, m_repo.Session)).Fields;
        }

        public void EditTemplateCustomProperties(WebTemplate template)
        {
            throw new NotSupportedException("This repository keeps no custom template properties.");
        }

        public void CreateTemplate(WebTemplate template)
        {
            RepositoryTemplateInfo info = new RepositoryTemplateInfo();
            Apply(template, info);
            RepositoryTemplate.Create(info, true, m_repo.Session);
        }

        /// <summary>Each template is copied, with its fields, under the first free name "name (n)".</summary>
        public void DuplicateTemplates(int[] templIds)
        {
            HashSet<string> names = new HashSet<string>(RepositoryTemplate.EnumAll(m_repo.Session).Select(t => t.Name), StringComparer.OrdinalIgnoreCase);
            foreach (int id in templIds)
            {
                RepositoryTemplateInfo source = RepositoryTemplate.GetInfo(id, m_repo.Session);
                RepositoryTemplateInfo copy = new RepositoryTemplateInfo { Description = source.Description, Color = source.Color };
                foreach (FieldInfo field in source.Fields)
                    copy.AddField(field);
                int n = 1;
                while (names.Contains(copy.Name = source.Name + " (" + n + ")"))
                    n++;
                names.Add(copy.Name);
                RepositoryTemplate.Create(copy, true, m_repo.Session);
            }
        }

        public string AddXMLItems(XmlNodeList nodeList, ConflictResolution conflict)
        {
            throw new NotSupportedException("Importing templates is not offered by this repository.");
        }

        public string BuildTemplateXMLString(string[] ids)
        {
            throw new NotSupportedException("Exporting templates is not offered by this repository.");
        }

        /// <summary>The fields of the templates, each once, with how many templates hold it.</summary>
        public WebTemplateAssociateField[] GetAssociatedDataForTemplates(string[] ids)
        {
            bool canDelete = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.TemplateFieldAdmin);
            return ids.SelectMany(id => RepositoryTemplate.GetInfo(int.Parse(id, CultureInfo.InvariantCulture), m_repo.Session).Fields)
                .GroupBy(f => f.Id).Select(g => g.First())
                .Select(f => new WebTemplateAssociateField
                {
                    ID = f.Id.ToString(CultureInfo.InvariantCulture),
                    Name = f.Name,
                    AssignedTemplateCount = RepositoryField.GetTemplates(f.Id, m_repo.Session).Count,
                    HasFieldData = RepositoryField.HasValues(f.Id, m_repo.Session),
                    CanDelete = canDelete,
                }).ToArray();
        }

        public WebTemplateSecurity[] GetTemplateSecurityById(string id)
        {
            return new WebTemplateSecurity[0];
        }

        public void SetTemplateSecurityById(WebTemplateSecurity[] securities, string id)
        {
            throw new NotSupportedException("This repository keeps no access rights per template.");
        }

        public bool HasChangeSecurityPermission(string id)
        {
            return false;
        }

        public TemplateEffectiveRights[] GetTemplateEffectiveRightsById(string id, string sid)
        {
            WebTemplateRights rights = RightsOf(new SecurityIdentifier(sid));
            return Enum.GetValues(typeof(WebTemplateRights)).Cast<WebTemplateRights>()
                .Select(right => new TemplateEffectiveRights { ID = right, Granted = (rights & right) == right }).ToArray();
        }

        public Dictionary<string, WebTemplateRights> GetEffectiveRights(int[] ids)
        {
            WebTemplateRights rights = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.TemplateFieldAdmin) ? AllRights : WebTemplateRights.ReadDefinition;
            return ids.ToDictionary(id => id.ToString(CultureInfo.InvariantCulture), id => rights);
        }

        public WebTemplate GetTemplateById(int id)
        {
            return ToWebTemplate(RepositoryTemplate.GetInfo(id, m_repo.Session));
        }

        public WebFieldRight[] GetFieldEffectiveRightsById(string id, string sid)
        {
            SecurityIdentifier trustee = new SecurityIdentifier(sid);
            WebFieldRights rights = (RightsOf(trustee) & WebTemplateRights.Modify) != 0
                ? WebFieldRights.ReadValue | WebFieldRights.SetValue | WebFieldRights.SetValueOnce | WebFieldRights.ModifyDefinition | WebFieldRights.Delete | WebFieldRights.ReadPermissions | WebFieldRights.ChangePermissions
                : WebFieldRights.ReadValue | WebFieldRights.SetValue;
            return RepositoryTemplate.GetInfo(int.Parse(id, CultureInfo.InvariantCulture), m_repo.Session).Fields
                .Select(f => new WebFieldRight { FieldID = f.Id, FieldName = f.Name, Rights = rights }).ToArray();
        }

        /// <summary>Every right comes from the privileges of the trustee or of its groups.</summary>
        public TemplateGrantedExplain[] LoadWhyGrantedTemplateRights(string sid, string templateID, int index)
        {
            SecurityIdentifier trustee = new SecurityIdentifier(sid);
            WebTemplateRights rights = RightsOf(trustee);
            string name = m_repo.GetAccountReference(trustee).AccountName;
            return Enum.GetValues(typeof(WebTemplateRights)).Cast<WebTemplateRights>()
                .Where(right => (rights & right) == right && (index < 0 || (int)right == index))
                .Select(right => new TemplateGrantedExplain { Type = AccessRightType.Allow, Name = name, Right = right }).ToArray();
        }

        private WebTemplateRights RightsOf(SecurityIdentifier sid)
        {
            EffectiveAccessTokenInfo token = RepositoryAccess.Trustee.GetEffectiveAccessTokenInfo(sid, m_repo.Session);
            return (token.Privileges & (Privileges.TemplateFieldAdmin | Privileges.Administrator)) != 0 ? AllRights : WebTemplateRights.ReadDefinition;
        }

        private WebTemplate ToWebTemplate(RepositoryTemplateInfo info)
        {
            return new WebTemplate
            {
                ID = info.Id.ToString(CultureInfo.InvariantCulture),
                Name = info.Name,
                Description = info.Description,
                Color = info.Color,
                CanChange = m_repo.SessionAdapter.HasAnyPrivileges(Privileges.TemplateFieldAdmin),
                Fields = info.Fields.Select(f => new WebField { ID = f.Id, Name = f.Name, Type = f.FieldType, Length = f.Length, IsMultiValue = f.IsMultiValue, IsRequired = f.IsRequired }).ToArray(),
            };
        }

        /// <summary>Fields are named, or given by id, in the order the template shows them.</summary>
        private void Apply(WebTemplate template, RepositoryTemplateInfo info)
        {
            info.Name = (template.Name ?? "").Trim();
            info.Description = template.Description ?? "";
            info.Color = template.Color ?? "";
            foreach (WebField field in template.Fields ?? new WebField[0])
                info.AddField(string.IsNullOrEmpty(field.Name) ? RepositoryField.GetInfo(field.ID, m_repo.Session) : RepositoryField.GetInfo(field.Name, m_repo.Session));
        }
    }
}
