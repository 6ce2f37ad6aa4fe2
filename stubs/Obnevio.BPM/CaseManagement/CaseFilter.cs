// Stand-in for the BPM server client SDK: a filter query of a case listing.
namespace Obnevio.BPM.CaseManagement
{
    public class CaseFilter
    {
        public CaseFilter(string query)
        {
            Query = query;
        }

        public string Query { get; private set; }
    }
}
