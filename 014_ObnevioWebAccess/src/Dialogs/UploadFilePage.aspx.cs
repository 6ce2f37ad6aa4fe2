/*
 * Serves a file upload page built on NeatUpload's input file control and progress bar. Each load
 * sets the labels, wires the upload button and resets the status to "INIT". The first request sets
 * the control's temporary storage to the uploads subfolder of the configured temp directory. On a
 * click the file is registered with the upload manager, and the results are written into hidden
 * fields.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System.IO;
using Brettle.Web.NeatUpload;

namespace Obnevio.WebAccess.Dialogs
{
    public class UploadFilePage : WebAccessPage
    {
        private string RepositoryName;
        public string UploadFileLbl;

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected Panel uploadControl;
        protected InputFile MyUploadCtrl;
        protected Button submitLinkButton;
        protected System.Web.UI.HtmlControls.HtmlGenericControl inlineProgressBarDiv;
        protected ProgressBar ProgressBar1;
        protected HiddenField StatusField;
        protected HiddenField UploadTokenField;
        protected HiddenField FilenameField;
        protected HiddenField ExtensionField;
        protected HiddenField TypeField;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                UploadFileLbl = StringTable.GetString("SELECT_FILE_TO_UPLOAD");
                submitLinkButton.Text = StringTable.GetString("UPLOAD");
                
                if (Request["title"] != null)
                {
                    // The caller's title is HTML attribute-encoded before it replaces the
                    // localized default label.
                    UploadFileLbl = HttpUtility.HtmlAttributeEncode(Request["title"]);
                }
                this.RepositoryName = Request["db"];

                if (this.IsPostBack || this.IsCallback)
                {
                    // Only the exact, case-sensitive value "true" hides the upload panel, and only
                    // on a postback or callback.
                    if (Request["singleUpload"] != null && Request["singleUpload"].Equals("true"))
                    {
                        uploadControl.Style.Add(System.Web.UI.HtmlTextWriterStyle.Display, "none");
                    }
                }
                else
                {
                    MyUploadCtrl.StorageConfig["tempDirectory"] = WAConfigHelper.GetTempDirectoryPath() + @"\Uploads";
                }
                submitLinkButton.Click += new EventHandler(Button_Clicked);
                // OnLoad runs before postback click events, so a successful upload in
                // Button_Clicked overwrites this with "UPLOAD_SUCCESS"; a click with no file
                // leaves "INIT".
                StatusField.Value = "INIT";
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }
        public UploadFilePage()
        {
        }
        private void Button_Clicked(Object sender, EventArgs e)
        {

            if (MyUploadCtrl.HasFile && !string.IsNullOrEmpty(MyUploadCtrl.FileName))
            {
                string uploadFileName = MyUploadCtrl.FileName;
                // A random file name under the uploads folder keeps uploads apart; Overwrite
                // replaces any file already at that path.
                string uploadTempFilePath = Path.Combine(WAConfigHelper.GetTempDirectoryPath() + @"\Uploads", "uploadfile_" + Path.GetRandomFileName());
                MyUploadCtrl.MoveTo(uploadTempFilePath, MoveToOptions.Overwrite);
                WARepository repository = WebAccessSession.GetSessionObject(this.Page.Session).ConnectionManager.GetRepositoryByName(RepositoryName, false);
                // The file is registered under the current session id; the returned token is what
                // the hidden field hands back to the client.
                Token uploadToken = UploadManager.Put(uploadTempFilePath, uploadFileName, Session.SessionID, false, MyUploadCtrl.ContentType, DateTime.MinValue);
                StatusField.Value = "UPLOAD_SUCCESS";
                UploadTokenField.Value = uploadToken.ToString();
                string fileName = System.IO.Path.GetFileNameWithoutExtension(uploadFileName);
                // Base names over 64 characters are cut to 61 plus "...", giving exactly 64; for
                // example, a 70-character name keeps its first 61 characters.
                if (fileName.Length > 64)
                {
                    fileName = fileName.Substring(0, 61) + "...";
                }
                FilenameField.Value = fileName;
                ExtensionField.Value = System.IO.Path.GetExtension(uploadFileName);
                TypeField.Value = UploadManager.GetFileType(uploadToken, repository.SettingsCache.GetUserSettings(repository, true).ImportConversionList);
            }
        }
    }
}
