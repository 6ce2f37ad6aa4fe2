/*
 * Prepares the certificate dialog on load. After resolving the repository named in the request, it
 * fetches a certificate by the thumbprint request value through the certificate-management helper
 * when one is given, or otherwise creates an empty WebCertificateManagement. The result goes to
 * the master page as DialogData with a title key, and exceptions are logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class ViewCertificate : AngularDialog
    {
        #region variables and properties
        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }
        #endregion

        #region event handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                RepositoryName = Request["repo"];
                m_repo = ConnectionManager.GetConnectionManager(Session).GetRepositoryByName(RepositoryName, false);

                string strThumbprint = Request["thumbprint"];

                Master.TitleKey = "MANAGEMENT_ADD_LOCATION";

                ViewCertificate.DialogData dialogData = new ViewCertificate.DialogData();
                // No edit flag is read here: a non-empty thumbprint alone selects the lookup path
                // and the properties title.
                if (!string.IsNullOrEmpty(strThumbprint))
                {
                    ICertificateManagement certificateManagement = MetadataManagementHelper.GetCertificateManagement(m_repo);
                    dialogData.Certificate = certificateManagement.GetCertificateByThumbprint(strThumbprint);
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    // On this path the dialog receives a new empty certificate object rather than
                    // null.
                    dialogData.Certificate = new WebCertificateManagement();
                }
                Master.DialogData = dialogData;
     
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
            public Obnevio.WebAccess.Common.Management.WebCertificateManagement Certificate;
        }
    }
}
