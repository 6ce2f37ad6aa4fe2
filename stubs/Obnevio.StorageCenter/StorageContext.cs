// Stand-in for the storage center library: the logger of a storage center and the least level it passes on.
namespace Obnevio.StorageCenter
{
    public class StorageContext
    {
        private readonly EventHandlerLogger m_logger;

        public StorageContext(EventHandlerLogger logger)
        {
            m_logger = logger;
            MinLogLevel = LogLevel.Informational;
        }

        public LogLevel MinLogLevel { get; set; }
    }
}
