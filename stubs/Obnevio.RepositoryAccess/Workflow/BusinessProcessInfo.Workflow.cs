// Stand-in for the repository client SDK: how long the finished instances of a business process took on average.
namespace Obnevio.RepositoryAccess
{
    public partial class BusinessProcessInfo
    {
        /// <summary>In seconds; 0 while no instance has finished.</summary>
        public double AverageDuration { get; internal set; }
    }
}
