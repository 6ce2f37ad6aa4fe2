/*
 * Declares the client that shares files with recipient emails, lists existing shares overall or
 * for one sender SID, and revokes shares by recipient.
 */
using System.Collections.Generic;

using Obnevio.WebAccess.Common.FileShare.DataObjects;

namespace Obnevio.WebAccess.Common.FileShare
{
    public interface IFileShareClient
    {
        /// <summary>
        /// Takes the file properties and their share paths as two separate lists, along with an
        /// expiry in days, the sender details, a password and the email text.
        /// </summary>
        void ShareFiles(List<ShareFileProperties> files, List<string> shareFilePaths, int expirationInDays, string accountId, string senderEmail, string senderSid, List<string> recipientEmails, string password, string emailSubject, string emailBody, string userNameFromClaims, string WABasePath);

        FileShareInfo[] GetShareListing();

        FileShareInfo[] GetShareListingForUser(string senderSid);

        void RevokeShares(ShareRecipient[] recipients);
    }
}
