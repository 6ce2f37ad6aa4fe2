/*
 * Prepares the trustee-selection dialog on load. It resolves the repository and reads a trustee
 * type from the request. It fetches the domain map from the Windows user helper for Windows types
 * or from the LDAP user helper for LDAP types, then sends it to the master page as DialogData with
 * a fixed title. Failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class SelectTrustee : AngularDialog
    {

        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        public string AccountName { get; set; }
        #endregion

        #region event handlers
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);

                // Casting an int to the enum does not throw, so any number reaches the switch.
                WebTrusteeType type = (WebTrusteeType)StringUtil.GetIntValue(Request["type"], 0);

                // Starts as an empty dictionary so other trustee types, such as the Lfds ones,
                // send an empty domain map rather than null.
                Dictionary<string, string> domains = new Dictionary<string, string>();
                switch (type)
                {
                    case WebTrusteeType.WindowsUser:
                    case WebTrusteeType.WindowsGroup:
                        // Replaces the empty dictionary with whatever GetDomains returns.
                        domains = MetadataManagementHelper.GetWindowsUser(m_repo).GetDomains();
                        break;

                    case WebTrusteeType.LdapUser:
                    case WebTrusteeType.LdapGroup:
                        domains = MetadataManagementHelper.GetLDAPUser(m_repo).GetDomains();
                        break;
                }

                SelectTrustee.DialogData dialogData = new SelectTrustee.DialogData { Domains = domains };
                Master.DialogData = dialogData;
                Master.TitleKey = "MANAGEMENT_SELECT_TRUSTEE";

            }            
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public new Obnevio.WebAccess.Dialogs.AngularMasterDialog Master
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }
        #endregion

        [Serializable]
        public class DialogData
        {
            public Dictionary<string, string> Domains;
        }
    }
}
