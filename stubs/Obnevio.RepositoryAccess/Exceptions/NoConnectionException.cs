// Stand-in for the repository client SDK: the connection to the repository is lost (its session ended or never began, or the server cannot be reached).
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class NoConnectionException : ObnevioRepositoryException
    {
        public NoConnectionException(string message) : base(message, 3) { }

        public NoConnectionException(string message, int errorCode) : base(message, errorCode) { }

        protected NoConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
