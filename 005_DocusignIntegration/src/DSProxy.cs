/*
 * Wraps the DocuSign SOAP API for one set of stored API credentials and exposes template lookup,
 * envelope sending and address book reads. It logs in as the API user and, optionally, as a sender
 * acting on someone else's behalf. GetProxy resolves credentials from DSProxyInfo's static
 * dictionary, loading them from DynamoDB first in the cloud overload, and the constructor logs in
 * at once through EnsureConnection. Setting both SOBOUserName and SOBOEmail logs in the delegated
 * sender and clears the caches; SOBOProxy then prefers that client and falls back to the API
 * user's. Templates, the template list and the address book are each cached per instance for
 * twenty minutes, and send failures are rethrown as localized exceptions.
 */
using Amazon.DynamoDBv2;
using DocusignIntegration.CredentialAPI;
using DocusignIntegration.DocuSignAPI;
using DocusignIntegration.Helper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text.RegularExpressions;
using Web.Util.Cloud;

namespace DocusignIntegration
{
    [Serializable]
    public class DSProxy
    {
        #region Class Members
        /// <summary>
        /// Set together with m_proxyAsSOBOUser by EnvelopeHelper.GetSendOnBehalfOf_Credentials;
        /// GetAddressBook compares it by reference with the API login to decide whether to merge a
        /// second address book.
        /// </summary>
        internal LoginResult m_loginResultAsSOBOUser;
        /// <summary>
        /// Filled by LoginAsAPIUser; its Accounts list decides which accounts GetAddressBook reads.
        /// </summary>
        internal LoginResult m_loginResultAsAPIUser;
        /// <summary>
        /// Not serialized; a null client is what SOBOProxy and EnsureConnection treat as needing a
        /// fresh login.
        /// </summary>
        [NonSerialized]
        internal APIServiceSoapClient m_proxyAsAPIUser;
        [NonSerialized]
        internal APIServiceSoapClient m_proxyAsSOBOUser;

        // SOBO is Term for Send on behalf of, this is how we refered to it before it officially became Delegated Send
        private string m_SOBOUserName;
        private string m_SOBOEmail;
        private string m_apiEmail = "";
        private string m_apiPassword = "";
        private string m_apiKey = "";
        private string m_apiUrl = "";
        private string m_apiAcccountID = "";
        private EnvelopeTemplateDefinition[] m_cachedEnvelopeTemplateDefinitions;
        /// <summary>
        /// Template cache keyed by template id; each value pairs the template with its fetch time
        /// for the twenty-minute age check, and every read and write goes through
        /// m_cachedEnvelopeTemplatesDictLock.
        /// </summary>
        private Dictionary<string, KeyValuePair<EnvelopeTemplate, DateTime>> m_cachedEnvelopeTemplatesDict = new Dictionary<string, KeyValuePair<EnvelopeTemplate, DateTime>>();
        private object m_cachedEnvelopeTemplatesDictLock = new object();
        private DateTime m_cachedEnvelopeTemplateDefinitionsFetchTime = DateTime.MinValue;
        private AddressBookItem[] m_cachedAddressBook;
        private DateTime m_cachedAddressBookFetchTime = DateTime.MinValue;
        #endregion

        #region Constructor, Connection Handling
        /// <summary>
        /// Private, so instances come only from GetProxy; because it logs in right away,
        /// construction throws when the URL is empty or the API login fails.
        /// </summary>
        private DSProxy(DSProxyInfo apiCredentials)
        {
            if (apiCredentials == null) throw new Exception("No valid DocuSign API credentials found");

            m_apiEmail = apiCredentials.DSAPIEmail;
            m_apiPassword = apiCredentials.DSAPIPassword;
            m_apiKey = apiCredentials.DSAPIKey;
            m_apiUrl = apiCredentials.DSAPIUrl;
            m_apiAcccountID = apiCredentials.DSAIPAccountID;

            EnsureConnection();
        }

