// Stand-in for the repository's older COM API (LFSO91Lib): the Disposition_Action constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Disposition_Action
    {
        Accession = 0,
        Destruction = 1,
        NoSpecificAction = 2,
    }
}
