/*
 * Data carriers for the envelope integration. DocuSignData holds envelope template definitions
 * plus flags for auditing success and failure. DSUser holds an id, user name and email.
 * DocuSignTask bundles the inputs of one envelope task: repository name, document ids, template
 * id, subject, text, roles, and the session, repository, proxy, settings and token it works with.
 */
using DocusignIntegration;
using DocusignIntegration.DocuSignAPI;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using System.Web;

namespace Contracts.WebAccess
{
    public class DocuSignData
    {
        public EnvelopeTemplateDefinition[] EnvelopeDefs;
        public bool AuditOnSuccess;
        public bool AuditOnFailure;
    }

    public class DSUser
    {
        public string ID;
        public string userName;
        public string email;

        public DSUser(string id, string name, string email)
        {
            ID = id;
            userName = name;
            // "this." is needed because the parameter email hides the field of the same name; the
            // other two parameters have different names.
            this.email = email;
        }
    }
    public class DocuSignTask
    {
        public string m_repoName;
        public int[] m_ids;
        public string m_templateID;
        public string m_subj;
        public string m_text;
        public Role[] m_roles;
        public WebAccessSession m_WASession;
        public WARepository m_repo;
        public DSProxy m_docuSignProxy;
        public WAUserSettings m_settingsobj;
        public string m_token;
        /// <summary>
        /// Stores every argument as given, with no checks, so the ids and roles arrays and the
        /// session, repository, proxy and settings objects are the same instances the caller holds.
        /// </summary>
        public DocuSignTask(string repoName, int[] ids, string templateID, string subj, string text, Role[] roles, WebAccessSession WASession, WARepository repository, DSProxy docuSignProxy, WAUserSettings settingsobj, string token)
        {
            m_repoName = repoName;
            m_ids = ids;
            m_templateID = templateID;
            m_subj = subj;
            m_text = text;
            m_roles = roles;
            m_WASession = WASession;
            m_repo = repository;
            m_docuSignProxy = docuSignProxy;
            m_settingsobj = settingsobj;
            m_token = token;
        }
    }
}
