/*
 * Holds an account's name, SID, whether it is a user, and its disabled flag.
 */
using System.Security.Principal;

namespace Obnevio.WebAccess.Common
{
    public class LFAccountInfo
    {
        public string Name;
        public SecurityIdentifier Sid;
        public bool IsUser;
        public bool IsDisabled;
    }
}
