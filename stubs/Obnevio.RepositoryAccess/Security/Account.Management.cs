// Stand-in for the repository client SDK: listing the repository's users and groups.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Account
    {
        public static ObnevioObjectReader<IAccountInfo> EnumUsers(ISession session, string filter = null)
        {
            return Enum(session, true, filter);
        }

        public static ObnevioObjectReader<IAccountInfo> EnumGroups(ISession session, string filter = null)
        {
            return Enum(session, false, filter);
        }

        /// <summary>Accounts of one kind, by name; a filter keeps the names that contain it.</summary>
        private static ObnevioObjectReader<IAccountInfo> Enum(ISession session, bool users, string filter)
        {
            Session s = Entries.Of(session);
            return new ObnevioObjectReader<IAccountInfo>(s.Store.Read(data => data.Accounts
                .Where(a => a.IsUser == users && a.Sid.StartsWith("S-1-9-1-"))
                .Where(a => string.IsNullOrEmpty(filter) || a.Name.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(a => a.Name, StringComparer.OrdinalIgnoreCase)
                .Select(a => (IAccountInfo)Info(data, a, s)).ToList()));
        }

        internal static AccountInfo Info(StoreData data, AccountRecord a, Session s)
        {
            AccountInfo info = a.IsUser ? new UserInfo(a) : new GroupInfo(a, s);
            info.Load(data, a, s);
            info.Groups = data.Accounts.Where(g => !g.IsUser && g.Members.Contains(a.Sid)).Select(g => g.Name).ToArray();
            return info;
        }
    }
}
