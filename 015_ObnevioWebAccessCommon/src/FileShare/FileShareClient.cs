using System;
using System.Collections.Generic;

using Obnevio.WebAccess.Common.FileShare.DataObjects;

namespace Obnevio.WebAccess.Common.FileShare
{
    /// <summary>
    /// The repository's file shares (files sent by e-mail link to outside recipients), kept by the
    /// cloud's file share service. An installation on premises has no such service: it lists no
    /// shares, and sharing files is refused.
    /// </summary>
    public partial class FileShareClient : IFileShareClient
    {
        private readonly WARepository m_repository;
        private readonly WAConfiguration m_configuration;

        public FileShareClient(WARepository repository, WAConfiguration configuration)
        {
            m_repository = repository;
            m_configuration = configuration;
        }

        public void ShareFiles(List<ShareFileProperties> files, List<string> shareFilePaths, int expirationInDays, string accountId, string senderEmail, string senderSid, List<string> recipientEmails, string password, string emailSubject, string emailBody, string userNameFromClaims, string WABasePath)
        {
            throw new NotSupportedException("This installation has no file share service.");
        }

        public FileShareInfo[] GetShareListing()
        {
            return new FileShareInfo[0];
        }

        public FileShareInfo[] GetShareListingForUser(string senderSid)
        {
            return new FileShareInfo[0];
        }

        public void RevokeShares(ShareRecipient[] recipients)
        {
            if (recipients != null && recipients.Length > 0)
            {
                throw new InvalidOperationException("No file share of the repository " + m_repository.Name + " can be revoked: this installation has no file share service.");
            }
        }
    }
}
