using System;

namespace Obnevio.WebAccess.Common.FileShare
{
    public partial class FileShareClient
    {
        /// <summary>The longest a share may last, in days, as the file share service allows; this installation has no such service.</summary>
        public int GetMaxShareExpiration()
        {
            throw new NotSupportedException("This installation has no file share service.");
        }

        /// <summary>The address the repository's users send shares and mails from: the secure share's sender, else the mail settings' reply address.</summary>
        public static string GetSenderAddressHelper(WARepository repo)
        {
            WAConfiguration config = WAConfigHelper.GetConfiguration();
            string sender = config.FileShareSettings.FileShareSenderEmail;
            return string.IsNullOrEmpty(sender) ? config.MailSettings.ReplyEmail : sender;
        }
    }
}
