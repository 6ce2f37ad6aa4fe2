using System;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Options the client sends to open a scanning session.
    /// </summary>
    public class ScanningNegotiationProperties
    {
        #region Private Members

        private string user;
        private string sharingKey;
        private string challenge;
        private ScanningNegotiationFlags negotationFlags;
        /// <summary>
        /// -1 means no cached scan entry was given.
        /// </summary>
        private int cachedSessionEntry = -1;

        #endregion Private Members

        #region Constructor

        public ScanningNegotiationProperties()
        {
        }
        #endregion Constructor

        #region Object Properties

        public string User
        {
            get { return user; }
            set { user = value; }
        }

        public string SharingKey
        {
            get { return sharingKey; }
            set { sharingKey = value; }
        }

        public string Challenge
        {
            get { return challenge; }
            set { challenge = value; }
        }

        public ScanningNegotiationFlags Options
        {
            get { return negotationFlags; }
            set { negotationFlags = value; }
        }

        public int CachedScanEntry
        {
            get { return cachedSessionEntry; }
            set { cachedSessionEntry = value; }
        }

        #endregion Object Properties

        #region System.Object Overridden Methods

        public override string ToString()
        {
            // Writes the sharing key and challenge as plain text, so this string also holds those
            // values.
            return string.Format("{0}; {1}; {2}; {3}; {4}", this.user, this.sharingKey, this.challenge, this.cachedSessionEntry, this.negotationFlags);
        }

        #endregion System.Object Overridden Methods
    }
}
