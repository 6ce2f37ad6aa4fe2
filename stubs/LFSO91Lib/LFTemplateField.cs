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
                Format = FormatOf(field.Format),
                FormatPattern = field.FormatPattern,
                Default = field.DefaultValue,
                MultiValued = field.IsMultiValue,
                Size = field.Length,
                Required = field.IsRequired,
            };
            f.Items.AddRange(field.ListItems);
            return f;
        }


        /// <summary>The older API's name of a field format.</summary>
        internal static Field_Format FormatOf(Obnevio.RepositoryAccess.FieldFormat format)
        {
            switch (format)
            {
                case Obnevio.RepositoryAccess.FieldFormat.Decimal: return Field_Format.Loc_Number;
                case Obnevio.RepositoryAccess.FieldFormat.Currency: return Field_Format.Loc_Currency;
                case Obnevio.RepositoryAccess.FieldFormat.Percent: return Field_Format.NUMERIC_FORMAT_PERCENT;
                case Obnevio.RepositoryAccess.FieldFormat.Scientific: return Field_Format.NUMERIC_FORMAT_EXPONENT;
                case Obnevio.RepositoryAccess.FieldFormat.Date:
                case Obnevio.RepositoryAccess.FieldFormat.ShortDate: return Field_Format.FF_SHORTDATE;
                case Obnevio.RepositoryAccess.FieldFormat.LongDate: return Field_Format.FF_LONGDATE;
                case Obnevio.RepositoryAccess.FieldFormat.Time:
                case Obnevio.RepositoryAccess.FieldFormat.ShortTime: return Field_Format.FF_SHORTTIME;
                case Obnevio.RepositoryAccess.FieldFormat.LongTime: return Field_Format.FF_LONGTIME;
                case Obnevio.RepositoryAccess.FieldFormat.ShortDateTime: return Field_Format.FF_SHORTDATETIME;
                case Obnevio.RepositoryAccess.FieldFormat.LongDateTime: return Field_Format.FF_LONGDATETIME;
                case Obnevio.RepositoryAccess.FieldFormat.Custom: return Field_Format.Loc_Custom;
                default: return Field_Format.Loc_Undefined;
            }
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
        /// <summary>The store keeps no rights on fields: every right is granted.</summary>
        public LFEffectiveRights EffectiveRights { get; set; } = new LFEffectiveRights((Access_Right)int.MaxValue);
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
