using System;
using System.Text;

namespace Obnevio.WebAccess.Common.Scanning
{
    /// <summary>
    /// Result of session negotiation: the server and repository versions, the authenticated user,
    /// the key and challenge response, and the server locale.
    /// </summary>
    public class ScanningNegotiationResult : ScanningResult
    {
        #region Private Members

        private string waVersion;
        private string lfVersion;
        private string authenticatedUser;
        private string authenticationKey;
        private string challengeResponse;
        private ScanningNegotiationResults results;
        private ScanningDateTimeInfo serverLocale;
        /// <summary>
        /// Set when the object is built, in UTC. A deserialized result replaces it through the
        /// setter.
        /// </summary>
        private DateTime timeStamp = DateTime.UtcNow;

        #endregion Private Members

        #region Constructor(s)

        public ScanningNegotiationResult()
        { }

        public ScanningNegotiationResult(string waVersion, string lfVersion, string user, ScanningNegotiationResults results)
            : base(true)
        {
            this.waVersion = waVersion;
            this.lfVersion = lfVersion;
            this.authenticatedUser = user;
            this.results = results;
        }

        public ScanningNegotiationResult(string waVersion, string lfVersion, string user, string challengeResponse,
                       string authenticationKey, ScanningNegotiationResults results) : base(true)
        {
            this.waVersion = waVersion;
            this.lfVersion = lfVersion;
            this.authenticatedUser = user;
            this.results = results;
            this.authenticationKey = authenticationKey;
            this.challengeResponse = challengeResponse;
        }

        public ScanningNegotiationResult(Exception ex)
            : base(ex)
        {
        }
        #endregion Constructor(s)

        #region Object Properties

        public ScanningNegotiationResults Results
        {
            get { return this.results; }
            set { this.results = value; }
        }

        public DateTime Timestamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public string WebAccessVersion
        {
            get { return waVersion; }
            set { waVersion = value; }
        }

        public string ObnevioVersion
        {
            get { return lfVersion; }
            set { lfVersion = value; }
        }

        public string AuthenticatedUser
        {
            get { return authenticatedUser; }
            set { authenticatedUser = value; }
        }

        public string AuthenticationKey
        {
            get { return authenticationKey; }
            set { authenticationKey = value; }
        }

        public string ChallengeResponse
        {
            get { return challengeResponse; }
            set { challengeResponse = value; }
        }

        public ScanningDateTimeInfo ServerLocale
        {
            get { return serverLocale; }
            set { serverLocale = value; }
        }

        #endregion Object Properties

        #region ScanningResult Overridden Methods

        /// <summary>
        /// Prints the versions and user as they are, and the challenge response and key only
        /// through MaskSecret, then appends the base class output.
        /// </summary>
        protected override void OnFormatReturnValue(StringBuilder debugMessage)
        {
            debugMessage.AppendFormat(Obnevio.WebAccess.Resources.StringTable.GetString("WA_VERSION_PROMPT_X_FORMATTER"), this.waVersion);
            debugMessage.AppendLine();
            debugMessage.AppendFormat(Obnevio.WebAccess.Resources.StringTable.GetString("LF_VERSION_PROMPT_X_FORMATTER"), this.lfVersion);
            debugMessage.AppendLine();
            debugMessage.AppendFormat(Obnevio.WebAccess.Resources.StringTable.GetString("AUTHENTICATED_USER_PROMPT_X_FORMATTER"), this.authenticatedUser);
            debugMessage.AppendLine();
            debugMessage.AppendFormat(Obnevio.WebAccess.Resources.StringTable.GetString("CHALLENGE_RESPONSE_PROMPT_X_FORMATTER"), MaskSecret(this.challengeResponse));
            debugMessage.AppendLine();
            debugMessage.AppendFormat(Obnevio.WebAccess.Resources.StringTable.GetString("AUTHENTICATION_KEY_PROMPT_X_FORMATTER"), MaskSecret(this.authenticationKey));
            debugMessage.AppendLine();
            debugMessage.AppendFormat(Obnevio.WebAccess.Resources.StringTable.GetString("RESULT_PROMPT_X_FORMATTER"), this.results);
            debugMessage.AppendLine();
            base.OnFormatReturnValue( debugMessage );
        }

        /// <summary>
        /// Keeps null and "" as they are so a missing value still shows as absent. Any other value
        /// becomes a fixed mask, so its length is not shown.
        /// </summary>
        private static string MaskSecret(string value)
        {
            return string.IsNullOrEmpty(value) ? value : "********";
        }

        #endregion ScanningResult Overridden Methods
    }
}
