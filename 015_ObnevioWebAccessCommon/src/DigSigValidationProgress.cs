/*
 * Carries one snapshot of digital-signature validation progress: state, percent complete, current
 * entry path, message and alert. The constructor sets all five values, and the properties only
 * read them back.
 */
namespace Obnevio.WebAccess.Common
{
    public struct DigSigValidationProgress
    {
        private DigSigValidationState m_state;
        private int m_percent;
        private string m_currentEntrypath;
        private string m_message;
        private string m_alert;
        /// <summary>
        /// No range check is made, so percent is stored as given; default(DigSigValidationProgress)
        /// has 0 percent, null strings and the enum's zero value.
        /// </summary>
        public DigSigValidationProgress(DigSigValidationState state, int percent, string curEntryPath, string message, string alert)
        {
            m_state = state;
            m_percent = percent;
            m_currentEntrypath = curEntryPath;
            m_message = message;
            m_alert = alert;
        }
        public DigSigValidationState State
        {
            get
            {
                return m_state;
            }
        }
        public int PercentComplete
        {
            get
            {
                return m_percent;
            }
        }
        public string CurrentEntryPath
        {
            get
            {
                return m_currentEntrypath;
            }
        }
        public string Message
        {
            get
            {
                return m_message;
            }
        }
        public string Alert
        {
            get
            {
                return m_alert;
            }
        }
    }

}
