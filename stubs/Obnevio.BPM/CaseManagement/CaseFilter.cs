// Stand-in for the BPM server client SDK: a filter query of a case listing.
namespace Obnevio.BPM.CaseManagement
{
    public class CaseFilter
    {
        private readonly string m_query;

        public CaseFilter(string query)
        {
            m_query = query;
        }
    }
}
