// Stand-in for the repository client SDK: the server's named devices; the store registers none (no client device registers with it).
namespace Obnevio.RepositoryAccess.Admin
{
    public class NamedDeviceDatabase
    {
        private NamedDeviceDatabase()
        {
        }

        public static NamedDeviceDatabase GetFromServerInstance(Server server)
        {
            return new NamedDeviceDatabase();
        }

        public void UnregisterNamedDevice(string deviceId)
        {
            throw new ObjectNotFoundException("Named device " + deviceId + " not found.");
        }
    }
}
