// Stand-in for the repository client SDK's portable access control: whether a rule allows or denies.
namespace LfPortable.Security.AccessControl
{
    public enum AccessControlType
    {
        Allow = 0,
        Deny = 1,
    }
}
