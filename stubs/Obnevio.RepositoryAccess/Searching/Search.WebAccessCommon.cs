// Stand-in for the repository client SDK: the search options and run state the web app's library uses.
// A search of the store runs to its end at once, so a begun search is already complete.
namespace Obnevio.RepositoryAccess
{
    public partial class Search
    {
        public string DateFormat { get; set; }
        public FuzzyType FuzzyType { get; set; }
        public int FuzzyFactor { get; set; }
        public string ComparisonCollationRule { get; set; }
        public SearchExecutionMode ExecutionMode { get; set; }
        public bool UseModernSearchOnCloud { get; set; }
        public SearchStatus Status { get; private set; }

        /// <summary>Runs the search; it is complete when this returns, whether or not the caller waits.</summary>
        public void BeginRun(bool waitUntilFinished)
        {
            Status = SearchStatus.Running;
            Run();
            Status = SearchStatus.Completed;
        }

        public SearchStatus UpdateStatus()
        {
            return Status;
        }

        public void Cancel()
        {
            if (Status == SearchStatus.Running)
                Status = SearchStatus.Cancelled;
        }
    }
}
