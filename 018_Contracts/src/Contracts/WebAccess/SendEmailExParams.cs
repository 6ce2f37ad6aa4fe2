/*
 * Parameters for sending by email: send mode and image format codes, an Outlook flag, recipient,
 * sender, subject, message, password, selected watermarks, audit reasons and comments, share
 * expiry in days and a size-warning confirmation.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Web;

namespace Contracts.WebAccess
{
    public class SendEmailExParams
    {
        public int sendAs;
        public int imageFormat;
        public bool useOutlook;
        public string emailDestination;
        public string emailSenderAddress;
        public string emailSubject;
        public string emailMessage;
        public string password;
        public string selectedWatermarks;
        /// <summary>
        /// Both audit dictionaries are null unless assigned, so readers see null rather than an
        /// empty map when none is given.
        /// </summary>
        public Dictionary<String, Int32> auditReasonDict;
        public Dictionary<String, String> auditCommentDict;
        public int shareExpirationInDays;
        public bool shareSizeWarningConfirmed;
    }
}
