using System.IO;
using DocumentProcessor91;
using LFSO91Lib;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common.Imaging
{
    public partial class BitmapCache
    {
        /// <summary>
        /// Renders the page of the key (its scale, in the format asked for) into a file of the
        /// web app's temporary folder and makes it the key's cache entry. The cache manager
        /// drops entries by age and disk use; pagePriority does not change that order here.
        /// </summary>
        private CacheEntry ExportFunc(WebAccessSession waSession, CacheKey key, LFDocumentPages docpages, Document_Format format, int pagePriority)
        {
            string fileName = Path.Combine(Configuration.GetTempDirectoryPath(), "BitmapCache", System.Guid.NewGuid().ToString("N") + ".img");
            Directory.CreateDirectory(Path.GetDirectoryName(fileName));
            DocumentExporter exporter = new DocumentExporterClass();
            lock (docpages)
            {
                docpages.UnmarkAllPages();
                foreach (LFPage page in docpages)
                {
                    if (page.PageID == key.PageGuid)
                    {
                        docpages.MarkPage(page);
                    }
                }
                exporter.AddSourcePages(docpages);
                docpages.UnmarkAllPages();
            }
            exporter.Format = format;
            exporter.Scale = key.Scale;
            exporter.ExportToFile(fileName);
            return new CacheEntry(key, fileName);
        }
    }
}
