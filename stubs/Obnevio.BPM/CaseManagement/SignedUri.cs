// Stand-in for the BPM server client SDK: a signed address of a file on the BPM server.
namespace Obnevio.BPM.CaseManagement
{
    public class SignedUri
    {
        public string Url { get; set; }
    }
}
