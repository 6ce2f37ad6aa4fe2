using System;

namespace Obnevio.IdentityModel
{
    public class PasswordExpiredException : Exception
    {
        public PasswordExpiredException()
            : base("The user's password has expired.")
        {
        }
    }
}
