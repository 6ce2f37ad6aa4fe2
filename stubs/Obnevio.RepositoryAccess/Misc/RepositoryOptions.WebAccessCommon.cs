// Stand-in for the repository client SDK: the repository options seen through their interface.
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions : IRepositoryOptions
    {
        public string this[string name]
        {
            get { return Text(name, null); }
        }
    }
}
