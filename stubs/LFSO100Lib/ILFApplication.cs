// Stand-in for the repository server's COM client (LFSO100Lib): the entry object.
namespace LFSO100Lib
{
    public interface ILFApplication
    {
        /// <summary>Every repository of the servers this machine reaches.</summary>
        ILFCollection GetAllDatabases(bool refresh);
    }
}
