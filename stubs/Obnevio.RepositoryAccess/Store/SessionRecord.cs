// Stand-in for the repository server's session table: one logged-in session, shared by every process using the store.
using System;

namespace Obnevio.RepositoryAccess.Store
{
    internal class SessionRecord
    {
        public string Token;
        public string UserSid;
        public string UserName;
        public DateTime Created;
        public DateTime LastUsed;
    }
}
