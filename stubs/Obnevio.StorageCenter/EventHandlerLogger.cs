// Stand-in for the storage center library: hands its log messages to the caller's event handlers.
using System;

namespace Obnevio.StorageCenter
{
    public class EventHandlerLogger
    {
        public event EventHandler<string> OnDebug;
        public event EventHandler<string> OnMessage;
        public event EventHandler<string> OnErrorMessage;
        public event EventHandler<Exception> OnErrorException;
        public event EventHandler<LogPackage> OnErrorMessageWithException;
        public event EventHandler<Exception> OnCriticalException;
        public event EventHandler<LogPackage> OnCriticalMessageWithException;
    }
}
