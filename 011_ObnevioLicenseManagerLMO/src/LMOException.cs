using System;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// A failure reported by the license manager. ErrorCode holds one of the LMErrorCodes values
    /// (0, ErrUnknown, when the server gave none, e.g. it could not be reached).
    /// </summary>
    public class LMOException : Exception
    {
        public int ErrorCode { get; set; }

        public LMOException(string message) : base(message) { }

        public LMOException(string message, Exception innerException) : base(message, innerException) { }
    }
}
