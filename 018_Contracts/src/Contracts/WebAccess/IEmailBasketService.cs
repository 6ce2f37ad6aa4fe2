using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Email basket and file sharing for the current session.
    /// </summary>
    interface IEmailBasketService
    {
        /// <summary>
        /// gets the listing of the emails inside the email basket
        /// </summary>
        /// <returns></returns>
        MailListItem[] GetListing(string repoName);
        /// <summary>
        /// For removing attachments of files that will not be used for Email
        /// </summary>
        bool DeleteAttachments(string[] attachmentIDs);

        /// <summary>
        /// Get share urls for preview strings
        /// </summary>
        /// <param name="sendAs">indicates that image or pdf views are sent instead of native file</param>
        /// <returns></returns>
        PreviewLinkUrlInfo[] GetPreviewLinkUrls(int sendAs);

        ///<summary>
        /// To expose the path to web access
        /// </summary>
        string PATH_TO_WA_BASE
        {
            // This is a read-only base path, used when building links back into the application.
            get;
        }
        /// <summary>
        /// Takes all send options in one parameter object.
        /// </summary>
        string SendEmailEx(string repoName, SendEmailExParams emailParams);

        /// <summary>
        /// Starts sharing a basket of files using the provided email information.
        /// </summary>
        /// <param name="emailParams">Object containing email parameters.</param>
        /// <returns>A dictionary containing an error, if one was encountered while send a basket of files. Otherwise, the dictionary contains the share ID of the file shares.</returns>
        string FileShare(string repoName, SendEmailExParams emailParams);

        /// <summary>
        /// Starts sharing a basket of files using the provided email information on a separate thread and returns the task ID of the associated task.
        /// </summary>
        /// <param name="emailParams">Object containing email parameters.</param>
        /// <returns>An error key, if one was encountered while creating the task. Otherwise, the ID of the {TaskControl} is returned.</returns>
        string FileShareAsync(string repoName, SendEmailExParams emailParams);

        /// <summary>
        /// Updates the email basket.
        /// </summary>
        /// <param name="attachmentInfo">The information for the email attachments.</param>
        /// <param name="merge">Indicates whether user has clicked 'merge as one document' button</param>
        /// <param name="attachLinkGroup">Indicates whether user has clicked 'attach link' or 'attachment' button in email basket</param>
        /// <returns>status of the email basket after processing attachments</returns>
        Dictionary<string, object> UpdateEmailBasket(string repoName, BasketUpdateAttachmentInfo[] attachmentInfo, bool merge, bool attachLinkGroup);


        /// <summary>
        /// Check for a warning related to email bask containing links.
        /// </summary>
        /// <returns>empty string if there is no warning. otherwise a message describing the warning is returned.</returns>
        string CheckForSizeWarning(string repoName);
    }
}
