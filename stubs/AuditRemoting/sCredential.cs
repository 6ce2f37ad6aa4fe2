// Stand-in for the audit service's database credential of one repository ("SQLALL" for all of them).
namespace AuditRemoting
{
    public class sCredential
    {
        public string repoName;
        public string user;
        public string password;
    }
}
