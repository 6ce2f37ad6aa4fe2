// Stand-in for the repository client SDK: reading, creating and deleting directory (LDAP) server profiles.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class LdapServerProfile
    {
        public static LdapServerProfileInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                LdapServerProfileRecord r = data.LdapServerProfiles.FirstOrDefault(x => x.Id == id);
                if (r == null)
                    throw new ObjectNotFoundException("Directory server profile " + id + " not found.");
                return new LdapServerProfileInfo(r).Load(data, r, s);
            });
        }

        public static LdapServerProfileInfo Create(LdapServerProfileInfo info, ISession session)
        {
            Session s = Entries.Of(session);
            int id = 0;
            Write(s, data =>
            {
                if (string.IsNullOrWhiteSpace(info.Name) || data.LdapServerProfiles.Any(x => string.Equals(x.Name, info.Name, StringComparison.OrdinalIgnoreCase)))
                    throw new ObjectExistsException("A directory server profile named " + info.Name + " already exists.");
                var r = new LdapServerProfileRecord { Id = data.LdapServerProfiles.Select(x => x.Id).Where(x => x != int.MaxValue).DefaultIfEmpty(0).Max() + 1 };
                data.LdapServerProfiles.Add(r);
                info.SaveTo(data, r);
                id = r.Id;
            });
            return GetInfo(id, session);
        }

        public static void Delete(int id, ISession session)
        {
            Write(Entries.Of(session), data =>
            {
                if (data.LdapServerProfiles.RemoveAll(x => x.Id == id) == 0)
                    throw new ObjectNotFoundException("Directory server profile " + id + " not found.");
                data.LdapServerProfileDetails.Remove(id);
            });
        }

        internal static void Write(Session s, Action<StoreData> change)
        {
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TrusteeAdmin) == 0)
                    throw new AccessDeniedException("Changing directory server profiles needs the trustee privilege.");
                change(data);
            });
        }
    }
}
