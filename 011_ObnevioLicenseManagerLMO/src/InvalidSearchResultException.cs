using System;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Instances of the InvalidSearchResultException class are thrown when the client attempts to search for objects of different types that are not allowed by the source code.
    /// </summary>
    public class InvalidSearchResultException : Exception
    {
        /// <summary>
        /// For internal use only. Creates an InvalidSearchResultException exception object.
        /// </summary>
        public InvalidSearchResultException() : base() { }
    }
}
