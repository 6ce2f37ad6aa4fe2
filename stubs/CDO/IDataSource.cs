// Stand-in for the CDO messaging COM library: where a message is read from.
namespace CDO
{
    public interface IDataSource
    {
        void OpenObject(object source, string interfaceName);
        void Save();
    }
}
