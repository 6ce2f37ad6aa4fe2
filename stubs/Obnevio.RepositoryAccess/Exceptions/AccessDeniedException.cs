// Stand-in for the repository client SDK: thrown when the session lacks the rights for an operation.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class AccessDeniedException : ObnevioRepositoryException
    {
        public AccessDeniedException(string message) : base(message, Rpc.RepositoryErrorCode.NoPrivilege) { }

        protected AccessDeniedException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
