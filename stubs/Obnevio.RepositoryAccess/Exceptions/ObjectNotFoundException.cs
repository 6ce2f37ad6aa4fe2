// Stand-in for the repository client SDK: thrown when an entry, field, template or account does not exist.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class ObjectNotFoundException : ObnevioRepositoryException
    {
        public ObjectNotFoundException(string message) : base(message, Rpc.RepositoryErrorCode.NoSuchEntry) { }

        protected ObjectNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
