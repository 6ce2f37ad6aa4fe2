// Stand-in for the BPM server client SDK: the filter of a listing request.
namespace Obnevio.BPM
{
    public class EntityListingSettings
    {
        public CaseManagement.CaseFilter Filter { get; set; }
    }
}
