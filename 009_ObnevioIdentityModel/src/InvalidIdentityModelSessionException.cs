using System;

namespace Obnevio.IdentityModel
{
    public class InvalidIdentityModelSessionException : Exception
    {
        public InvalidIdentityModelSessionException()
            : base("The security token does not name the session's server and realm.")
        {
        }
    }
}
