// Stand-in for the repository client SDK: thrown when the repository server cannot be reached.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class NoConnectionException : ObnevioRepositoryException
    {
        public NoConnectionException(string message) : base(message, 3) { }

        protected NoConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
