// Stand-in for the repository's older COM API (LFSO91Lib): the Retention_Instruction constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Retention_Instruction
    {
        AllData = 0,
        AllDispositionData = 1,
        Disposition = 2,
        Metadata = 3,
        Retention_Instruction_Keep = 4,
        Retention_Instruction_None = 5,
    }
}
