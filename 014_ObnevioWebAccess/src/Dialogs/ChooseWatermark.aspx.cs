/*
 * Reads the repository name and entry id from the query string and hands them to the watermark
 * selection control, which sits inside the main form. If parsing or connecting fails, the catch
 * block hides the form and shows an HTML-encoded, standardized error message in its place. It also
 * clears the help file and logs the exception. The finally block sets the title key and runs the
 * base load, so both happen whether the load succeeds or fails.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Controls91;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    /// <summary>
    /// Implements a dialog page that is specifically used for 
    /// selecting a watermark.
    /// </summary>
    public class ChooseWatermark : AngularDialog
    {
        #region Controls
        protected HtmlGenericControl ErrorMessage;
        protected HtmlGenericControl MainForm;
        protected WatermarkSelection Watermarks;
        #endregion

        #region Event Handlers
        /// <summary>
        /// Performs the event processing for the OnLoad event.
        /// </summary>
        /// <param name="e">The argument for the OnLoad event.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                string repositoryName = Request["r"];
                
                // int.Parse throws when "i" is missing or not a number, and the catch below turns
                // that into the visible error message.
                int entryid = int.Parse(Request["i"]);
                string strVersion = Request["v"];
                int versionNumber = 0;
                if (strVersion != null)
                    versionNumber = Int32.Parse(strVersion);

                var print = StringUtil.GetBooleanValue(Request["print"], false);
                                
                ConnectionManager connectionMgr = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session);
                WARepository repository = connectionMgr.GetRepositoryByName(repositoryName, false);

                Watermarks.RepositoryName = repositoryName;
                Watermarks.EntryId = entryid;
               
            }
            catch (Exception exc)
            {
                // The error element is shown and the form is hidden together, so only one of the
                // two appears.
                ErrorMessage.Style["display"] = "";
                MainForm.Style["display"] = "none";
                Master.HelpFile = null;
                ErrorMessage.InnerText = Server.HtmlEncode(ErrorHandler.Standardize(exc).Message);
                Logger.LogImportantException(exc);
            }
            finally
            {
                Master.TitleKey = "SELECT_A_WATERMARK_TITLE";
                base.OnLoad(e);
            }
        }

        public AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
        #endregion
    }
}
