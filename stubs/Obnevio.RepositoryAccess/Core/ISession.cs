// Stand-in for the repository client SDK: what callers use of a repository session.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial interface ISession
    {
        Guid Guid { get; }
        bool IsConnected { get; }
        bool IsAuthenticated { get; }
        bool KeepAlive { get; set; }
        bool AutoReconnect { get; set; }
        string UserName { get; }
        Repository Repository { get; }
        SessionLocale GetSessionLocale();
        void Close();
    }
}