        /// <summary>
        /// A null or empty repository means the default entry under the empty key. When the
        /// repository has no entry but the default exists, the default is also stored under the
        /// repository name, e.g. repo "sales" with only "" registered ends with both keys pointing
        /// at the same DSProxyInfo. Returns null when neither exists; each successful call builds a
        /// new instance and so logs in again.
        /// </summary>
        public static DSProxy GetProxy(string repo)
        {
            if (string.IsNullOrEmpty(repo)) repo = "";
            DSProxyInfo dsProxyInfo = null;
            if (DSProxyInfo.dsProxyInfoDict.ContainsKey(repo))
                dsProxyInfo = DSProxyInfo.dsProxyInfoDict[repo];
            else if (DSProxyInfo.dsProxyInfoDict.TryGetValue("", out dsProxyInfo))
                DSProxyInfo.dsProxyInfoDict[repo] = dsProxyInfo;

            if (dsProxyInfo != null) return new DSProxy(dsProxyInfo);

            return null;
        }

        /// <summary>
        /// Unlike the other overload, a repository with no entry first gets its credentials through
        /// DocuSign.LoadCredentials with the DynamoDB client. SetAPICredentials keeps them only
        /// after a successful login that lists the account, so the TryGetValue that follows can
        /// still come up empty.
        /// </summary>
        public static DSProxy GetProxy(string repo, string acsAccountId, IAmazonDynamoDB ddbClient, string tableName = null)
        {
            DSProxyInfo dsProxyInfo = null;

            if (DSProxyInfo.dsProxyInfoDict.ContainsKey(repo))
                dsProxyInfo = DSProxyInfo.dsProxyInfoDict[repo];
            else
            {
                DocuSignCredentials credentials = DocuSign.LoadCredentials(ddbClient, tableName, repo, acsAccountId);

                if (credentials != null)
                {
                    DSProxyInfo.SetAPICredentials(credentials.ApiEmail,
                        credentials.ApiPassword,
                        credentials.ApiKey,
                        credentials.ApiUrl,
                        credentials.ApiAccountID,
                        repo);
                }

                DSProxyInfo.dsProxyInfoDict.TryGetValue(repo, out dsProxyInfo);
            }

            // Falls back to the default credentials and aliases them under the repository name,
            // just as the other overload does.
            if (dsProxyInfo == null)
            {
                if (DSProxyInfo.dsProxyInfoDict.TryGetValue("", out dsProxyInfo))
                    DSProxyInfo.dsProxyInfoDict[repo] = dsProxyInfo;

                if (dsProxyInfo == null) return null;
            }

            return new DSProxy(dsProxyInfo);
        }
        #endregion


        #region SOBO Properties
        public string SOBOUserName
        {
            get { return m_SOBOUserName; }
            // Each setter attempts a SOBO login, which does nothing until both name and email are
            // set, so whichever is assigned second triggers it; reassigning either one logs in
            // again and clears the caches.
            set
            {
                m_SOBOUserName = value;
                LoginAsSOBOUser();
            }
        }
        public string SOBOEmail
        {
            get { return m_SOBOEmail; }
            set
            {
                m_SOBOEmail = value;
                LoginAsSOBOUser();
            }
        }
        public string DocuSignErrorMsg { get; set; }

        /// <summary>
        /// Used for every template and send call. It tries a SOBO login when no SOBO client exists;
        /// if that yields none (blank settings, or an email equal to the API email), it returns the
        /// API user's client, logging that in first if needed.
        /// </summary>
        private APIServiceSoapClient SOBOProxy
        {
            get
            {
                if (m_proxyAsSOBOUser == null) LoginAsSOBOUser();
                if (m_proxyAsSOBOUser != null) return m_proxyAsSOBOUser;
                if (m_proxyAsAPIUser == null) LoginAsAPIUser();
                return m_proxyAsAPIUser != null ? m_proxyAsAPIUser : null;
            }
        }
        #endregion


