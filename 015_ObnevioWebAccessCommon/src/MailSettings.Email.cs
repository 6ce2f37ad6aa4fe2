using System;

namespace Obnevio.WebAccess.Common
{
    /// <summary>The mail section as the e-mail basket's dialog reads it (IMailSettings).</summary>
    public partial class MailSettings : IMailSettings
    {
        /// <summary>Whether the settings were tested (the Verified attribute: yes, true or 1).</summary>
        public bool IsVerified
        {
            get { return StringUtil.IsYesTrueOrOne(Verified); }
            set { Verified = value ? "Yes" : "No"; }
        }

        /// <summary>The largest message the mail server takes, in bytes; 0 when not set.</summary>
        public int MaxMessageSizeBytes
        {
            get { return String.IsNullOrEmpty(GetAttribute("MaxMessageSizeBytes")) ? 0 : int.Parse(GetAttribute("MaxMessageSizeBytes")); }
            set { SetAttribute("MaxMessageSizeBytes", value.ToString()); }
        }

        public string AWSAccessKey
        {
            get { return GetAttribute("AWSAccessKey"); }
            set { SetAttribute("AWSAccessKey", value); }
        }

        public string AWSSecretKey
        {
            get { return GetAttribute("AWSSecretKey"); }
            set { SetAttribute("AWSSecretKey", value); }
        }

        public string AWSProfileName
        {
            get { return GetAttribute("AWSProfileName"); }
            set { SetAttribute("AWSProfileName", value); }
        }

        public string AWSProfilesLocation
        {
            get { return GetAttribute("AWSProfilesLocation"); }
            set { SetAttribute("AWSProfilesLocation", value); }
        }

        public string AWSRegion
        {
            get { return GetAttribute("AWSRegion"); }
            set { SetAttribute("AWSRegion", value); }
        }
    }
}
