/*
 * Wraps any exception as the inner exception, leaving the outer message empty.
 */
using System;

namespace Obnevio.IdentityModel
{
    public class UnknownIdentityProviderErrorException : Exception
    {
        public UnknownIdentityProviderErrorException(Exception ex)
            : base(string.Empty, ex)
        {
        }
    }
}
