// Stand-in for the storage center library: the kinds of persistent store.
namespace Obnevio.StorageCenter
{
    public enum StorageTech
    {
        Memory,
        Dynamo
    }
}
