// Stand-in for the document services SDK: the text extraction engine for electronic files, which is not installed here (IsExtractorAvailable is false).
using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.DocumentServices
{
    public class TextExtractor : IDisposable
    {
        public event DocumentImporter.PageImportedEventHandler ImportingPageEvent;

        public static bool IsExtractorAvailable()
        {
            return false;
        }

        public static TextExtractor LoadExtractor()
        {
            throw new NotSupportedException("No text extraction engine is installed.");
        }

        public bool OverwriteText { get; set; }

        public void ExtractFrom(DocumentInfo document)
        {
            throw new NotSupportedException("No text extraction engine is installed.");
        }

        public void Dispose()
        {
        }
    }
}
