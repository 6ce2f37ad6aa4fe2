// Stand-in for the repository's older COM API (LFSO91Lib): the LFTemplate object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTemplate : ILFTemplate, System.Collections.IEnumerable
    {
        internal static LFTemplate From(Obnevio.RepositoryAccess.TemplateInfo template, LFDatabase database)
        {
            var t = new LFTemplate { Name = template.Name, ID = template.Id, Database = database };
            foreach (Obnevio.RepositoryAccess.FieldInfo field in template.Fields)
                t.Items.Add(LFTemplateField.From(field));
            return t;
        }


        /// <summary>The item at a one-based position.</summary>
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public LFTemplateField this[int index]
        {
            get { return (LFTemplateField)Items[index - 1]; }
        }

        internal readonly System.Collections.Generic.List<object> Items = new System.Collections.Generic.List<object>();

        public System.Collections.IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        public string Name { get; set; }
        public int ID { get; set; }
        public int Count
        {
            get { return Items.Count; }
        }
        public LFDatabase Database { get; set; }
        /// <summary>The store keeps no rights on templates: every right is granted.</summary>
        public LFEffectiveRights EffectiveRights { get; set; } = new LFEffectiveRights((Access_Right)int.MaxValue);
        public LFTemplateField get_ItemByName(string p0)
        {
            foreach (LFTemplateField field in Items)
                if (string.Equals(field.Name, p0, System.StringComparison.OrdinalIgnoreCase))
                    return field;
            throw new Obnevio.RepositoryAccess.ObjectNotFoundException("Field " + p0 + " is not in template " + Name + ".");
        }
        public LFFormLogicRule GetFieldFormLogicRule(int p0)
        {
            throw new System.NotSupportedException("LFTemplate.GetFieldFormLogicRule is not kept by the repository store stand-in.");
        }
        /// <summary>The store keeps no form logic rules: no field has one.</summary>
        public LFFormLogicRule GetFieldFormLogicRuleByFieldName(string p0)
        {
            return null;
        }
        /// <summary>The store keeps no form logic rules: the collection is empty.</summary>
        public ILFFormLogicRuleCollection GetAllFieldFormLogicRules()
        {
            return new LFFormLogicRuleCollection();
        }
        public LFTemplateField get_Item(int p0)
        {
            return (LFTemplateField)Items[p0 - 1];
        }
    }
}
