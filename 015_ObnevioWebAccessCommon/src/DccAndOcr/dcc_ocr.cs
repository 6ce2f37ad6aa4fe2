using System;

namespace Obnevio.WebAccess.Common.DccAndOcr
{
    /// <summary>
    /// Thrown when given port number is outside allowed range
    /// </summary>
    public class InvalidPortNumberException : Exception
    {
        /// <summary>
        /// With no message, Message falls back to the generic text that System.Exception supplies.
        /// </summary>
        public InvalidPortNumberException()
        {
        }

        public InvalidPortNumberException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the error that led to the port being rejected as InnerException, so the original
        /// cause is not lost.
        /// </summary>
        public InvalidPortNumberException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

    }

    /// <summary>
    /// Thrown when a node inside DC cluster can't be contacted.
    /// </summary>
    public class UnableToContactNode : Exception
    {
        public UnableToContactNode()
        {
        }

        public UnableToContactNode(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Wraps the failure that stopped the node from being reached, so callers can still read
        /// its cause and stack trace through InnerException.
        /// </summary>
        public UnableToContactNode(String message, Exception innerException)
            : base(message, innerException)
        {
        }

    }

    /// <summary>
    /// Thrown when a node is not a Scheduler.
    /// </summary>
    public class NotSchedulerException : Exception
    {
        public NotSchedulerException()
        {
        }

        public NotSchedulerException(String message)
            : base(message)
        {
        }

        public NotSchedulerException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

    }

    /// <summary>
    /// Thrown when a node does not have a OCR Module Running.
    /// </summary>
    public class OcrModuleUnavilableException : Exception
    {
        public OcrModuleUnavilableException()
        {
        }

        public OcrModuleUnavilableException(String message)
            : base(message)
        {
        }

        /// <summary>
        /// Keeps the underlying error as InnerException alongside the caller's message.
        /// </summary>
        public OcrModuleUnavilableException(String message, Exception innerException)
            : base(message, innerException)
        {
        }

    }

    /// <summary>
    /// Thrown when a node is less than the required DC version
    /// </summary>
    public class MinimumDCCSVersionException : Exception
    {
        public MinimumDCCSVersionException()
        {        
        }

        public MinimumDCCSVersionException(String message)
            : base (message)
        {
        }

        public MinimumDCCSVersionException(String message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

}
