/*
 * Shows the text of an import or export log in a dialog. When a token is supplied, LogDataStore
 * resolves it to a file path; the file is read into the LogData element and then deleted. If the
 * file is absent, a localized not-found message is shown instead. The title depends on the
 * isImport flag.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Resources;
using System.IO;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using System.Web.UI.HtmlControls;
using Contracts.WebAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class LogDialog : AngularDialog
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl LogData;

        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                if (!String.IsNullOrEmpty(Request["token"]))
                {
                    // Token.Parse turns the request value into the token that DownloadLog uses to
                    // return a file path.
                    string sLogFile = LogDataStore.GetLogDataStore().DownloadLog(Obnevio.WebAccess.Common.Util.Token.Parse(Request["token"]));
                    if (File.Exists(sLogFile))
                    {
                        // InnerText encodes the log content, so any markup in the log appears as
                        // literal text; the not-found message below uses InnerHtml, so its
                        // resource text is rendered as markup.
                        LogData.InnerText = File.ReadAllText(sLogFile);
                        File.Delete(sLogFile);
                    }
                    else
                    {
                        LogData.InnerHtml = StringTable.GetString("BRIEFCASE_LOG_NOT_FOUND");
                    }
                }

                // False is the default passed to GetBooleanValue, and a false result selects the
                // export title.
                if (StringUtil.GetBooleanValue(Request["isImport"], false))
                {
                    Master.TitleKey = "IMPORT_LOG";
                }
                else
                {
                    Master.TitleKey = "EXPORT_LOG";
                }

            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
