// Stand-in for the storage center library: a log message with its exception.
using System;

namespace Obnevio.StorageCenter
{
    public class LogPackage
    {
        public string Message { get; set; }
        public Exception Exception { get; set; }
    }
}
