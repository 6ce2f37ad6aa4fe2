/*
 * Passes only the repository name from the repo query value, in a dictionary under the key
 * repoName, as the create-volume dialog's data.
 */
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Dialogs.Management
{
    /// <summary>
    /// modal for tasks: Create Volumes
    /// </summary>
    public partial class CreateVolume : AngularDialog
    {
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        private string RepositoryName { get; set; }
        private WARepository m_repo { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                RepositoryName = Request["repo"];

                // A plain dictionary instead of a DialogData class; the key string is the name
                // under which the repository name appears in the dialog data.
                var serializedDialogData = new Dictionary<string, object>();
                serializedDialogData["repoName"] = RepositoryName;

                Master.DialogData = serializedDialogData;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
    }
}
