// Stand-in for the repository client SDK: a read-only query connection to the repository's tables.
using System;

namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfConnection : IDisposable
    {
        public LfConnection(ISession session)
        {
            Session = Store.Entries.Of(session);
        }

        internal Session Session { get; private set; }

        internal bool IsOpen { get; private set; }

        public void Open()
        {
            Session.Store.Read(data => Session.GetAccount(data));
            IsOpen = true;
        }

        public void Dispose()
        {
            IsOpen = false;
        }
    }
}
