using System;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// For internal use only. Instances of the InvalidSearchPathException class are thrown when the client attempts to search for objects out of scope or invalid starting point.
    /// </summary>
    public class InvalidSearchPathException : Exception
    {
        /// <summary>
        /// For internal use only. Creates an InvalidSearchPathException exception object.
        /// </summary>
        public InvalidSearchPathException() : base() { }
    }
}