        #region SOAP utilities
        private void LoginAsAPIUser()
        {
            var credentialProxy = new CredentialSoapClient();

            try
            {
                m_loginResultAsAPIUser = credentialProxy.Login(m_apiEmail, m_apiPassword, false);
            }
            finally
            {
                // Close on a faulted channel throws, so a faulted credential client is aborted
                // instead; this runs even when Login itself throws.
                if (credentialProxy.State == CommunicationState.Faulted) credentialProxy.Abort();
                else credentialProxy.Close();
            }

            // Login can report failure without throwing; that case clears the API proxy and raises
            // the configuration error.
            if (m_loginResultAsAPIUser.Success)
            {
                // If no returned account matches the configured account id (case-insensitive),
                // FirstOrDefault yields null and reading UserID throws; the catch turns that into
                // the same configuration error.
                try
                {
                    // Get API user ID from login result
                    string apiUserID = m_loginResultAsAPIUser.Accounts.FirstOrDefault(x => string.Equals(x.AccountID, m_apiAcccountID, StringComparison.InvariantCultureIgnoreCase)).UserID;

                    // Create proxy for API user
                    m_proxyAsAPIUser = new APIServiceSoapClient("APIServiceSoap", m_apiUrl);
                    // The user name joins the integrator key and the account's user id, e.g. key K
                    // and user id 42 give "[K]42"; the password is the API user's.
                    m_proxyAsAPIUser.ClientCredentials.UserName.UserName = string.Format("[{0}]{1}", m_apiKey, apiUserID);
                    m_proxyAsAPIUser.ClientCredentials.UserName.Password = m_apiPassword;
                    
                }
                catch (Exception)
                {
                    throw new Exception(DSStringTable.GetString("DOCUSIGN_API_CONFIGURATION_INVALID"));
                }
            }
            else
            {
                m_proxyAsAPIUser = null;
                throw new Exception(DSStringTable.GetString("DOCUSIGN_API_CONFIGURATION_INVALID"));
            }
        }

        private void LoginAsSOBOUser()
        {
            // Skips when the name or email is blank, or when the sender email equals the API email
            // (ordinal, case-sensitive); any earlier SOBO client is then left in place.
            if (!string.IsNullOrWhiteSpace(SOBOUserName)
                && !string.IsNullOrWhiteSpace(SOBOEmail)
                && !string.Equals(SOBOEmail, m_apiEmail))
            {
                // Caches are cleared first because the templates and the address book depend on
                // which sender is acting.
                ClearCachedData();
                EnvelopeHelper.GetSendOnBehalfOf_Credentials(
                    SOBOUserName,
                    SOBOEmail,
                    m_apiKey,
                    m_apiAcccountID,
                    m_apiEmail,
                    m_apiPassword,
                    m_apiUrl,
                    out m_loginResultAsSOBOUser,
                    out m_proxyAsSOBOUser);
            }
        }

        /// <summary>
        /// Fetch times are left as they are; the null and missing-key checks alone force fresh
        /// reads.
        /// </summary>
        private void ClearCachedData()
        {
            m_cachedAddressBook = null;
            m_cachedEnvelopeTemplateDefinitions = null;
            m_cachedEnvelopeTemplatesDict = new Dictionary<string, KeyValuePair<EnvelopeTemplate, DateTime>>();
        }

        /// <summary>
        /// Created, Opening and Opened count as usable; only faulted, closing or closed channels
        /// lead to a new login.
        /// </summary>
        private static bool IsChannelInvalid(IClientChannel channel)
        {
            return channel.State == CommunicationState.Faulted ||
                   channel.State == CommunicationState.Closed ||
                   channel.State == CommunicationState.Closing ;
        }

        /// <summary>
        /// Requires a configured URL, then re-logs the API user when its client is missing, its
        /// channel is unusable or its login result is null. A SOBO login is renewed only when a
        /// SOBO client already exists.
        /// </summary>
        public void EnsureConnection()
        {
            if (string.IsNullOrEmpty(m_apiUrl))
                throw new Exception("The API URL is not configured correctly.");

            if (m_proxyAsAPIUser == null)
                LoginAsAPIUser();

            if (m_proxyAsAPIUser != null)
            {
                if (IsChannelInvalid(m_proxyAsAPIUser.InnerChannel))
                    LoginAsAPIUser();
                if (m_loginResultAsAPIUser == null)
                    LoginAsAPIUser();
            }

            if (m_proxyAsSOBOUser != null)
            {
                if (IsChannelInvalid(m_proxyAsSOBOUser.InnerChannel))
                    LoginAsSOBOUser();
                if (m_loginResultAsSOBOUser == null)
                    LoginAsSOBOUser();
            }
        }

        /// <summary>
        /// Each client is set to null after closing, so later calls log in again; any close error
        /// is swallowed.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                if (m_proxyAsAPIUser != null)
                {
                    m_proxyAsAPIUser.Close();
                    m_proxyAsAPIUser = null;
                }

