/*
 * Loads the save-column-profile dialog page and sets its title key after the base load. It also
 * exposes the repository name, read from the "r" request value each time it is accessed.
 * Exceptions are logged and rethrown.
 */
using System;

namespace Obnevio.WebAccess.Dialogs
{
    public class SaveColumnProfile : AngularDialog
    {
        #region Event Handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                Master.TitleKey = "SAVE_COLUMN_PROFILE"; //"Save Column Profile";
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }

        #endregion

		#region Misc Methods

		protected string RepositoryName
		{
			get
			{
				// This is null when the request has no "r" value.
				return Request["r"];
			}
		}

		#endregion

		#region Properties

		public AngularMasterDialog Master
        {
            get { return ( AngularMasterDialog )base.Master; }
		}

		#endregion
	}
}
