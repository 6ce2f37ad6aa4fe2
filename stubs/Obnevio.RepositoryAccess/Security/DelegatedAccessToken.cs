// Stand-in for the repository client SDK: a token another program uses to act as a session's user.
using System;

namespace Obnevio.RepositoryAccess
{
    public class DelegatedAccessToken
    {
        internal DelegatedAccessToken(string userName, string password, DateTime expires)
        {
            UserName = userName;
            Password = password;
            Expires = expires;
        }

        public string UserName { get; private set; }
        public string Password { get; private set; }
        public DateTime Expires { get; private set; }
    }
}
