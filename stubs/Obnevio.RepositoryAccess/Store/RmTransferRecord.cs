// Stand-in for the repository server's database: one transfer step of a disposition schedule.
namespace Obnevio.RepositoryAccess.Store
{
    internal class RmTransferRecord
    {
        public int Id;
        public int Index;
        public int LocationId;
        /// <summary>Months kept at this location before the next step.</summary>
        public int RetentionMonths;
        public int Instructions;
        public string Description = "";
    }
}
