// Stand-in for the workflow client SDK: the result of evaluating a security policy for an account.
namespace Obnevio.Workflow.BusinessProcess.Security
{
    public class SecurityPolicyToken
    {
        public bool IsAuthorized { get; set; }
        /// <summary>The entry rights the process needs, as three-letter abbreviations one after another.</summary>
        public string EntryRightsString { get; set; }
    }
}
