using System;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.OutlookStorage
{
    /// <summary>
    /// The Exchange web service a message's Exchange addresses are looked up with (the site's mail
    /// settings), and whether the user keeps addresses of the Exchange kind ([SETTINGS]AllowEXAddress).
    /// </summary>
    public class OutlookWebServiceSettings
    {
        public OutlookWebServiceSettings(WAUserSettings settings)
        {
            MailSettings mail = Configuration.GetConfiguration().MailSettings;
            Location = mail.EWSUrl;
            User = mail.EWSUser;
            Password = mail.EWSPassword;
            AllowEXAddress = settings != null && string.Equals(settings.GetUserAttribute("[SETTINGS]AllowEXAddress"), "true", StringComparison.InvariantCultureIgnoreCase);
        }

        public string Location { get; private set; }
        public string User { get; private set; }
        public string Password { get; private set; }
        public bool AllowEXAddress { get; private set; }

        internal void Apply(Message message)
        {
            message.wsLocation = Location;
            message.wsUser = User;
            message.wsPass = Password;
            message.AllowEXAddress = AllowEXAddress;
        }
    }
}
