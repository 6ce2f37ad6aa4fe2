// Stand-in for the repository client SDK: a long operation of the server (delete, restore, …); the store does the work when it is started, so it is complete when handed back.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class LongOperation : IDisposable
    {
        internal LongOperation(Action work)
        {
            work();
            IsOpen = true;
            IsCompleted = true;
            PercentComplete = 100;
        }

        public bool IsOpen { get; private set; }
        public bool IsCompleted { get; private set; }
        public int PercentComplete { get; private set; }
        /// <summary>0: the work was done (a failure is thrown when the operation is started).</summary>
        public int ErrorCode { get; private set; }
        public string ErrorMessage { get; private set; }

        public void Refresh()
        {
        }

        /// <summary>Nothing is left to cancel: the work is done.</summary>
        public void Cancel()
        {
        }

        public void Close()
        {
            IsOpen = false;
        }

        public void Dispose()
        {
            Close();
        }
    }
}
