/*
 * Loads the map dialog for editing a location. A read-only mode comes from the "readonly" query
 * value, and the title is set after the base load.
 */
using System;
using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Summary description for MapViewer.
    /// </summary>
    public class MapViewer : AngularDialog
    {
        public bool ReadOnly { get; private set; }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                string readonlyReq = Request.QueryString["readonly"];
                // A missing or unrecognized "readonly" value defaults to false, so the map is
                // editable unless read-only is requested.
                ReadOnly = StringUtil.GetBooleanValue(readonlyReq, false);
                
                base.OnLoad(e);

                Master.TitleKey = "EDIT_LOCATION_TITLE";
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
