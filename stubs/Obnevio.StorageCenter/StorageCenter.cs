// Stand-in for the storage center library: a storage hub with its context (logging); the web app's state server works through it.
namespace Obnevio.StorageCenter
{
    public class StorageCenter
    {
        private readonly StorageHub m_hub;
        private readonly StorageContext m_context;

        public StorageCenter(StorageHub hub, StorageContext context)
        {
            m_hub = hub;
            m_context = context;
        }
    }
}
