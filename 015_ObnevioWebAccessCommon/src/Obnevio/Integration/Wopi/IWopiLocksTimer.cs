/*
 * Contract for a timer that is started with a due time.
 */
using System.Timers;

namespace Obnevio.Integration.Wopi
{
    public interface IWopiLocksTimer
    {
        void Start(int dueTime);
    }
}
