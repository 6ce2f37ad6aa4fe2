/*
 * One shared file: its name, application data and a downloaded flag.
 */
using Newtonsoft.Json;

namespace Obnevio.WebAccess.Common.FileShare.DataObjects
{
    internal class ShareFileData
    {
        public string FileName;
        public string ApplicationFileData;
        public bool FileDownloaded;
    }
}
