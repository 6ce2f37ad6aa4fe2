/*
 * Loads the watermark picker dialog for one document from the "r" (repository) and "i" (document
 * id) query parameters. It reads the user's saved "apply to all" state and binds the
 * WatermarkSelection control to the document. It also fills the path display, building a
 * bidi-safe, truncated path for right-to-left UI. If neither the repository nor the document's
 * tags offer a watermark, or any other step fails, the main form is hidden and the standardized
 * error is shown instead. The dialog data and title are set in all cases.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Controls91;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs.Export
{
    public class ExportFolderWatermarksPickerPage : AngularDialog
    {
        protected WARepository m_repo;

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ErrorMessage;
        protected System.Web.UI.HtmlControls.HtmlImage EntryIcon;
        protected System.Web.UI.HtmlControls.HtmlGenericControl tbEntryPath;
        protected System.Web.UI.WebControls.TextBox tbEntryPathTextBox;
        protected System.Web.UI.HtmlControls.HtmlGenericControl MainForm;
        protected System.Web.UI.HtmlControls.HtmlGenericControl WatermarkPanel;
        protected Obnevio.WebAccess.Controls91.WatermarkSelection WatermarksCtrl;

        #region AngularMasterDialog
        public new AngularMasterDialog Master
        {
            get { return (AngularMasterDialog)base.Master; }
        }
        #endregion

        [Serializable]
        private class DialogOptions
        {
            /// <summary>
            /// Saved "apply to all" state, preselected on the client. It stays false when loading
            /// fails before the setting is read.
            /// </summary>
            public bool defaultApplyToAll { get; set; }
        }

        #region Control Variables

        public string RepositoryName { get; set; }

        public int DocumentId { get; set; }

        #endregion

        protected override void OnLoad(EventArgs e)
        {

            DialogOptions data = new DialogOptions();

            try
            {
                ErrorMessage.Style["display"] = "none";

                RepositoryName = Request["r"];
                DocumentId = Int32.Parse(Request["i"]);

                m_repo = ConnectionManager.GetRepositoryHelper(this.Page.Session, RepositoryName);
                var settings = m_repo.SettingsCache.GetUserSettings(m_repo, true);

                // Only the exact setting value "1" counts as true.
                data.defaultApplyToAll = settings["[WebAccess]MultiExportApplyAllState"] == "1" ? true : false;

                // The cast to DocumentInfo throws for anything that is not a document; the catch
                // below turns that into the error message.
                DocumentInfo currentDoc = (DocumentInfo)EntryHelper.GetRealEntry(Entry.GetEntryInfo(DocumentId, m_repo.Session));
                                
                // The error is raised only when the repository offers no watermarks (none enabled,
                // or an empty list) and the document has no tag watermarks either.
                if (!m_repo.HasWatermarks || m_repo.SessionAdapter.GetWatermarks().Count < 1)
                {
                    if (currentDoc.GetTagWatermarks().Count < 1)
                    {
                        //none of the current repo or users have watermarks available.
                        throw new InvalidConstraintException();
                    }
                }
                WatermarksCtrl.RepositoryName  = RepositoryName ;
                WatermarksCtrl.EntryId = DocumentId;

                LoadDocInfo(currentDoc);
            }
            catch (System.Exception excep)
            {
                // On failure, the error element is shown and the main form hidden, and the message
                // is also logged.
                ErrorMessage.Style["display"] = "";
                MainForm.Style["display"] = "none";

                #region Error Message Handling

                ErrorMessage.InnerText = Server.HtmlEncode(Obnevio.WebAccess.Common.Util.ErrorHandler.Standardize(excep).Message);
                Logger.LogImportantException(excep);
                #endregion
            }
            finally
            {
                // This runs whether loading succeeded or not, so the master always receives
                // DialogData and the title key, with defaults after an error.
                Master.DialogData = data;
                base.OnLoad(e);
                Master.TitleKey = "WATERMARK_PICKER_PAGE_TITLE";
            }
        }

        private void LoadDocInfo(DocumentInfo doc)
        {
            EntryIcon.Attributes["src"] = EntryHelper.GetIconPathFromEntry(m_repo , doc.Id);

            // The path is the repository name plus the document's path, minus trailing
            // backslashes. For example, repository Repo and path \A\B\ give "Repo\A\B".
            string path = m_repo.Name + doc.Path;
            path = path.TrimEnd('\\');            

            tbEntryPathTextBox.Text = path;

            char[] slPathSplitter = { '\\' };
            string[] slpath = tbEntryPathTextBox.Text.Split(slPathSplitter);

            // The split path is rebuilt only in right-to-left UI and only when it has more than
            // one segment. Otherwise the plain text box shows the whole path and this container is
            // hidden.
            if (StringTable.GetString("_DIRECTION") == "rtl" && slpath.Length > 1)
            {
                // The limit is counted in characters, not rendered width, and includes one per
                // separator.
                int truncationPoint = 65;
                tbEntryPathTextBox.Visible = false;

                int collectedLength = 0;


                // Each segment is wrapped in &lrm; with unicode-bidi:embed so its characters keep
                // left-to-right order inside the right-to-left page. The opening nobr sits in the
                // first literal and the closing one in the last literal.
                tbEntryPath.Controls.Add(new LiteralControl("<nobr><span style=\"unicode-bidi:embed;\">&lrm;" + HttpUtility.HtmlEncode(slpath[0]) + "&lrm;</span>"));
                collectedLength += slpath[0].Length;
                tbEntryPath.Controls.Add(new LiteralControl("<span >\\</span>"));
                tbEntryPath.Controls.Add(new LiteralControl("<span style=\"unicode-bidi:embed;\">&lrm;" + HttpUtility.HtmlEncode(slpath[slpath.Length - 1]) + "&lrm;</span></nobr>"));
                collectedLength += slpath[slpath.Length - 1].Length + 1; //for the "\"

                // Middle segments are added from the one nearest the end backwards, each inserted
                // at index 2 so it lands just after the first separator. For Repo\A\B\Doc, the
                // count goes 8, 10, 12 and the result is Repo \ A \ B \ Doc. Once the count
                // reaches 65, "...\" is inserted in place of the remaining segments.
                for (int i = slpath.Length - 2; i > 0; i--)
                {
                    collectedLength += slpath[i].Length + 1;
                    if (collectedLength < truncationPoint)
                    {
                        tbEntryPath.Controls.AddAt(2, new LiteralControl("<span>\\</span>"));
                        tbEntryPath.Controls.AddAt(2, new LiteralControl("<span style=\"unicode-bidi:embed;\">&lrm;" + HttpUtility.HtmlEncode(slpath[i]) + "&lrm;</span>"));
                    }
                    else
                    {
                        tbEntryPath.Controls.AddAt(2, new LiteralControl("<span>...\\</span>"));
                        break;
                    }
                }
            }
            else
            {
                //keep all css defaults
                tbEntryPath.Visible = false;
            }
            
        }
    }
}
