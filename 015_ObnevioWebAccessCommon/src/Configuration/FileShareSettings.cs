/*
 * Exposes the file-share attributes of one configuration XML node as typed properties, reading and
 * writing through the ConfigNode base. Enabled is parsed with a default of false. The API key is
 * stored encrypted: the setter encrypts before writing and the getter decrypts after reading, so
 * callers handle plain text.
 */
using Obnevio.WebAccess.Resources;
using System;
using System.Xml.XPath;

namespace Obnevio.WebAccess.Common.Configurations
{
    internal class FileShareSettings : ConfigNode, IFileShareSettings
    {
        public FileShareSettings(XPathNavigator node) : base(node) { }

        public bool Enabled
        {
            get { return StringUtil.GetBooleanValue(GetAttribute("Enabled"), false); }
            set { SetAttribute("Enabled", value.ToString()); }
        }

        public string FileShareEndpoint
        {
            get { return GetAttribute("Endpoint"); }
            set { SetAttribute("Endpoint", value); }
        }
        public string FileShareSenderEmail
        {
            get { return GetAttribute("SenderEmail"); }
            set { SetAttribute("SenderEmail", value); }
        }
        public string FileShareApiKey
        {
            get
            {
                string encrypted = GetAttribute("ApiKey");
                // A missing or empty attribute is returned unchanged, without attempting
                // decryption.
                if (string.IsNullOrEmpty(encrypted)) { return encrypted; }
                StringUtil.DecryptCredential(encrypted, out string apiKey);
                return apiKey;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Clearing the key writes an empty attribute, which the getter hands back
                    // without decrypting.
                    SetAttribute("ApiKey", "");
                    return;
                }
                StringUtil.EncryptCredential(value, out string encrypted);
                // A null result from encryption throws with a localized message rather than
                // writing an empty or partial value.
                if (encrypted == null) { throw new Exception(StringTable.GetString("GENERAL_ENCRYPTION_ERROR")); }
                SetAttribute("ApiKey", encrypted);
            }
        }
        public string FileShareRegion
        {
            get { return GetAttribute("Region"); }
            set { SetAttribute("Region", value); }
        }
        public string FileShareAccountId
        {
            get { return GetAttribute("AccountId"); }
            set { SetAttribute("AccountId", value); }
        }
    }
}
