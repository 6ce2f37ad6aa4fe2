// Stand-in for the repository's older COM API (LFSO91Lib): the LFFieldData object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFFieldData : ILFFieldData
    {
        public LFTemplate Template { get; set; }
        public LFTemplateField get_FieldObject(string p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldObject is not kept by the repository store stand-in.");
        }
        public void set_Field(object p0, object p1)
        {
            throw new System.NotSupportedException("LFFieldData.set_Field is not kept by the repository store stand-in.");
        }
        public int SupplementalFieldCount { get; set; }
        public int FieldCount { get; set; }
        public string get_FieldName(int p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldName is not kept by the repository store stand-in.");
        }
        public Field_Type get_FieldTypeByIndex(int p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldTypeByIndex is not kept by the repository store stand-in.");
        }
        public bool get_IsSupplementalField(string p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_IsSupplementalField is not kept by the repository store stand-in.");
        }
        public LFTemplateField get_SupplementalField(int p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_SupplementalField is not kept by the repository store stand-in.");
        }
        public void RemoveField(object p0)
        {
            throw new System.NotSupportedException("LFFieldData.RemoveField is not kept by the repository store stand-in.");
        }
        public Field_Type get_FieldType(string p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldType is not kept by the repository store stand-in.");
        }
        public void AppendValue(string p0, string p1)
        {
            throw new System.NotSupportedException("LFFieldData.AppendValue is not kept by the repository store stand-in.");
        }
        public void Update()
        {
            throw new System.NotSupportedException("LFFieldData.Update is not kept by the repository store stand-in.");
        }
        public object get_Field(object p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_Field is not kept by the repository store stand-in.");
        }
        public void set_FieldByObject(LFTemplateField p0, object p1)
        {
            throw new System.NotSupportedException("LFFieldData.set_FieldByObject is not kept by the repository store stand-in.");
        }
        public LFDatabase Database { get; set; }
        public LFTemplateField get_FieldObjectByIndex(int p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldObjectByIndex is not kept by the repository store stand-in.");
        }
        public object get_FieldByIndex(int p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldByIndex is not kept by the repository store stand-in.");
        }
        public object get_FieldByIndexAsString(int p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldByIndexAsString is not kept by the repository store stand-in.");
        }
        public object get_FieldByObject(LFTemplateField p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldByObject is not kept by the repository store stand-in.");
        }
        public string get_FieldAsString(string p0)
        {
            throw new System.NotSupportedException("LFFieldData.get_FieldAsString is not kept by the repository store stand-in.");
        }
    }
}
