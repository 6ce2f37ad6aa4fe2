// Stand-in for the repository client SDK: the repository options seen through their interface, and the counter token.
namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions : IRepositoryOptions
    {
        public string this[string name]
        {
            get { return Text(name, null); }
        }

        /// <summary>The value of the repository-wide counter token (%(GlobalCounter)), setting "CounterTokenValue".</summary>
        public int CounterTokenValue { get { return Number("CounterTokenValue", 0); } }
    }
}
