/*
 * Prepares the location dialog on load. It resolves the repository from the repo request value,
 * then loads an existing location by numeric id when editing or creates an empty WebLocation
 * otherwise. The result goes to the master page as DialogData along with a title key, and
 * exceptions are logged and rethrown unchanged.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class AddLocation : AngularDialog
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

                bool edit = StringUtil.GetBooleanValue(Request["edit"], false);
                int id = -1;
                // int.TryParse writes 0 when parsing fails, so the -1 start value never survives:
                // a missing or non-numeric id becomes 0, which passes the id > -1 test below.
                int.TryParse(Request["id"], out id);


                Master.TitleKey = "MANAGEMENT_ADD_LOCATION";

                AddLocation.DialogData dialogData = new AddLocation.DialogData();
                // The stored location is fetched only when the edit flag is set; without it the id
                // is ignored and a blank location is sent.
                if (edit && id > -1)
                {
                    ILocation location = MetadataManagementHelper.GetLocation(m_repo);
                    dialogData.Location = location.GetLocationById(id);
                    Master.TitleKey = "MANAGEMENT_PROPERTIES";
                }
                else
                {
                    dialogData.Location = new WebLocation();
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
            public Obnevio.WebAccess.Common.Management.WebLocation Location;
        }
    }
}
