// Stand-in for the workflow client SDK: the caller's source of the groups an account belongs to.
namespace Obnevio.Workflow.BusinessProcess.Security
{
    public interface ISecurityGroupProvider
    {
        string[] GetAllGroupIdentifiers(string securityIdentifier, bool isGroup);
    }
}
