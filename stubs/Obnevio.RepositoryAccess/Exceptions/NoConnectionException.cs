// Stand-in for the repository client SDK: the connection to the repository is lost (its session ended or never began).
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public class NoConnectionException : ObnevioRepositoryException
    {
        public NoConnectionException(string message, int errorCode) : base(message, errorCode) { }

        protected NoConnectionException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
// Stand-in for the repository client SDK: thrown when the repository server cannot be reached.
    public partial class NoConnectionException : ObnevioRepositoryException
        public NoConnectionException(string message) : base(message, 3) { }
