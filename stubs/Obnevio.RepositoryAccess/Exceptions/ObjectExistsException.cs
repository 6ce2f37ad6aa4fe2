// Stand-in for the repository client SDK: thrown when an entry of that name is already in the folder.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class ObjectExistsException : ObnevioRepositoryException
    {
        public ObjectExistsException(string message) : base(message, 10) { }

        protected ObjectExistsException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
