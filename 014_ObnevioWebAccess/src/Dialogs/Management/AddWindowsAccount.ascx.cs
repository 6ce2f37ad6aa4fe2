/*
 * Prepares the add-account dialog on load. After resolving the repository, it reads a trustee type
 * from the request and builds an empty WebWindowsUser tagged with that type. It also collects the
 * names of all groups from the group trustee list, and picks the title key and the public
 * AccountName label from the type. The data goes to the master page as DialogData, and errors are
 * logged and rethrown.
 */
using System;
using System.Text;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.WebAccess.Resources;
using System.Linq;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class AddWindowsAccount : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        /// <summary>
        /// Label text chosen per trustee type in OnLoad; it stays null for types outside the
        /// switch.
        /// </summary>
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

                // The integer is cast straight to the enum; that cast never throws, so values
                // outside the named members reach the switch unchanged.
                WebTrusteeType type = (WebTrusteeType)StringUtil.GetIntValue(Request["type"], 0);

                AddWindowsAccount.DialogData dialogData = new AddWindowsAccount.DialogData();
                dialogData.Account = new WebWindowsUser();
                Obnevio.WebAccess.Common.Management.ITrustee trusteeGroup = MetadataManagementHelper.GetLFGroup(m_repo);
                // Only group names are sent to the dialog, in the order GetList returns them.
                dialogData.Groups = trusteeGroup.GetList().Select(group=>group.Name).ToArray();

                // There is no default case: any other type leaves TitleKey and AccountName unset.
                switch (type)
                {
                    case WebTrusteeType.WindowsUser:
                    case WebTrusteeType.WindowsGroup:
                        Master.TitleKey = "MANAGEMENT_ADD_WINDOWS_ACCOUNT";
                        AccountName = StringTable.GetString("WINDOWS_ACCOUNT");
                        break;

                    case WebTrusteeType.LdapUser:
                    case WebTrusteeType.LdapGroup:
                        Master.TitleKey = "MANAGEMENT_ADD_LDAP_ACCOUNT";
                        AccountName = StringTable.GetString("LDAP_ACCOUNT");
                        break;

                    case WebTrusteeType.LfdsUser:
                    case WebTrusteeType.LfdsGroup:
                        Master.TitleKey = "MANAGEMENT_ADD_OBNEVIO_ACCOUNT";
                        AccountName = StringTable.GetString("OBNEVIO_ACCOUNT");
                        break;
                }
                // Set after the switch so the account carries the requested type even when no case
                // matched.
                dialogData.Account.Type = type;

                Master.DialogData = dialogData;        
            }            
            catch (Exception ex)
            {
                Obnevio.WebAccess.Common.Logger.LogImportantException(ex);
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
            public Obnevio.WebAccess.Common.Management.WebWindowsUser Account;
            public string[] Groups;
        }
    }
}
