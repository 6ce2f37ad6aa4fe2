using System;
using System.ServiceModel;

namespace Obnevio.WebAccess.Common
{
    #region EntrySuggestion Class

    /// <summary>
    /// This class is used to encapsulate a file/folder path that has been suggested to the user for storing a document.
    /// </summary>
    [Serializable]
    public class EntrySuggestion
    {
        #region EntrySuggestion Properties

        /// <summary>
        /// Gets and sets the path of the suggested entry
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Gets and sets the id of the suggested entry
        /// </summary>
        public int EntryId { get; set; }

        #endregion EntrySuggestion Properties
    }

    #endregion EntrySuggestion Class
    
}
