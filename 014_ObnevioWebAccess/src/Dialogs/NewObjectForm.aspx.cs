/*
 * Loads a generic new-object form whose title key comes straight from the "t" query value, after
 * the base load.
 */
using Obnevio.WebAccess.Common;
using System;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for NewObjectForm.
    /// </summary>
    public class NewObjectForm : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                string titleKey = Request.QueryString["t"];

                // The key is used unchecked, so a missing "t" gives a null title key.
                Master.TitleKey = titleKey;
            }
            catch (Exception exception)
            {
                Logger.LogImportantException(exception);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
