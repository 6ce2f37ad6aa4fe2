/*
 * Sends a request security token body to a server's issue token endpoint by one of two routes and
 * returns the token string read from the response. Both public methods build their arguments
 * through GenerateIssueTokenArgs and differ only in the URI builder, the path and the useAuthAPI
 * flag passed on to the Negotiate login; IssueTokenDelegator chooses which one runs.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Requests session tokens from the license manager server.
    /// </summary>
    public class IssueTokenGenerator : IIssueTokenGenerator
    {
        /// <summary>
        /// Requests a session token from the license manager's issue token endpoint.
        /// </summary>
        public string HttpIssueToken(Database database, string xmlRST, string sourceIP)
        {
            var tokenArgs = GenerateIssueTokenArgs(database, xmlRST, useAuthAPI: false);

            var builder = WebUtils.GetUriBuilder(database.Server);
            builder.Path = "/lflicmgr/sts/issuetoken";

            var extraRequestHeaders = new Dictionary<string, string>();
            // The caller's address is forwarded only when one was given; a null or empty sourceIP
            // sends no extra header.
            if (!string.IsNullOrEmpty(sourceIP))
                extraRequestHeaders["X-Forwarded-For"] = sourceIP;

            using (var response = WebUtils.SendRequest("POST", builder.Uri, tokenArgs, extraRequestHeaders))
                return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
        }

        /// <summary>
        /// Same flow as HttpIssueToken, but through the Auth API URI builder and path, and with
        /// useAuthAPI set to true so the Negotiate login is made for the Auth API.
        /// </summary>
        public string AuthAPIIssueToken(Database database, string xmlRST, string sourceIP)
        {
            var tokenArgs = GenerateIssueTokenArgs(database, xmlRST, useAuthAPI: true);

            var builder = WebUtils.GetAuthAPIUriBuilder(database.Server);
            builder.Path = "/authapi/sts/issuetoken";

            var extraRequestHeaders = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(sourceIP))
                extraRequestHeaders["X-Forwarded-For"] = sourceIP;

            using (var response = WebUtils.SendRequest("POST", builder.Uri, tokenArgs, extraRequestHeaders))
                return WebUtils.DeserializeFromStream<string>(response.GetResponseStream());
        }

        private SessionTokenFactory.IssueTokenArgs GenerateIssueTokenArgs(
            Database database,
            string xmlRST,
            bool useAuthAPI)
        {
            // Stays null when the request already carries a user name or a federation SAML
            // response, so those requests are sent with no Negotiate token.
            string negoTokenStr = null;

            // Generate Negotiate token when neither a user name nor a federation SAML response is provided
            if (!SessionTokenFactory.ContainsNode(xmlRST, "//lfsts:Username", "http://obnevio.com/namespaces/sts") &&
                !SessionTokenFactory.ContainsNode(xmlRST, "//lfsts:FederationSamlResponse", "http://obnevio.com/namespaces/sts"))
            {
                negoTokenStr = SspiHelper.SspiLoginAuthAPIAware(database.Server, useAuthAPI);
            }

            return new SessionTokenFactory.IssueTokenArgs
            {
                NegoToken = negoTokenStr,
                XMLBody = xmlRST
            };
        }
    }
}
