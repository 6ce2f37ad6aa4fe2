// Stand-in for the repository's older COM API (LFSO91Lib): the ILFFieldData interface with the members that 015 calls
namespace LFSO91Lib
{
    public partial interface ILFFieldData
    {
        LFTemplate Template { get; set; }
        int SupplementalFieldCount { get; }
        int FieldCount { get; }
        string get_FieldName(int p0);
        Field_Type get_FieldTypeByIndex(int p0);
        bool get_IsSupplementalField(string p0);
        LFTemplateField get_SupplementalField(int p0);
        void RemoveField(object p0);
        Field_Type get_FieldType(string p0);
        void set_Field(object p0, object p1);
        void AppendValue(string p0, string p1);
        void Update();
        object get_Field(object p0);
        void set_FieldByObject(LFTemplateField p0, object p1);
        LFDatabase Database { get; }
        LFTemplateField get_FieldObjectByIndex(int p0);
        object get_FieldByIndex(int p0);
        LFTemplateField get_FieldObject(string p0);
        object get_FieldByIndexAsString(int p0);
        object get_FieldByObject(LFTemplateField p0);
        string get_FieldAsString(string p0);
    }
}
