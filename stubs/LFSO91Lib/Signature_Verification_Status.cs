// Stand-in for the repository's older COM API (LFSO91Lib): the Signature_Verification_Status constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    public enum Signature_Verification_Status
    {
        LF_VERIFY_STATUS_INDETERMINATE = 0,
        LF_VERIFY_STATUS_UNVERIFIED = 1,
        LF_VERIFY_STATUS_VALID = 2,
        VS_Invalid = 3,
        VS_Unknown = 4,
        VS_Untrusted = 5,
        VS_Valid = 6,
    }
}