                if (m_proxyAsSOBOUser != null)
                {
                    m_proxyAsSOBOUser.Close();
                    m_proxyAsSOBOUser = null;
                }
            }
            catch (Exception)
            {
                // do nothing
            }
        }
        #endregion

        // This function relies on the SOBOProxy
        public EnvelopeTemplate GetDocuSignTemplateByGUID(string templateID)
        {
            // Fails fast with ArgumentException before any network call when the sender settings
            // are empty.
            RequireValidSOBOSettings();

            KeyValuePair<EnvelopeTemplate, DateTime> value;
            bool envFoundInCache = false;

            // The lock covers only dictionary access; the fetch below runs outside it, so two
            // callers may fetch the same template at once and the later write wins.
            lock (m_cachedEnvelopeTemplatesDictLock)
            {
                envFoundInCache = m_cachedEnvelopeTemplatesDict.TryGetValue(templateID, out value);
            }

            if (envFoundInCache)
            {	// Uses cached data if it has been less than 20 minutes since we last fetched this templte
                // Age is measured in local time from the stored fetch time, e.g. a template
                // fetched at 10:00 is served from cache at 10:19 and fetched again at 10:20.
                if (DateTime.Now.Subtract(value.Value) < TimeSpan.FromMinutes(20))
                {
                    return value.Key;
                }
            }

            EnvelopeTemplate env = null;
            try
            {
                env = SOBOProxy.RequestTemplate(templateID, false);
                lock (m_cachedEnvelopeTemplatesDictLock)
                {
                    m_cachedEnvelopeTemplatesDict[templateID] = new KeyValuePair<EnvelopeTemplate, DateTime>(env, DateTime.Now);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return env;
        }

        // This function relies on the SOBOProxy
        public EnvelopeTemplateDefinition[] GetDocuSignTemplates()
        {
            RequireValidSOBOSettings();

            if (m_cachedEnvelopeTemplateDefinitions != null)
            {	// Uses cached data if it has been less than 20 minutes since we last fetched all the DocuSign templates
                if (DateTime.Now.Subtract(m_cachedEnvelopeTemplateDefinitionsFetchTime) < TimeSpan.FromMinutes(20))
                {
                    return m_cachedEnvelopeTemplateDefinitions;
                }
            }

            // The list is requested for the configured account and stamped with the current time,
            // so it is reused for twenty minutes or until a new SOBO login clears it.
            m_cachedEnvelopeTemplateDefinitions = SOBOProxy.RequestTemplates(m_apiAcccountID, true);
            m_cachedEnvelopeTemplateDefinitionsFetchTime = DateTime.Now;
            
            return m_cachedEnvelopeTemplateDefinitions;
        }

        #region Send envelope
        /// <summary>
        /// Returns true only after the send completes: every exception goes to
        /// PrettifyExceptionMessages, which always throws.
        /// </summary>
        public bool SendDocuSignEnvelopeByTemplate(string repository, List<DocumentData> docsData, string templateID, string subj, string text, Role[] roles)
        {
            RequireValidSOBOSettings();
            try
            {
                // Document data is checked before any envelope objects are built or any call is
                // made.
                EnvelopeHelper.ValidateDocumentData(docsData);

                EnvelopeInformation envelopeInfo = new EnvelopeInformation();
                envelopeInfo.Subject = subj;
                envelopeInfo.EmailBlurb = text;
                envelopeInfo.AccountId = m_apiAcccountID;

                // Set recipients
                Recipient[] recipients = EnvelopeHelper.ConstructRecipients(roles);

                // Setup the template ID with the role(s)
                TemplateReferenceRoleAssignment[] roleAssignments = EnvelopeHelper.CreateFinalRoleAssignments(recipients);

                TemplateReference templateRef = new TemplateReference();
                templateRef.TemplateLocation = TemplateLocationCode.Server;
                templateRef.Template = templateID;

                // Assign recipients to the template
                templateRef.RoleAssignments = roleAssignments;

                // The full template, taken from the twenty-minute cache when fresh, is handed to
                // SendEnvelopeAsTemplate along with the server template reference.
                EnvelopeTemplate template = GetDocuSignTemplateByGUID(templateID);

                // Send the file data to docusign
                EnvelopeHelper.SendEnvelopeAsTemplate(SOBOProxy, m_apiAcccountID, templateRef, envelopeInfo, recipients, docsData, template);
            }
            catch (Exception ex)
            {
                PrettifyExceptionMessages(ex, docsData);
            }

            return true;
        }

        /// <summary>
        /// Maps known DocuSign fault texts, compared after Trim either exactly or by prefix, to
        /// DocuSignGeneralException or DocuSignTemplateErrorException with localized text.
        /// Unrecognised messages rethrow the original exception, so every path ends in a throw.
        /// </summary>
        private void PrettifyExceptionMessages(Exception ex, List<DocumentData> docsData)
        {
            DocuSignException dex;
            string originalMessage = ex.Message.Trim();

            if (originalMessage == "The UserID does not have a valid membership in this Account.")
            {
                dex = new DocuSignGeneralException(
                    string.Format(DSStringTable.GetString("SENDER_NOT_IN_ACCOUNT_FORMAT"), SOBOEmail),
                    ex);
            }
            else if (originalMessage == "The pagenumber specified in the tab element is not in the document that the tab refers to.")
            {
                dex = new DocuSignGeneralException(
                    string.Format(DSStringTable.GetString("UNEXPECTEDLY_SHORT_DOCUMENT")),
                    ex);
            }
            else if (originalMessage.StartsWith("The DocumentId specified in the tab element does not refer to a document in this envelope"))
            {
                // Splitting on runs of non-digits leaves only the numbers in the message, and the
                // prefix itself holds none. For example, a tail of " DocumentId 3." yields ["3"],
                // so documentId is "3" and it is reported against docsData.Count.
                string[] numbers = Regex.Split(originalMessage, @"\D+")
                    .Where(x => !string.IsNullOrWhiteSpace(x))
                    .ToArray();
                string documentId = "";
                if (numbers.Length > 0)
                {
                    documentId = numbers[0];
                    dex = new DocuSignGeneralException(
                        string.Format(DSStringTable.GetString("UNEXPECTED_NUMBER_OF_DOCUMENTS_FORMAT"), documentId, docsData.Count));
                }
                else throw ex;
            }
            else if (originalMessage.StartsWith("The template requires exactly"))
            {
                // Template count errors keep DocuSign's own text as the message.
                dex = new DocuSignTemplateErrorException(originalMessage, ex);
            }
            else if (originalMessage == "The recipient Editor must be an existing DocuSign account member.")
            {
                dex = new DocuSignTemplateErrorException(DSStringTable.GetString("EDITOR_MUST_BE_ACCOUNT_MEMBER"), ex);
            }
            else if (originalMessage.StartsWith("For In Person Signer type, the Recipient Signer Name cannot be blank."))
            {
                dex = new DocuSignTemplateErrorException(DSStringTable.GetString("RECIPIENT_SIGNER_REQUIRED"), ex);
            }
            else if (originalMessage.StartsWith("The In Person Signing Host must be a valid and active DocuSign user."))
            {
                dex = new DocuSignTemplateErrorException(DSStringTable.GetString("SIGNING_HOST_MUST_BE_VALID_USER"), ex);
            }
            else if (originalMessage == "Send to Manage Role (Agent, Editor, Intermediary) cannot have tabs assigned.")
            {
                dex = new DocuSignTemplateErrorException(DSStringTable.GetString("MANAGER_CANNOT_HAVE_TABS"), ex);
            }
            else if (originalMessage == "The Envelope is not Complete. A Complete Envelope Requires Documents, Recipients, Tabs, and a Subject Line.")
            {
                dex = new DocuSignGeneralException(DSStringTable.GetString("ENVELOPE_INCOMPLETE"), ex);
            }
            else if (originalMessage.StartsWith("Tab is placed off of the page."))
            {
                dex = new DocuSignGeneralException(DSStringTable.GetString("PAGE_TOO_SMALL"), ex);
            }
            else throw ex;

            if (dex != null)
            {
                // The untrimmed original text travels in Data under "oriMessage"; for the
                // document-id branch, which sets no inner exception, this is the only place it
                // survives.
                dex.Data.Add("oriMessage", ex.Message);
                throw dex;
            }
        }
        #endregion


        /// <summary>
        /// Logs in with the given credentials on a new credential client and never touches this
        /// instance's proxies. Returns true only when the login succeeds and an account has exactly
        /// the configured id (ordinal, unlike the case-insensitive match in
        /// GetDocuSignUserNameByEmail).
        /// </summary>
        public bool ValidateCredentials(string email, string password)
        {
            var credentialProxy = new CredentialSoapClient();

            var loginResult = credentialProxy.Login(email, password, false);

            if (loginResult.Success)
            {
                credentialProxy.Close();//Saw lots of Error connecting notification windows saying "The maximum number of requests has been exceeded. Please try again later." This is here to try to prevent that.
                if (loginResult.Accounts.Where(a => a.AccountID == m_apiAcccountID).Count() > 0)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the user name that the configured account reports for these credentials, or an
        /// empty string when the login fails or no account matches.
        /// </summary>
        public string GetDocuSignUserNameByEmail(string email, string password)
        {
            var credentialProxy = new CredentialSoapClient();

            var loginResult = credentialProxy.Login(email, password, false);

            if (loginResult.Success)
            {
                var account = loginResult.Accounts.FirstOrDefault(x => string.Equals(x.AccountID, m_apiAcccountID, StringComparison.InvariantCultureIgnoreCase));
                if (account != null)
                    return account.UserName;
            }
            return "";
        }

        /// <summary>
        /// Served from cache for twenty minutes. Otherwise it merges the address books of every
        /// account in the API login with the SOBO user's book for the configured account.
        /// </summary>
        public AddressBookItem[] GetAddressBook()
        {
            RequireValidSOBOSettings();

            if (m_cachedAddressBook != null)
            {
                if (DateTime.Now.Subtract(m_cachedAddressBookFetchTime) < TimeSpan.FromMinutes(20))
                {
                    return m_cachedAddressBook;
                }
            }

            try
            {
                // Items count as duplicates when both user name and email match, since the key
                // joins them with a pipe.
                var aiEq = new KeyEqualityComparer<AddressBookItem, string>(x => x.UserName + "|" + x.Email);

                var combined = new List<AddressBookItem>();

                // Walks every account of the API login, not only the configured one; an error
                // reading one account is ignored so the others still contribute.
                foreach (var accountId in m_loginResultAsAPIUser.Accounts.Select(x => x.AccountID))
                {
                    try
                    {
                        if (m_proxyAsSOBOUser == null) LoginAsAPIUser();
                        List<AddressBookItem> apiAbi = new List<AddressBookItem>(m_proxyAsAPIUser.GetAddressBookItems(accountId));
                        // Union keeps the first item seen for a key, so entries from earlier
                        // accounts and from the API user win over later duplicates.
                        combined = combined.Union(apiAbi, aiEq).ToList();
                    }
                    catch (Exception) { }
                }

                // Reference comparison: a second book is merged only when a separate SOBO login
                // exists, and only for the configured account.
                if (m_loginResultAsAPIUser != m_loginResultAsSOBOUser && m_loginResultAsSOBOUser != null)
                {
                    foreach (var accountId in m_loginResultAsSOBOUser.Accounts
                        .Where(x => x.AccountID == m_apiAcccountID)
                        .Select(x => x.AccountID))
                    {
                        try
                        {
                            if (m_proxyAsSOBOUser == null) LoginAsSOBOUser();
                            List<AddressBookItem> soboAbi = new List<AddressBookItem>(m_proxyAsSOBOUser.GetAddressBookItems(accountId));
                            combined = combined.Union(soboAbi, aiEq).ToList();
                        }
                        catch (Exception) { }
                    }
                }

                // The merged result is cached even when it is empty, for example when every
                // account read failed.
                m_cachedAddressBook = combined.ToArray();
                m_cachedAddressBookFetchTime = DateTime.Now;

                return m_cachedAddressBook;
            }
            catch (Exception)
            {
                // Any other failure, such as a missing API login result, returns null without
                // touching the cache, so the next call tries again.
                return null;
            }
        }

        // Helps fail faster when templates and/or recipients are incorrectly specified
        private void RequireValidSOBOSettings()
        {
            // Only null or empty fails here; whitespace passes, but LoginAsSOBOUser ignores it, so
            // SOBOProxy then uses the API user.
            if (string.IsNullOrEmpty(SOBOUserName)) throw new ArgumentException("Argument cannot be empty", "SOBOUserName");
            if (string.IsNullOrEmpty(SOBOEmail)) throw new ArgumentException("Argument cannot be empty", "SOBOEmail");
        }
    }
}
