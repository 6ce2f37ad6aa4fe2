// Stand-in for the repository's older COM API (LFSO91Lib): the LFTemplateField object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTemplateField : ILFTemplateField
    {
        /// <summary>The field's definition as the store keeps it.</summary>
        internal static LFTemplateField From(Obnevio.RepositoryAccess.FieldInfo field)
        {
            var f = new LFTemplateField
            {
                Name = field.Name,
                ID = field.Id,
                Type = (Field_Type)(int)field.FieldType,
                Format = (Field_Format)(int)field.Format,
                FormatPattern = field.FormatPattern,
                Default = field.DefaultValue,
                MultiValued = field.IsMultiValue,
                Size = field.Length,
                Required = field.IsRequired,
            };
            f.Items.AddRange(field.ListItems);
            return f;
        }


        internal readonly System.Collections.Generic.List<string> Items = new System.Collections.Generic.List<string>();

        /// <summary>The list item at a one-based position.</summary>
        public string this[int index]
        {
            get { return Items[index - 1]; }
        }

        public string Name { get; set; }
        public int ID { get; set; }
        public Field_Format Format { get; set; }
        public string FormatPattern { get; set; }
        public LFEffectiveRights EffectiveRights { get; set; }
        public Field_Type Type { get; set; }
        public object Default { get; set; }
        public bool MultiValued { get; set; }
        public int Size { get; set; }
        public string Regex { get; set; }
        public string RegexError { get; set; }
        public bool Required { get; set; }
        public int Count
        {
            get { return Items.Count; }
        }
    }
}
