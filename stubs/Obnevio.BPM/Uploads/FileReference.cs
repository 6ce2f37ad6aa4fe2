// Stand-in for the BPM server client SDK: a file kept on the BPM server.
namespace Obnevio.BPM.Uploads
{
    public class FileReference
    {
        public string Identifier { get; set; }
    }
}
