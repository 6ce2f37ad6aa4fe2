using System;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// One chunk of a file upload. Token ties chunks together, and MoreData says whether more
    /// chunks follow.
    /// </summary>
    public class ScanningFileImportData
    {
        #region Private Members

        private string token = string.Empty;
        private byte[] data;
        private int length;
        private bool moreData;

        #endregion Private Members

        #region Constructor(s)

        public ScanningFileImportData()
        { }

        #endregion Constructor(s)

        #region Object Properties

        public string Token
        {
            get { return token; }
            set { token = value; }
        }

        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }

        public int Length
        {
            get { return length; }
            set { length = value; }
        }

        public bool MoreData
        {
            get { return moreData; }
            set { moreData = value; }
        }

        #endregion Object Properties

        #region System.Object Overridden Methods

        /// <summary>
        /// Length is shown only while more data follows. The last chunk shows only the token.
        /// </summary>
        public override string ToString()
        {
            if (MoreData)
            {
                return string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("TOKEN_PROMPT_X_LENGTH_PROMPT_Y_FORMATTER"), this.token, this.length);
            }
            else
            {
                return string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("TOKEN_PROMPT_X"), this.token);
            }
        }

        #endregion System.Object Overridden Methods
    }
}
