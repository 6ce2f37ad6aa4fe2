/*
 * Plain field bag describing one requested change to an account's access control entry, including
 * whether to remove it.
 */
namespace Contracts.WebAccess
{
    public class AccessControlEntryChange
    {
        public string AccountName;
        public int OldScope;
        public int Scope;
        public string Sid;
        public bool Remove;
        public object AccessRights;
    }

}
