// Stand-in for the repository client SDK: one allow or deny rule of an entry's access control, for one account and scope.
using System.Security.AccessControl;
using System.Security.Principal;

namespace Obnevio.RepositoryAccess
{
    public class EntryAccessRule
    {
        internal EntryAccessRule(AccountReference account, EntryRights rights, EntryAccessScope scope, bool allow, string inheritedFrom)
        {
            AccountReference = account;
            EntryRights = rights & EntryRights.AllAccessRights;
            EntryAccessScope = scope;
            AccessControlType = allow ? LfPortable.Security.AccessControl.AccessControlType.Allow : LfPortable.Security.AccessControl.AccessControlType.Deny;
            InheritedFrom = inheritedFrom;
        }

        public AccountReference AccountReference { get; private set; }
        public SecurityIdentifier IdentityReference { get { return AccountReference.ToSecurityIdentifier(); } }
        public EntryRights EntryRights { get; private set; }
        public EntryAccessScope EntryAccessScope { get; private set; }
        public LfPortable.Security.AccessControl.AccessControlType AccessControlType { get; private set; }
        /// <summary>The path of the folder the rule is inherited from; null for the entry's own rules.</summary>
        public string InheritedFrom { get; private set; }
        public bool IsInherited { get { return InheritedFrom != null; } }
        public InheritanceFlags InheritanceFlags { get { return GetInheritanceFlags(EntryAccessScope); } }
        public PropagationFlags PropagationFlags { get { return GetPropagationFlags(EntryAccessScope); } }

        public static InheritanceFlags GetInheritanceFlags(EntryAccessScope scope)
        {
            switch (scope)
            {
                case EntryAccessScope.ThisEntryOnly: return InheritanceFlags.None;
                case EntryAccessScope.ThisEntryAndSubFolders:
                case EntryAccessScope.SubFoldersOnly: return InheritanceFlags.ContainerInherit;
                case EntryAccessScope.ThisEntryAndSubfiles:
                case EntryAccessScope.SubFilesOnly: return InheritanceFlags.ObjectInherit;
                default: return InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit;
            }
        }

        public static PropagationFlags GetPropagationFlags(EntryAccessScope scope)
        {
            switch (scope)
            {
                case EntryAccessScope.SubEntriesOnly:
                case EntryAccessScope.SubFoldersOnly:
                case EntryAccessScope.SubFilesOnly: return PropagationFlags.InheritOnly;
                case EntryAccessScope.SubFoldersAndSubfiles: return PropagationFlags.InheritOnly | PropagationFlags.NoPropagateInherit;
                default: return PropagationFlags.None;
            }
        }

        /// <summary>The scope that the flags of a rule stand for.</summary>
        internal static EntryAccessScope ScopeOf(InheritanceFlags inheritance, PropagationFlags propagation)
        {
            for (EntryAccessScope s = EntryAccessScope.ThisEntryOnly; s <= EntryAccessScope.SubFoldersAndSubfiles; s++)
                if (GetInheritanceFlags(s) == inheritance && GetPropagationFlags(s) == propagation)
                    return s;
            return EntryAccessScope.ThisEntryAndSubEntries;
        }

        /// <summary>Whether a rule of this scope, set levelsUp folders above an entry (0: on the entry), applies to it.</summary>
        internal static bool Applies(EntryAccessScope scope, int levelsUp, EntryType type)
        {
            if (levelsUp == 0)
                return (GetPropagationFlags(scope) & PropagationFlags.InheritOnly) == 0;
            if ((GetPropagationFlags(scope) & PropagationFlags.NoPropagateInherit) != 0 && levelsUp > 1)
                return false;
            bool container = type == EntryType.Folder || type == EntryType.RecordSeries;
            return (GetInheritanceFlags(scope) & (container ? InheritanceFlags.ContainerInherit : InheritanceFlags.ObjectInherit)) != 0;
        }
    }
}
