/*
 * Bundles a file's raw bytes with its repository name, output format, extension, file name and a
 * maximum page count.
 */
using Obnevio.DocumentServices;

namespace Contracts.WebAccess
{
    public class FileInformation
    {
        public byte[] fileData { get; set; }
        public string repoName { get; set; }
        public OutputFormat format { get; set; }
        public string extension { get; set; }
        public string filename { get; set; }
        public int maxPageCount { get; set; }
    }
}
