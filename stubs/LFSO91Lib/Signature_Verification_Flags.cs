// Stand-in for the repository's older COM API (LFSO91Lib): the Signature_Verification_Flags constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Signature_Verification_Flags
    {
        LF_VERIFY_INCLUDE_CONTENT = 0,
        LF_VERIFY_INCLUDE_INTEGRITY = 1,
    }
}
