using System;

namespace Obnevio.IdentityModel
{
    public class UserNotFoundException : Exception
    {
        public UserNotFoundException()
            : base("The user was not found.")
        {
        }
    }
}
