// Stand-in for the repository's older COM API (LFSO91Lib): the Recycle_Bin_Type constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Recycle_Bin_Type
    {
    }
}
