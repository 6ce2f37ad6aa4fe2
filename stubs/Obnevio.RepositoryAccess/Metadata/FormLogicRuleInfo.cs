// Stand-in for the repository client SDK: a form logic rule as read from a template.
namespace Obnevio.RepositoryAccess
{
    public partial class FormLogicRuleInfo : IFormLogicRuleInfo
    {
        public int FieldId { get; set; }
        public int[] ParentFields { get; set; } = new int[0];
        public bool IsValueRequired { get; set; }

        /// <summary>The fields the rule relates to that way; a rule relates to its parent fields only.</summary>
        public int[] GetRelatedFields(FormLogicRuleRelationship relationship)
        {
            return relationship == FormLogicRuleRelationship.Parent ? ParentFields : new int[0];
        }

        /// <summary>The values the rule offers for the field values; the store keeps no rules, so none are read.</summary>
        public Data.LfDataReader GetDataReader(FieldValueCollection fieldValues)
        {
            throw new System.NotSupportedException("Form logic rules are not kept by the repository store stand-in.");
        }
    }
}
