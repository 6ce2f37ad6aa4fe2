// Stand-in for the repository client SDK: thrown when a session is not, or no longer, logged in.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class NotConnectedException : NoConnectionException
    {
        public NotConnectedException(string message) : base(message, 2) { }

        protected NotConnectedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
