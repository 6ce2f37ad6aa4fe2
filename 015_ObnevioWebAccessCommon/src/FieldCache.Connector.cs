using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class FieldCache
    {
        /// <summary>Every template, by id.</summary>
        public List<WATemplateInfo> GetAllTemplates(WARepository repo)
        {
            return Templates(repo).Values.OrderBy(t => t.Id).Select(t => new WATemplateInfo(t)).ToList();
        }

        /// <summary>Every field with what the session's user may do with it, by id.</summary>
        public List<FieldDefinition> GetFieldDefinitionList(WARepository repo)
        {
            return Fields(repo).Keys.OrderBy(id => id).Select(id => GetFieldDefinition(repo, id)).ToList();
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
    }
}
