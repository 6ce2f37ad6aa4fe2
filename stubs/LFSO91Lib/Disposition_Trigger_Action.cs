// Stand-in for the repository's older COM API (LFSO91Lib): the Disposition_Trigger_Action constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Disposition_Trigger_Action
    {
        Disposition_Trigger_Action_MoveOrCopy = 0,
    }
}
