// Stand-in for the storage center library: the logger of a storage center and the least level it passes on.
namespace Obnevio.StorageCenter
{
    public class StorageContext
    {
        public StorageContext(EventHandlerLogger logger)
        {
            Logger = logger;
            MinLogLevel = LogLevel.Informational;
        }

        public EventHandlerLogger Logger { get; private set; }
        public LogLevel MinLogLevel { get; set; }
    }
}
