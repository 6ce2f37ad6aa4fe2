/*
 * Holds API credentials for the signing service, hides the password when copying them for the
 * front end, and recovers it when an edited copy comes back.
 */
using System;

namespace Web.Util.Cloud
{
    [Serializable]
    public class DocuSignCredentials : IOmitToFront<DocuSignCredentials>
    {
        private const string DummyString = "euGFoilnbUxsyUUCnioXUPGAixzvyzajTbxaFraEHkoGxLkHnbxUYmUthUFiGRxK";

        public string ApiEmail { get; set; }
        public string ApiPassword { get; set; }
        public string ApiKey { get; set; }
        public string ApiUrl { get; set; }
        public string ApiAccountID { get; set; }

        /// <summary>
        /// A non-empty password becomes the fixed DummyString and an empty one stays empty; ApiUrl
        /// is left out of the copy.
        /// </summary>
        public DocuSignCredentials OmitValuesToFront()
        {
            return new DocuSignCredentials
            {
                ApiAccountID = this.ApiAccountID,
                ApiEmail = this.ApiEmail,
                ApiKey = this.ApiKey,
                ApiPassword = string.IsNullOrEmpty(this.ApiPassword) ? string.Empty : DummyString,
            };
        }

        public DocuSignCredentials RestoreOmittedValues(DocuSignCredentials source)
        {
            // An ordinal match means only an untouched placeholder is replaced. With a stored
            // "p1", a returned DummyString gives "p1", while a returned "p2" or an empty password
            // is kept as sent. ApiUrl always comes from source.
            if (DummyString.Equals(this.ApiPassword, StringComparison.Ordinal))
            {
                this.ApiPassword = source.ApiPassword;
            }
            this.ApiUrl = source.ApiUrl;
            return this;
        }
    }
}
