/*
 * Holds an account's name, its security identifier and whether it is a user, with a parameterless
 * constructor.
 */
using System.DirectoryServices;
using Obnevio.RepositoryAccess;

namespace Obnevio.Client.ClientHelper
{
    public class LFAccountInfo
    {
        public string Name;
        public System.Security.Principal.SecurityIdentifier Sid;
        public bool IsUser;

        public LFAccountInfo()
        {
        }
    }
}
