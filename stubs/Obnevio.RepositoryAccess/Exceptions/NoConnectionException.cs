// Stand-in for the repository client SDK: the connection to the repository is lost (its session ended or never began) or the server cannot be reached.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class NoConnectionException : ObnevioRepositoryException
    {
        public NoConnectionException(string message, int errorCode) : base(message, errorCode) { }

        public NoConnectionException(string message) : base(message, 3) { }

        protected NoConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
