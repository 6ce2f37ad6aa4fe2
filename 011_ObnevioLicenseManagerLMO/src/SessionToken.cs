using System;
using Obnevio.LicenseManager.LMO.LicenseManagerService;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// A <see cref="Obnevio.LicenseManager.LMO.SessionToken">SessionToken</see>
    /// object represents a Windows or Obnevio credentials verification.
    /// </summary>
    public class SessionToken
    {
        private LicenseManagerService.SessionToken m_Token;
        private string m_serializedToken;

        public SessionToken()
        {
            // Token starts as an empty service object, never null after construction. ApiVersion
            // therefore falls back to "1.0" until a real token is assigned.
            Token = new LicenseManagerService.SessionToken();
        }

        #region internal properties
        /// <value>The <see cref="Obnevio.LicenseManager.LMO.LicenseManagerService.SessionToken">SessionToken</see> object
        /// associated with the Session Token.</value>
        public LicenseManagerService.SessionToken Token
        {
            get { return m_Token; }
            internal set { m_Token = value; }
        }

        /// <value>The API version of the license manager.</value>
        public Version ApiVersion
        {
            get
            {
                // A null or empty version reports 1.0. Any other value must parse as a Version, or
                // this getter throws.
                if (m_Token == null || String.IsNullOrEmpty(m_Token.ApiVersion))
                    return new Version("1.0");

                return new Version(m_Token.ApiVersion);
            }
        }

        /// <value>Serialized assertion raw value.</value>
        public string SerializedToken
        {
            get { return m_serializedToken; }
            set { m_serializedToken = value; }
        }
        #endregion internal properties
    }
}
