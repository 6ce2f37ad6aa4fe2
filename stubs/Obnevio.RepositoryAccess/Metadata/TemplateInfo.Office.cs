// Stand-in for the repository client SDK: a template's form logic rules, which the store does not keep (a template has none).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public partial class TemplateInfo
    {
        public IEnumerable<IFormLogicRuleInfo> GetFormLogicRules()
        {
            return new IFormLogicRuleInfo[0];
        }

        public bool ContainsField(string fieldName)
        {
            foreach (FieldInfo field in Fields)
                if (string.Equals(field.Name, fieldName, System.StringComparison.OrdinalIgnoreCase))
                    return true;
            return false;
        }

        public bool HasFormLogicRules()
        {
            return false;
        }

        public bool IsFieldRequiredForTemplate(string fieldName)
        {
            foreach (FieldInfo field in Fields)
                if (string.Equals(field.Name, fieldName, System.StringComparison.OrdinalIgnoreCase))
                    return field.IsRequired;
            return false;
        }

        /// <summary>The multi-value field group the field belongs to in the template; the store keeps no groups, so 0 (none).</summary>
        public int GetFieldGroupId(string fieldName)
        {
            return 0;
        }
    }
}
