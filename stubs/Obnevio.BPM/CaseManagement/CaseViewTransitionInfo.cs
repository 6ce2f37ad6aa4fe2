// Stand-in for the BPM server client SDK: a transition (XSLT) of a case view.
namespace Obnevio.BPM.CaseManagement
{
    public class CaseViewTransitionInfo
    {
        public NameProps Props { get; set; }
    }
}
