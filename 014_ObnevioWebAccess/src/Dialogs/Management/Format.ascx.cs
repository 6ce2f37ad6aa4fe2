/*
 * Runs the base load and sets the format-editing dialog's title key; nothing else is loaded, and
 * any exception is logged before being rethrown unchanged.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class Format : AngularDialog
    {
        #region event handlers

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);

                Master.TitleKey = "MANAGEMENT_EDIT_FORMAT";
            }            
            catch (Exception ex)
            {
                Obnevio.WebAccess.Common.Logger.LogImportantException(ex);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Hides the base Master with a typed cast, which throws if the master page is not an
        /// AngularMasterDialog.
        /// </summary>
        public new  Obnevio.WebAccess.Dialogs.AngularMasterDialog Master 
        {
            get
            {
                return (Obnevio.WebAccess.Dialogs.AngularMasterDialog)(base.Master);
            }
        }
    }
}
