// Stand-in for the BPM server client SDK: file uploads; no BPM server is here, so they fail.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obnevio.BPM.Uploads
{
    public static class Uploads
    {
        public static Task<UploadInfo> UploadBusinessEntityFile(string filePath, Dictionary<string, string> headers, BPMServerRegistration registration)
        {
            return registration.Unavailable<UploadInfo>();
        }
    }
}
