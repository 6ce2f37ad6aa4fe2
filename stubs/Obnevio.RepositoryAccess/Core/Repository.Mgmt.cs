// Stand-in for the repository client SDK: the repository's web sign-in lists of directory accounts.
using System.Linq;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Repository
    {
        public static void GrantLogOnAccess(SecurityIdentifier sid, ISession session)
        {
            SetLogOnAccess(sid, 1, session);
        }

        public static void DenyLogOnAccess(SecurityIdentifier sid, ISession session)
        {
            SetLogOnAccess(sid, 2, session);
        }

        public static void RevokeLogOnAccess(SecurityIdentifier sid, ISession session)
        {
            SetLogOnAccess(sid, 0, session);
        }

        public static void RevokeLogOnAccess(System.Collections.Generic.IEnumerable<AccountReference> accounts, ISession session)
        {
            foreach (AccountReference account in accounts)
                RevokeLogOnAccess(account.ToSecurityIdentifier(), session);
        }

        public static SessionInfoReader EnumSessions(ISession session)
        {
            Session s = Entries.Of(session);
            return new SessionInfoReader(s.Store.Read(data => data.Sessions.Values.OrderBy(r => r.Created).Select(r => new SessionInfo(r)).ToList()));
        }

        public static SessionInfoReader EnumSessions(SessionInfoFields fields, ISession session)
        {
            return EnumSessions(session);
        }

        /// <summary>The running long operations; the store does the work of each at once, so there are none.</summary>
        public static ObnevioObjectReader<LongOperation> EnumLongOperations(ISession session)
        {
            Entries.Of(session);
            return new ObnevioObjectReader<LongOperation>(new LongOperation[0]);
        }

        /// <summary>Ends another session (its user is signed out); needs the connection privilege.</summary>
        public static void TerminateSession(int sessionId, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.ConnectionAdmin) == 0)
                    throw new AccessDeniedException("Ending sessions needs the connection privilege.");
                string token = data.Sessions.Keys.FirstOrDefault(t => SessionInfo.IdOf(t) == sessionId);
                if (token == null)
                    throw new ObjectNotFoundException("Session " + sessionId + " not found.");
                data.Sessions.Remove(token);
            });
        }

        private static void SetLogOnAccess(SecurityIdentifier sid, int access, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.TrusteeAdmin) == 0)
                    throw new AccessDeniedException("Changing trustees needs the trustee privilege.");
                data.ExtraOf(sid.Value).LogOnAccess = access;
            });
        }
    }
}
