// Stand-in for the storage center library: a storage hub with its context (logging); the web app's state server works through it.
namespace Obnevio.StorageCenter
{
    public class StorageCenter
    {
        public StorageCenter(StorageHub hub, StorageContext context)
        {
            Hub = hub;
            Context = context;
        }

        public StorageHub Hub { get; private set; }
        public StorageContext Context { get; private set; }
    }
}
