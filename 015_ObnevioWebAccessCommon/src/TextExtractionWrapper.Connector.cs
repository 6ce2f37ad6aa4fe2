using System;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The text of a document's electronic file, on the newer API (the document services' text extractor).</summary>
    public partial class TextExtractionWrapper : IDisposable
    {
        /// <summary>Whether the text of an electronic file of the extension can be extracted (an extraction engine is installed).</summary>
        public bool IsExtensionSupported(string extension)
        {
            return !string.IsNullOrEmpty(extension) && TextExtractor.IsExtractorAvailable();
        }

        /// <summary>Makes the document's page text from its electronic file, replacing the text there is.</summary>
        public void Extract(DocumentInfo doc, bool deletePages)
        {
            if (deletePages)
            {
                doc.DeletePages(new PageRange(1, doc.PageCount));
            }
            using (TextExtractor extractor = TextExtractor.LoadExtractor())
            {
                extractor.OverwriteText = true;
                extractor.ExtractFrom(doc);
            }
        }

        public void Dispose()
        {
        }
    }
}
