// Stand-in for the imaging library's error: data that cannot be decoded or encoded.
using System;

namespace Obnevio.Imaging
{
    public class ObnevioImagingException : Exception
    {
        public ObnevioImagingException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
