/*
 * Holds one row of an entry's access list as public fields set once by the constructor;
 * getAddedAccessListItems in AccessRightsChanges builds these rows for newly added ACEs.
 */
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using LFSO91Lib;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// This class is used to represent a single entry's ACL for the Access Rights PopUp
    /// </summary>
    public class AccessListEntryItem
    {
        public string Trustee;
        public string TrusteeType;
        public bool IsUser;
        public string InheritFrom;
        /// <summary>
        /// The scope as its numeric value in text, as produced by ToString("d").
        /// </summary>
        public string ScopeEnum;
        /// <summary>
        /// For added rows, the string hash of trustee type, trustee name and entry ID.
        /// </summary>
        public int KeyValue;
        public bool IsInherited;

        // constructor
        public AccessListEntryItem(string trustee, string trusteeType, bool isUser,  string inheritFrom,
                                    string scopeEnum, int keyValue, bool isInherited)
        {
            this.Trustee = trustee;
            this.TrusteeType = trusteeType;
            this.IsUser = isUser;
            this.InheritFrom = inheritFrom;
            this.ScopeEnum = scopeEnum;
            this.KeyValue = keyValue;
            this.IsInherited = isInherited;
        }
    }
}
