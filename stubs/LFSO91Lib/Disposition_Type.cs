// Stand-in for the repository's older COM API (LFSO91Lib): the Disposition_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Disposition_Type
    {
        Compound = 0,
        CompoundEvent = 1,
        CreationDate = 2,
        Disposition_Type_Cycle = 3,
        Disposition_Type_DateEvent = 4,
        Disposition_Type_Document = 5,
        Disposition_Type_Event_Cycle = 6,
        Disposition_Type_RecordInterval = 7,
        Event = 8,
    }
}
