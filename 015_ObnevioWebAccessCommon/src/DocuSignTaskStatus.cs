using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The state of one send to the e-signature service, polled by the browser under its token.
    /// </summary>
    [Serializable]
    public class DocuSignTaskStatus
    {
        private string m_exceptionMessage;

        public string Token { get; set; }
        public bool InProgress { get; set; } = true;
        public bool Success { get; set; }
        public bool Failed { get; set; }

        /// <summary>Keeps the error of a failed send; only its message survives storage.</summary>
        public void SetException(Exception ex)
        {
            m_exceptionMessage = ex == null ? null : ex.Message;
        }

        public Exception GetException()
        {
            return m_exceptionMessage == null ? null : new Exception(m_exceptionMessage);
        }
    }
}
