// Stand-in for the repository client SDK: a repository error raised again with its code.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class ObnevioRepositoryException
    {
        public ObnevioRepositoryException(string message, Exception innerException) : base(message, innerException)
        {
            ObnevioRepositoryException inner = innerException as ObnevioRepositoryException;
            ErrorCode = inner != null ? inner.ErrorCode : 0;
        }

        public ObnevioRepositoryException(int errorCode, Exception innerException) : base(innerException.Message, innerException)
        {
            ErrorCode = errorCode;
        }
    }
}
