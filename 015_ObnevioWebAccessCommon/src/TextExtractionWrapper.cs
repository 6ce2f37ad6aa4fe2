/*
 * Regenerates a document's page text with a text extractor, optionally deleting all existing pages
 * first.
 */
using DocumentProcessor91;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common
{
    public partial class TextExtractionWrapper
    {
        private ITextExtractor m_extractor;
        public TextExtractionWrapper()
        {
            m_extractor = new TextExtractor();
        }

        public void Extract(LFDocument doc, bool deletePages)
        {
            if (deletePages)
            {
                LFDocumentPages pages = doc.Pages;
                pages.MarkAllPages();
                pages.DeleteMarkedPages();
            }

            m_extractor.TextLinesPerPage = 60;
            // Extracts at 60 text lines per page, starting from page 1, and replaces the text of
            // existing database pages.
            m_extractor.ExtractText(doc, 1, Import_Page_Action.ipaReplaceDBPage);
        }
    }
}
