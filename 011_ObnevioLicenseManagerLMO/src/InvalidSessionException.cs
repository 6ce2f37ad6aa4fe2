using System;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Thrown when the client attempts to access the license server without getting authenticated.
    /// </summary>
    public class InvalidSessionException : Exception
    {
        /// <summary>
        /// For internal use only. Creates an InvalidSessionException exception object.
        /// </summary>
        public InvalidSessionException() : base() { }
    }
}
