using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.FileShare
{
    /// <summary>What the user chose to share the e-mail basket's documents by a secure share link.</summary>
    public class DirectShareEmailParams
    {
        public Dictionary<string, string> auditCommentDict;
        public Dictionary<string, int> auditReasonDict;
        public List<string> emailDestinations;
        public string emailMessage;
        public string emailSenderAddress;
        public string emailSubject;
        public string password;
        public string selectedWatermarks;
        public int shareExpirationInDays;
        public bool shareSizeWarningConfirmed;
    }
}
