using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// A template field as the web app's pages and services describe it: its definition and what
    /// the session's user may do with it.
    /// </summary>
    public partial class FieldDefinition
    {
        public int id;
        public string name;
        public string displayName;
        public int type;
        public int containingTemplateCount;
        public Object defaultValue;
        public Object defaultStrValue;
        public FieldFormat format;
        public string pattern;
        public string currencyFormat;
        public string regex;
        public string regexErrorMsg;
        public bool required;
        public bool requiredForThisTemplate;
        public int size;
        public bool multiValue;
        public int groupId;
        public bool canModify;
        public bool canModifyOnNew;
        public bool canRead;
        public string[] listValues;
        public int listLength;
        public bool hasFieldFormRule;
        public FieldFormRuleInfo rule;
        public bool isIndexed;
        public PropertyCollection propertyCollection;

        public FieldDefinition()
        {
        }

        public FieldDefinition(WARepository repo, FieldInfo field, RepositoryAccess.TemplateInfo template)
        {
            id = field.Id;
            name = field.Name;
            displayName = field.Name;
            type = (int)field.FieldType;
            defaultValue = field.DefaultValue;
            defaultStrValue = field.DefaultValue;
            format = field.Format;
            pattern = field.FormatPattern;
            currencyFormat = "";
            required = field.IsRequired;
            requiredForThisTemplate = field.IsRequired && template != null;
            size = field.Length;
            multiValue = field.IsMultiValue;
            listValues = field.ListItems.ToArray();
            listLength = listValues.Length;
            isIndexed = field.IsIndexed;
            rule = new FieldFormRuleInfo();
            FieldRights rights = repo.FieldCache.GetFieldRights(field);
            canRead = (rights & FieldRights.Read) != 0;
            canModify = (rights & FieldRights.Modify) != 0;
            canModifyOnNew = (rights & (FieldRights.Modify | FieldRights.Add)) != 0;
        }
    
        /// <summary>The format as the older API (LFSO91Lib) names it, for the code written on that API.</summary>
        public LFSO91Lib.Field_Format LFFormat
        {
            get { return ToLFFormat(format); }
        }

        public static LFSO91Lib.Field_Format ToLFFormat(FieldFormat format)
        {
            switch (format)
            {
                case FieldFormat.Decimal: return LFSO91Lib.Field_Format.Loc_Number;
                case FieldFormat.Currency: return LFSO91Lib.Field_Format.Loc_Currency;
                case FieldFormat.Percent: return LFSO91Lib.Field_Format.NUMERIC_FORMAT_PERCENT;
                case FieldFormat.Scientific: return LFSO91Lib.Field_Format.NUMERIC_FORMAT_EXPONENT;
                case FieldFormat.Date:
                case FieldFormat.ShortDate: return LFSO91Lib.Field_Format.FF_SHORTDATE;
                case FieldFormat.LongDate: return LFSO91Lib.Field_Format.FF_LONGDATE;
                case FieldFormat.Time:
                case FieldFormat.ShortTime: return LFSO91Lib.Field_Format.FF_SHORTTIME;
                case FieldFormat.LongTime: return LFSO91Lib.Field_Format.FF_LONGTIME;
                case FieldFormat.ShortDateTime: return LFSO91Lib.Field_Format.FF_SHORTDATETIME;
                case FieldFormat.LongDateTime: return LFSO91Lib.Field_Format.FF_LONGDATETIME;
                case FieldFormat.Custom: return LFSO91Lib.Field_Format.Loc_Custom;
                default: return LFSO91Lib.Field_Format.Loc_Undefined;
            }
        }
}
}
