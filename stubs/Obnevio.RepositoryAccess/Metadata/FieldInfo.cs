// Stand-in for the repository client SDK: a template field definition.
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class FieldInfo
    {
        public FieldInfo()
        {
            FieldType = FieldType.String;
            Length = 100;
            FormatPattern = "";
            Description = "";
            DefaultValue = "";
            ListItems = new List<string>();
        }

        internal FieldInfo(FieldRecord r)
        {
            Id = r.Id;
            Name = r.Name;
            FieldType = r.Type;
            Length = r.Length;
            Format = r.Format;
            FormatPattern = r.FormatPattern;
            IsMultiValue = r.IsMultiValue;
            IsRequired = r.IsRequired;
            DefaultValue = r.DefaultValue;
            Description = r.Description;
            ListItems = new List<string>(r.ListItems);
        }

        internal FieldRecord ToRecord()
        {
            return new FieldRecord { Id = Id, Name = Name, Type = FieldType, Length = Length, Format = Format, FormatPattern = FormatPattern ?? "", IsMultiValue = IsMultiValue, IsRequired = IsRequired, DefaultValue = DefaultValue ?? "", Description = Description ?? "", ListItems = new List<string>(ListItems) };
        }

        public int Id { get; private set; }
        public string Name { get; set; }
        public FieldType FieldType { get; set; }
        public int Length { get; set; }
        public FieldFormat Format { get; set; }
        public string FormatPattern { get; set; }
        public bool IsMultiValue { get; set; }
        public bool IsRequired { get; set; }
        public string DefaultValue { get; set; }
        public string Description { get; set; }
        public List<string> ListItems { get; private set; }
    }
}
