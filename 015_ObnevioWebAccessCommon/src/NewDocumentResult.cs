using System;
using System.ServiceModel;

namespace Obnevio.WebAccess.Common
{
    #region NewDocumentResult Class

    /// <summary>
    /// This class stores the information related to a document that has been uploaded
    /// to the server and given an Entry ID but has not necessarily been given a name, nor linked
    /// with an actual file/folder path.
    /// </summary>
    [Serializable]
    public class NewDocumentResult
    {
        #region Properties

        /// <summary>
        /// Gets and sets the id of the document that has been created as a result of uploading the file
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Gets and sets the name of the document that has been created as a result of uploading the file
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets and sets the parent entry id of the document that has been created as a result of uploading the file
        /// </summary>
        public int GrandParentID { get; set; }

        #endregion Properties
    }

    #endregion NewDocumentResult Class
}
