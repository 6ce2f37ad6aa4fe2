// Stand-in for the repository client SDK: a command on the connection.
namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfConnection
    {
        public LfCommand CreateCommand()
        {
            return new LfCommand(null, this);
        }
    }
}
