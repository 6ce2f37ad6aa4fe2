using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class FieldCache
    {
        /// <summary>Drops the templates and fields read, so they are read again.</summary>
        public void Reset()
        {
            ResetTemplates();
            ResetFields();
        }

        /// <summary>Every template, by id.</summary>
        public List<WATemplateInfo> GetAllTemplates(WARepository repo)
        {
            return Templates(repo).Values.OrderBy(t => t.Id).Select(t => new WATemplateInfo(t)).ToList();
        }

        /// <summary>Every field with what the session's user may do with it, by id.</summary>
        public List<FieldDefinition> GetFieldDefinitionList(WARepository repo)
        {
            return Fields(repo).Values.OrderBy(f => f.Id).Select(f => new FieldDefinition(repo, f, null)).ToList();
        }

        public List<BasicFieldDefinition> GetAllBasicFieldDefinitions(WARepository repo)
        {
            return Fields(repo).Values.OrderBy(f => f.Id).Select(f => new BasicFieldDefinition(f, repo)).ToList();
        }

        /// <summary>The definitions of the fields with those ids that exist.</summary>
        public Dictionary<int, FieldDefinition> GetFieldDefinitions(WARepository repo, int[] fieldIds)
        {
            Dictionary<int, FieldDefinition> definitions = new Dictionary<int, FieldDefinition>();
            foreach (int fieldId in fieldIds.Distinct())
            {
                if (RetrieveTemplateField(repo, fieldId) != null)
                {
                    definitions[fieldId] = GetFieldDefinition(repo, fieldId);
                }
            }
            return definitions;
        }

        /// <summary>The items of a list field.</summary>
        public List<string> RetrieveListValues(FieldInfo field)
        {
            return new List<string>(field.ListItems);
        }

        /// <summary>The dynamic field rules of a template.</summary>
        public List<FormLogicRuleInfo> RetreiveTemplateDynamicFieldRules(WARepository repo, int templateId, string templateName)
        {
            using (FormLogicRuleInfoReader rules = FormLogicRule.GetAll(templateId, repo.Session))
            {
                return rules.ToList();
            }
        }
    }
}
