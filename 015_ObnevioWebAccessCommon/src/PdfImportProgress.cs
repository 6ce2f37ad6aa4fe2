using LFSO91Lib;
using LFPdfExporter91;
using LFPdfImporter91;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Immutable snapshot of a PDF import's state, percent and texts; default(PdfImportProgress)
    /// has null Message and Alert and 0 percent.
    /// </summary>
    public struct PdfImportProgress
    {
        private PdfImportState m_state;
        private int m_percent;
        private string m_message;
        private string m_alert;

        public PdfImportProgress(PdfImportState state, int percent, string message, string alert)
        {
            m_state = state;
            m_percent = percent;
            m_message = message;
            m_alert = alert;
        }

        /// <summary>
        /// Indicates the current state of the import progress
        /// </summary>
        public PdfImportState State
        {
            get { return m_state; }
        }

        /// <summary>
        /// Indicates percentage of progress
        /// </summary>
        public int PercentComplete
        {
            get { return m_percent; }
        }

        /// <summary>
        /// Message indicative of progress
        /// </summary>
        public string Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// Alert message that is displayed if there are warnings or errors
        /// </summary>
        public string Alert
        {
            get { return m_alert;}
        }
    }
}
