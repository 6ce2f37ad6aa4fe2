/*
 * Defines an exception type that adds no fields or behaviour, only passing an optional message and
 * inner exception to Exception.
 */
using System;

namespace Obnevio.WebAccess.Common.Imaging
{
    public class ImageExceedsResizeLimitsException : Exception
    {
        public ImageExceedsResizeLimitsException()
        {

        }

        public ImageExceedsResizeLimitsException(string message)
            : base(message)
        {

        }

        /// <summary>
        /// Keeps the underlying failure as InnerException so its stack trace survives rethrowing.
        /// </summary>
        public ImageExceedsResizeLimitsException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
