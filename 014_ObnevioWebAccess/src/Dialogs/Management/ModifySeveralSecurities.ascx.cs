/*
 * Sets the title for merging selected field rights and attaches an empty DialogData to the master
 * page; any failure is logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Management;

namespace Obnevio.WebAccess.Dialogs.Management
{
    public class ModifySeveralSecurities : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {            
            try
            {
                base.OnLoad(e);

                ModifySeveralSecurities.DialogData dialogData = new ModifySeveralSecurities.DialogData();

                Master.TitleKey = "MERGE_SELECTED_FIELD_RIGHTS";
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

        /// <summary>
        /// Has no members, so the master receives an empty payload; it is still marked Serializable
        /// like the other dialogs' data.
        /// </summary>
        [Serializable]
        public class DialogData
        {
        }
    }
}
