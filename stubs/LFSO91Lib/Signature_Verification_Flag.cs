// Stand-in for the repository's older COM API (LFSO91Lib): the Signature_Verification_Flag constants that 015 names; values are the stand-in's own
namespace LFSO91Lib
{
    [System.Flags]
    public enum Signature_Verification_Flag
    {
        SVF_Compare_To_Latest_Version = 1,
        SVF_Ignore_Key_Validity = 2,
        SVF_Verify_Integrity = 4,
    }
}
