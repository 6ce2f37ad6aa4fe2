// Stand-in for the repository client SDK: the session's server name, and tokens that let another program (a workflow) go on as the session's user.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        public string HostName { get { return m_serverName; } }

        /// <summary>A new session of the same user; its token is the password the other program signs in with.</summary>
        public DelegatedAccessToken GetDelegatedAccessToken(DateTime expires, int maxUses, Privileges privileges, bool allowRenew)
        {
            string token = Guid.NewGuid().ToString("N");
            Store.Write(data =>
            {
                AccountRecord account = GetAccount(data);
                data.Sessions[token] = new SessionRecord { Token = token, UserSid = account.Sid, UserName = account.Name, Created = DateTime.UtcNow, LastUsed = DateTime.UtcNow };
                return 0;
            });
            return new DelegatedAccessToken(m_userName, token, expires);
        }
    }
}
