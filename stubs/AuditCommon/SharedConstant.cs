// Stand-in for the audit service's AuditCommon.SharedConstant: the password placeholder the pages send back for "unchanged".
namespace AuditCommon
{
    public static class SharedConstant
    {
        public const string DUMMY_PASSWORD = "        ";
    }
}
