// Stand-in for the repository client SDK: thrown when data from the server (e.g. a change notification) cannot be read.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public class MalformedDataException : ObnevioRepositoryException
    {
        public MalformedDataException(string message) : base(message, 0) { }

        protected MalformedDataException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
