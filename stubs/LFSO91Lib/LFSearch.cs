// Stand-in for the repository's older COM API (LFSO91Lib): the LFSearch object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFSearch
    {
        public int TotalHits { get; set; }
        public LFSearchResultListing GetSearchResultListing(LFSearchListingParams p0, int p1)
        {
            throw new System.NotSupportedException("LFSearch.GetSearchResultListing is not kept by the repository store stand-in.");
        }
        public string Command { get; set; }
        public LFDatabase Database { get; set; }
        public Search_Status SearchStatus { get; set; }
        public void Cancel()
        {
            throw new System.NotSupportedException("LFSearch.Cancel is not kept by the repository store stand-in.");
        }
        public Search_Status UpdateSearchStatus()
        {
            throw new System.NotSupportedException("LFSearch.UpdateSearchStatus is not kept by the repository store stand-in.");
        }
        public LFSearch RefineSearch()
        {
            throw new System.NotSupportedException("LFSearch.RefineSearch is not kept by the repository store stand-in.");
        }
        public Fuzzy_Type Fuzzy { get; set; }
        public int FuzzyLetterNum { get; set; }
        public int FuzzyPercent { get; set; }
        public string DateFormat { get; set; }
        public int ContextHitLength { get; set; }
        public bool IncludeShortcut { get; set; }
        public string ComparisonCollation { get; set; }
        public bool EnableStemming { get; set; }
        public int FullTextSearchLimit { get; set; }
        public ILFContextHitListing GetContextHitListing(int p0, int p1)
        {
            throw new System.NotSupportedException("LFSearch.GetContextHitListing is not kept by the repository store stand-in.");
        }
        public void BeginSearch(bool p0)
        {
            throw new System.NotSupportedException("LFSearch.BeginSearch is not kept by the repository store stand-in.");
        }
        public void Dispose()
        {
            throw new System.NotSupportedException("LFSearch.Dispose is not kept by the repository store stand-in.");
        }
    }
}
