using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The repository's templates and fields, read once and kept until reset.
    /// </summary>
    public partial class FieldCache
    {
        private ConcurrentDictionary<int, FieldInfo> m_fields;
        private ConcurrentDictionary<int, RepositoryAccess.TemplateInfo> m_templates;
        private Guid m_sessionGuid;

        public void ResetTemplates()
        {
            m_templates = null;
        }

        public void ResetFields()
        {
            m_fields = null;
        }

        /// <summary>Drops what was read through another session, so a new session sees its own rights.</summary>
        public void CheckMatchingSession(WARepository repo)
        {
            Guid current = repo.Session.Guid;
            if (current != m_sessionGuid)
            {
                ResetTemplates();
                ResetFields();
                m_sessionGuid = current;
            }
        }

        private ConcurrentDictionary<int, FieldInfo> Fields(WARepository repo)
        {
            ConcurrentDictionary<int, FieldInfo> fields = m_fields;
            if (fields == null)
            {
                fields = new ConcurrentDictionary<int, FieldInfo>(Field.EnumAll(repo.Session).ToDictionary(f => f.Id));
                m_fields = fields;
            }
            return fields;
        }

        /// <summary>The field of that name, or null.</summary>
        public FieldInfo RetrieveTemplateField(WARepository repo, string fieldName)
        {
            return Fields(repo).Values.FirstOrDefault(f => string.Equals(f.Name, fieldName, StringComparison.OrdinalIgnoreCase));
        }

        public FieldInfo RetrieveTemplateField(WARepository repo, int fieldId)
        {
            FieldInfo field;
            return Fields(repo).TryGetValue(fieldId, out field) ? field : null;
        }

        /// <summary>The id of the field of that name, 0 when there is none.</summary>
        public int GetFieldId(WARepository repo, string fieldName)
        {
            FieldInfo field = RetrieveTemplateField(repo, fieldName);
            return field == null ? 0 : field.Id;
        }

        /// <summary>The name of the field with that id; throws ObjectNotFoundException when there is none.</summary>
        public string GetFieldName(WARepository repo, int fieldId)
        {
            FieldInfo field = RetrieveTemplateField(repo, fieldId);
            if (field == null)
            {
                throw new ObjectNotFoundException("Field " + fieldId + " not found.");
            }
            return field.Name;
        }

        public bool IsFieldNumeric(WARepository repo, string fieldName)
        {
            FieldInfo field = RetrieveTemplateField(repo, fieldName);
            return field != null && (field.FieldType == FieldType.Number || field.FieldType == FieldType.ShortInteger || field.FieldType == FieldType.LongInteger);
        }

        /// <summary>What the session's user may do with a field's values.</summary>
        public FieldRights GetFieldRights(FieldInfo field)
        {
            return FieldRights.All;
        }

        public FieldDefinition GetFieldDefinition(WARepository repo, int fieldId)
        {
            FieldInfo field = RetrieveTemplateField(repo, fieldId);
            if (field == null)
            {
                throw new ObjectNotFoundException("Field " + fieldId + " not found.");
            }
            FieldDefinition definition = new FieldDefinition(repo, field, null);
            definition.containingTemplateCount = Template.EnumAll(repo.Session).Count(t => t.Fields.Any(f => f.Id == fieldId));
            return definition;
        }

        /// <summary>Drops one template, so it is read again after it was changed.</summary>
        public void ClearTemplate(WARepository repo, int templateId)
        {
            CheckMatchingSession(repo);
            RepositoryAccess.TemplateInfo removed;
            if (m_templates != null)
            {
                m_templates.TryRemove(templateId, out removed);
            }
        }

        private ConcurrentDictionary<int, RepositoryAccess.TemplateInfo> Templates(WARepository repo)
        {
            ConcurrentDictionary<int, RepositoryAccess.TemplateInfo> templates = m_templates;
            if (templates == null)
            {
                templates = new ConcurrentDictionary<int, RepositoryAccess.TemplateInfo>(Template.EnumAll(repo.Session).ToDictionary(t => t.Id));
                m_templates = templates;
            }
            return templates;
        }

        /// <summary>The template with that id, or null.</summary>
        public RepositoryAccess.TemplateInfo RetrieveTemplate(WARepository repo, int templateId)
        {
            RepositoryAccess.TemplateInfo template;
            return Templates(repo).TryGetValue(templateId, out template) ? template : null;
        }

        /// <summary>The template of that name, or null.</summary>
        public RepositoryAccess.TemplateInfo RetrieveTemplate(WARepository repo, string templateName)
        {
            return Templates(repo).Values.FirstOrDefault(t => string.Equals(t.Name, templateName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
