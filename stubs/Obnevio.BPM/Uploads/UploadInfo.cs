// Stand-in for the BPM server client SDK: the answer to a file upload.
namespace Obnevio.BPM.Uploads
{
    public class UploadInfo
    {
        public class UploadProps
        {
            public FileReference FileRef { get; set; }
        }

        public UploadProps Props { get; set; }
    }
}
