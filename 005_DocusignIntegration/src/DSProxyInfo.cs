/*
 * Holds DocuSign API credentials per repository in a static concurrent dictionary that
 * DSProxy.GetProxy reads; the empty key is the default entry used when a repository has none.
 * SetAPICredentials tests a login before adding an entry, and the DSHasValidAPIUser checks either
 * find an entry or try GetProxy, which may add or alias one. GetEnvelopePageInfoString is a
 * separate formatting helper for a fetched template.
 */
using Amazon.DynamoDBv2;
using DocusignIntegration.CredentialAPI;
using DocusignIntegration.DocuSignAPI;
using System;
using System.Collections.Concurrent;
using System.Linq;
using Web.Util.Cloud;

namespace DocusignIntegration
{
    public class DSProxyInfo
    {
        private string m_apiEmail = "";
        private string m_apiPassword = "";
        private string m_apiKey = "";
        private string m_apiUrl = "";
        private string m_apiAcccountID = "";

        // Keys:
        //  - integratorsKey
        //      Item 23 of the Integration Checklist https://www.docusign.com/sites/default/files/documents/Docusign-API-Integration-Checklist-3.pdf
        private const string DocusignIntegratorsKeyLF = "YOUR-INTEGRATOR-KEY"; 

        /// <summary>
        /// Shared by every caller in the process; several repository keys can point at the same
        /// instance once GetProxy has aliased the default entry.
        /// </summary>
        internal static ConcurrentDictionary<string, DSProxyInfo> dsProxyInfoDict = new ConcurrentDictionary<string, DSProxyInfo>();

        public static void ClearDSProxyCache(string repo)
        {
            // A null repository maps to the default key. Removing the default does not remove the
            // repository keys already aliased to it.
            dsProxyInfoDict.TryRemove(repo ?? "", out _);
        }

        public static bool DSHasValidAPIUserCloud(string repo, string accountID, IAmazonDynamoDB ddbClient, string tableName = null)
        {
            if (string.IsNullOrEmpty(repo)) return dsProxyInfoDict.ContainsKey("");
            // Calling GetProxy builds a proxy and logs in, so it can throw instead of returning
            // false; a successful call may also cache the credentials.
            return dsProxyInfoDict.ContainsKey(repo) || DSProxy.GetProxy(repo, accountID, ddbClient, tableName) != null;
        }

        public static bool DSHasValidAPIUserOnPremises(string repo)
        {
            if (string.IsNullOrEmpty(repo)) return dsProxyInfoDict.ContainsKey("");
            return dsProxyInfoDict.ContainsKey(repo) || DSProxy.GetProxy(repo) != null;

        }
        public string DSAPIEmail { get { return m_apiEmail; } private set { m_apiEmail = value; } }
        public string DSAPIPassword { get { return m_apiPassword; } private set { m_apiPassword = value; } }
        public string DSAPIKey { get { return m_apiKey; } private set { m_apiKey = value; } }
        public string DSAPIUrl { get { return m_apiUrl; } private set { m_apiUrl = value; } }
        public string DSAIPAccountID { get { return m_apiAcccountID; } private set { m_apiAcccountID = value; } }

        /// <summary>
        /// Stores the entry only if the login succeeds and the returned accounts include
        /// apiAccountID; otherwise the dictionary is left as it was. A failed login raises no error
        /// here. Without a repository the entry is the fallback one.
        /// </summary>
        public static void SetAPICredentials(string apiEmail, string apiPassword, string apiKey, string apiUrl, string apiAccountID, string repo = null)
        {
            DSProxyInfo proxyInfo = new DSProxyInfo();
            proxyInfo.DSAPIEmail = apiEmail;
            proxyInfo.DSAPIPassword = apiPassword;
            proxyInfo.DSAIPAccountID = apiAccountID;
            // An empty key selects the built-in key together with the given URL or, when that is
            // blank, the NA1 default. A supplied key is always paired with the demo URL.
            if (string.IsNullOrWhiteSpace(apiKey))
            {
                proxyInfo.DSAPIKey = DocusignIntegratorsKeyLF;
                proxyInfo.DSAPIUrl = string.IsNullOrWhiteSpace(apiUrl) ? DocusignNA1ApiUrl : apiUrl;
            }
            else
            {
                proxyInfo.DSAPIKey = apiKey;
                proxyInfo.DSAPIUrl = DocusignDemoApiUrl;
            }

            // Test the credentials, so we only store valid ones
            var credentialProxy = new CredentialSoapClient();
            var loginResult = credentialProxy.Login(apiEmail, apiPassword, false);
            if (loginResult.Success)
            {
                credentialProxy.Close();

                if (loginResult.Accounts.Where(a => a.AccountID == apiAccountID).Count() > 0)
                    dsProxyInfoDict[repo ?? ""] = proxyInfo;
            }
        }

        #region Other Functions
        private const string DocusignDemoApiUrl = "https://demo.docusign.net/api/3.0/api.asmx";
        private const string DocusignNA1ApiUrl = "https://www.docusign.net/api/3.0/api.asmx";
        private const string DocusignNA2ApiUrl = "https://na2.docusign.net/api/3.0/api.asmx";

        public static string GetEnvelopePageInfoString(EnvelopeTemplate et)
        {
            string result;
            // Null Documents counts as zero. Exactly one document uses the formatter with document
            // and page counts, e.g. 1 and 5; zero or several use the other formatter with only the
            // count, e.g. 3.
            int docsCount = et.Envelope.Documents?.Length ?? 0;
            int pageCount = et.EnvelopeTemplateDefinition.PageCount;
            if (docsCount == 1)
            {
                result = string.Format(DSStringTable.GetString("ENVELOPE_PAGE_INFO_FORMATTER"), docsCount, pageCount);
            }
            else
            {
                result = string.Format(DSStringTable.GetString("ENVELOPE_PAGE_INFO_FORMATTER_MORE_PAGES"), docsCount);
            }
            return result;
        }
        #endregion
    }
}
