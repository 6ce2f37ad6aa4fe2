using System;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Result of importing one page's image, text and location files. The three upload flags
    /// default to true and are set one by one only in the error constructor.
    /// </summary>
    public class ScanningImportPageResult : ScanningResult
    {
        #region Private Members

        private string imageToken;
        private string textToken;
        private string locationToken;

        private bool imageFileImportSuccessful = true;
        private bool textFileImportSuccessful = true;
        private bool locationFileImportSuccessful = true;

        #endregion Private Members

        #region Constructor(s)

        public ScanningImportPageResult() : base(true)
        { }

        public ScanningImportPageResult(string imageToken, string textToken, string locationToken) : base(true)
        {
            this.imageToken = imageToken;
            this.textToken = textToken;
            this.locationToken = locationToken;
        }

        /// <summary>
        /// The flags record which of the three files reached the server before the error.
        /// </summary>
        public ScanningImportPageResult(Exception error, bool imageFileUploaded, bool textFileUploaded, bool locFileUploaded)
            : base(error)
        {
            imageFileImportSuccessful = imageFileUploaded;
            textFileImportSuccessful = textFileUploaded;
            locationFileImportSuccessful = locFileUploaded;
        }

        #endregion Constructor(s)

        #region Object Properties

        public string ImageToken
        {
            get { return imageToken; }
            set { imageToken = value; }
        }

        public string TextToken
        {
            get { return textToken; }
            set { textToken = value; }
        }

        public string LocationToken
        {
            get { return locationToken; }
            set { locationToken = value; }
        }

        public bool ImageFileUploaded
        {
            get { return imageFileImportSuccessful; }
            set { imageFileImportSuccessful = value; }
        }

        public bool TextFileUploaded
        {
            get { return textFileImportSuccessful; }
            set { textFileImportSuccessful = value; }
        }

        public bool LocationFileUploaded
        {
            get { return locationFileImportSuccessful; }
            set { locationFileImportSuccessful = value; }
        }

        #endregion Object Properties
    }
}
