// Stand-in for the repository client SDK: the base of the errors the repository reports, with their error code.
using System;
using System.Runtime.Serialization;

namespace Obnevio.RepositoryAccess
{
    [Serializable]
    public partial class ObnevioRepositoryException : Exception
    {
        public ObnevioRepositoryException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        protected ObnevioRepositoryException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            ErrorCode = info.GetInt32("ErrorCode");
        }

        public int ErrorCode { get; private set; }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ErrorCode", ErrorCode);
        }
    }
}
