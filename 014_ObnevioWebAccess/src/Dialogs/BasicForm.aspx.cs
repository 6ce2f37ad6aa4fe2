/*
 * Sets the dialog title from the string table, using the query-string key t when it holds
 * non-blank text and SET_PROPERTIES otherwise, then runs the base dialog load.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;
using System;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class BasicForm : AngularDialog
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                if (Request.QueryString["t"] != null && !string.IsNullOrWhiteSpace(Request.QueryString["t"]))   
                {
                    Master.TitleKey = StringTable.GetString(Request.QueryString["t"]);
                }
                else
                {                    
                    Master.TitleKey = StringTable.GetString("SET_PROPERTIES");
                }
                base.OnLoad(e);    
            }
            catch (Exception ex)
            {
                // Anything thrown here, including from the base load, is logged and then rethrown,
                // so the request still fails.
                Logger.LogImportantException(ex);
                throw;
            }

        }
    }
}
