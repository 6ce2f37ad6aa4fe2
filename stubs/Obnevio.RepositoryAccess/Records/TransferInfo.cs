// Stand-in for the repository client SDK: one transfer step of a disposition schedule (to a location, after a number of months).
namespace Obnevio.RepositoryAccess.Records
{
    public class TransferInfo
    {
        internal TransferInfo(int id, int index, int locationId, int retentionMonths, RetentionInstructions instructions, string description)
        {
            Id = id;
            Index = index;
            LocationId = locationId;
            RetentionMonths = retentionMonths;
            Instructions = instructions;
            Description = description ?? "";
        }

        public int Id { get; internal set; }
        /// <summary>The step's place in the schedule, from 1.</summary>
        public int Index { get; internal set; }
        public int LocationId { get; private set; }
        /// <summary>Months kept at this location before the next step.</summary>
        public int RetentionMonths { get; private set; }
        public RetentionInstructions Instructions { get; private set; }
        public string Description { get; private set; }
    }
}
