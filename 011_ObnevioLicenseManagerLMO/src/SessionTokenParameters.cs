using System.Collections.Generic;
using System.Linq;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// A class containing the credentials relevant to the type of session to be created.
    /// </summary>
    public class SessionTokenParameters
    {
        /// <summary>
        /// (Optional) The identity provider used to authenticate the session. -- Used during and after session creation
        /// </summary>
        public string IdentityProvider { get; set; }

        /// <summary>
        /// The MAC address of the device on which the session will run on. -- Used during session creation.
        /// </summary>
        public string MACAddress { get; set; }

        /// <summary>
        /// (Optional) If the user belongs to multiple organizations, his/her organization name must be specified. 
        /// This should only be used for users on prem and should not be used for cloud. If this is not specified for a 
        /// user without an  organization, no organization will be used. -- Used during session creation
        /// </summary>
        public string Organization { get; set; }

        /// <summary>
        /// (Optional) Account operation code used for authenticating account owners with access to multiple accounts. 
        /// A two or three letter code used to identify which account the session is performing operations in behalf of. 
        /// If an invalid operation code is supplied, the session will not be created. -- Used during session creation
        /// </summary>
        public string OpCode { get; set; }

        /// <summary>
        /// (Optional) The 2FA verification code. This verification code can be found in mobile apps such as Microsoft Authenticator or Google Authenticator apps. -- Used during session creation
        /// </summary>
        public string MfaCode { get; set; }

        /// <summary>
        /// The password of the user. This is required if logging in with a user name. -- Used during session creation
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The user name of the user. This is used if logging in with user credentials. -- Used during and after session creation
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// (Optional) Override checking the feature license of MAC addresses by the MAC address of the device. -- Used during session creation
        /// '1' : Override checking for the TEAM edition. Allow allows more than 2 TEAM login on a single MAC address. 
        /// </summary>
        public bool OverrideDeviceLicense { get; set; }

        /// <summary>
        /// (Optional) Create a renewable SessionToken -- Used during session creation
        /// </summary>
        public bool MakeTokenRenewable { get; set; }

        /// <summary>
        /// (Optional) Defatult: 1 year; maximum time the session can remain unused before expiration; in minutes -- Used during and after session creation
        /// </summary>
        public int RenewalInactivityTimeout { get; set; }

        /// <summary>
        /// For SAML federation, a collection of key-value pairs for each operation
        /// code parameter that should be passed in to session creation. -- Used during session creation
        /// </summary>
        public Dictionary<string, string> IdentityProviderParameters { get; set; }

        /// <summary>
        /// The relay state received from the SAML response -- Used during session creation
        /// </summary>
        public string RelayState { get; set; }

        /// <summary>
        /// The SAML response to use for federated login -- Used during session creation
        /// </summary>
        public string FederationSamlResponse { get; set; }

        /// <summary>
        /// (Optional) The source IP of the client being used. If set, forces LicenseManager to check that the session is being used from the IP. Use an empty string to ignore the property. -- Used during and after session creation
        /// </summary>
        public string SourceIP { get; set; }

        /// <summary>
        /// Defaults to true, so a MAC address is expected unless the caller explicitly turns this
        /// off.
        /// </summary>
        private bool needMacAddress = true;
        /// <summary>
        /// Whether the MAC_address is needed for this session. True by default. If no feature is needed via Repository API, then the server does not need a MAC address and the session
        /// can be created without it.
        /// </summary>
        public bool NeedMacAddress { 
            get
            {
                return needMacAddress;
            }
            set
            {
                needMacAddress = value;
            }
        }
    }
}
