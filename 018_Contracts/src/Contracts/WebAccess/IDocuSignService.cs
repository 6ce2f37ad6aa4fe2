/*
 * Declares internal calls for sending entries through DocuSign. It covers reading template info,
 * sending an envelope, checking send status by token, reading the address book, and recording
 * errors and audit reasons. SendDocuSignEnvelope names its first parameter repository rather than
 * repoName.
 */
using DocusignIntegration;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Collections.Generic;

namespace Contracts.WebAccess
{
    interface IDocuSignService
    {
        Dictionary<string, object> GetDSTemplateInfoById(string repoName, string templateID);
        /// <summary>
        /// Takes entry ids, a template id, a subject, body text, and roles typed from
        /// DocusignIntegration.
        /// </summary>
        string SendDocuSignEnvelope(string repository, int[] ids, string templateID,
                                        string subj, string text, DocusignIntegration.Role[] roles);

        DocuSignTaskStatus CheckDSSendStatus(string repoName, string token);
        Dictionary<string, object> GetAddressBook();
        void CacheLastDocuSignError(string dsError);
        bool IsDSAPIUserValid(string repoName);
        void SetAuditReason(string repoName, int[] ids, int reasonID, string reasonComment);
    }
}
