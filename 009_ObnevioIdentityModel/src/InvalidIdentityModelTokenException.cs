using System;

namespace Obnevio.IdentityModel
{
    public class InvalidIdentityModelTokenException : Exception
    {
        public InvalidIdentityModelTokenException()
            : base("The security token is not a valid token of this identity provider.")
        {
        }
    }
}
