// Stand-in for the BPM server client SDK: how a case type takes tags.
namespace Obnevio.BPM.CaseManagement
{
    public class CaseTagInfo
    {
        public bool AllowMultiple { get; set; }
    }
}
