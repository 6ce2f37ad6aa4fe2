// Stand-in for the BPM server client SDK: the uploaded file a transition is made from.
namespace Obnevio.BPM.CaseManagement
{
    public class CaseViewUploadInfo
    {
        public string Identifier { get; set; }
    }
}
