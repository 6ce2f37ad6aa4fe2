/*
 * Framed page that lets the user pick a local image, checks it and stores it through UploadManager
 * under the session ID. On first load it reads the prompt, the enabled state and a script callback
 * from the query string, and keeps the callback in a hidden field for later postbacks. The upload
 * click handler first removes any earlier stored file, then validates the new file's extension and
 * size, and puts the new token in another hidden field. Any validation error is shown in
 * MessageDiv, which also makes FileName return empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using WALocalize = Obnevio.WebAccess.Resources;
#region Using Directives
using System.Web.SessionState;
using System.Data;
using System.Web.UI.HtmlControls;

using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System.IO;
using Obnevio.DocumentServices;
using Obnevio.RepositoryAccess;
#endregion

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Allows to select a local file to be uploaded to the WebServer
    /// </summary>
    public class UploadBitmapPage : Obnevio.WebAccess.WebAccessPage
    {
        #region Enums

        /// <summary>
        /// Image kinds recognised by file extension. IMG_NONE marks an unrecognised file, and
        /// IMG_TIFF is recognised only so it can be refused with its own message.
        /// </summary>
        protected enum IMG_TYPE
        {
            IMG_NONE,
            IMG_TIFF,
            IMG_GIF,
            IMG_PNG,
            IMG_JPG,
            IMG_BMP
        }

        #endregion

        #region Controls
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected FileUpload TheFileUpload;
        protected Button BttnHiddenUpload;
        protected System.Web.UI.HtmlControls.HtmlImage Spinner;
        protected System.Web.UI.HtmlControls.HtmlGenericControl MessageDiv;
        protected TextBox Dummy1;

        #endregion

        #region Globals

        /// <summary>
        /// That is 524287 bytes. The check is strictly greater-than, so a file of exactly 524287
        /// bytes passes and one of 524288 is refused.
        /// </summary>
        protected const int MAX_BYTES = 512 * 1024 - 1;
        //0.5 MB - 1
        protected HtmlInputHidden CurrentImageToken;
        protected string UploadHandler = string.Empty;
        protected HtmlInputHidden UploadHandlerInput;
        #endregion

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // Hidden on every load. The click handler runs after OnLoad and shows it again
                // only when this request's upload is refused.
                MessageDiv.Visible = false;

                TheFileUpload.ToolTip = Obnevio.WebAccess.Resources.StringTable.GetString("FILE_UPLOAD_TOOLTIP");
                Spinner.Alt = Obnevio.WebAccess.Resources.StringTable.GetString("LOADING");

                if (!this.Page.IsPostBack)
                {
                    // Set on first display only. The "ps" value is a string table key, and the
                    // text it looks up is HTML-encoded.
                    PromptMessage = string.IsNullOrEmpty(Request.QueryString["ps"]) ? WALocalize.StringTable.GetString("SELECT_IMAGE_FILE_512KB_PROMPT") : Server.HtmlEncode(WALocalize.StringTable.GetString(Request.QueryString["ps"]));
                    TheFileUpload.Enabled = string.IsNullOrEmpty(Request.QueryString["disabled"]);

                    UploadHandler = System.Web.HttpContext.Current.Request.QueryString["onupload"];
                    // Only names made only of ASCII letters and digits are wrapped into script.
                    // For example, onupload=ImageReady gives "if (waWindow.ImageReady)
                    // waWindow.ImageReady(token, fileName);", and any other value leaves the
                    // handler empty.
                    if (UploadHandler != null && UploadHandler.Length > 0 && IsSafeFunctionName(UploadHandler))
                    {
                        //JavaScript callback
                        UploadHandler = string.Format("if (waWindow.{0}) waWindow.{0}(token, fileName);", UploadHandler);
                    }
                    else
                    {
                        UploadHandler = "";
                    }
                    UploadHandlerInput.Value = UploadHandler;
                }
                else
                {
                    // On postback the handler comes from the hidden field written on first load,
                    // not from the query string.
                    UploadHandler = UploadHandlerInput.Value;
                }
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// returns the base path of this Web Access
        /// </summary>
        public string PATH_TO_WA_BASE
        {
            get
            {
                // Without "is", the result is a relative path of ".." segments, one for each
                // folder between the application root and this page's folder.
                if (string.IsNullOrEmpty(Request.QueryString["is"]))
                {
                    // this is for the dialogs
                    var depth = Server.MapPath("./").Replace(Server.MapPath("~/"), "").Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Length;
                    // Example: if this folder's physical path is the root's path plus "Dialogs\",
                    // the remainder splits into one segment and the result is "..". At the root
                    // itself the result is an empty string.
                    var dots = new List<string>(depth);
                    for (var i = 0; i < depth; ++i)
                        dots.Add("..");
                    return String.Join("/", dots.ToArray());
                }
                else
                {
                    // this is for the select image module
                    var iframeUri = Request.UrlReferrer;
                    var iframeUriParts = iframeUri.AbsolutePath.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                    var uriParts = new List<string>();
                    for (var i = 0; i < iframeUriParts.Length; ++i)
                    {
                        if (iframeUriParts[i].Contains(".aspx") || iframeUriParts[i].Contains(".htm") || String.Equals(iframeUriParts[i], "Dialogs", StringComparison.InvariantCultureIgnoreCase))
                            break;
                        else
                            uriParts.Add(iframeUriParts[i]);
                    }
                    return iframeUri.Scheme + "://" + iframeUri.Authority + "/" + String.Join("/", uriParts.ToArray());
                }

            }
        }

        protected bool IsSafeFunctionName(string testname)
        {
            // Matches any character outside ASCII letters and digits, so underscores, dots or "$"
            // make a name fail.
            Regex r = new Regex("[^a-zA-Z0-9]");
            return !r.IsMatch(testname);
        }


        protected void BttnUpload_Click(object sender, EventArgs e)
        {

            // The earlier stored file is removed before the new one is checked, so that file is
            // gone even when the new file is then refused.
            if (CurrentImageToken.Value.Length > 0)
            {
                UploadManager.RemoveFile(Obnevio.WebAccess.Common.Util.Token.Parse(CurrentImageToken.Value));
            }

            if (TheFileUpload.HasFile)
            {
                String thefilename = TheFileUpload.FileName;
                // Lower-cased so ".JPG" and ".jpg" reach the same case; only the extension is
                // checked, not the file's content.
                String fileExtension = Path.GetExtension(thefilename).ToLower();

                IMG_TYPE imgType = IMG_TYPE.IMG_NONE;
                switch (fileExtension)
                {
                    case ".tif":
                    case ".tiff":
                        imgType = IMG_TYPE.IMG_TIFF;
                        break;
                    case ".gif":
                        imgType = IMG_TYPE.IMG_GIF;
                        break;
                    case ".png":
                        imgType = IMG_TYPE.IMG_PNG;
                        break;
                    case ".jpeg":
                    case ".jpg":
                        imgType = IMG_TYPE.IMG_JPG;
                        break;
                    case ".bmp":
                        imgType = IMG_TYPE.IMG_BMP;
                        break;
                    default:
                        imgType = IMG_TYPE.IMG_NONE;
                        break;
                }

                if (imgType == IMG_TYPE.IMG_NONE)
                {
                    MessageDiv.InnerText = WALocalize.StringTable.GetString("NOT_IMAGE_FILE_ERROR");
                    MessageDiv.Visible = true;
                    return;
                }

                if (imgType == IMG_TYPE.IMG_TIFF)
                {
                    MessageDiv.InnerText = WALocalize.StringTable.GetString("TIFF_IMAGE_FILE_NOT_SUPPORTED");
                    MessageDiv.Visible = true;
                    return;
                }

                // TIFFs are too complicated (a single file could have multiple pages), so we do not support that format (even
                // for the annotations).


                if (TheFileUpload.PostedFile.InputStream.Length > MAX_BYTES)
                {
                    MessageDiv.InnerText = WALocalize.StringTable.GetString("SELECTED_IMAGE_TOO_LARGE");
                    MessageDiv.Visible = true;
                    return;
                }

                // Looks like we're good.
                Obnevio.WebAccess.Common.Util.Token token = UploadManager.Put(TheFileUpload.PostedFile.InputStream, thefilename, Session.SessionID, TheFileUpload.PostedFile.ContentType);
                // The token string is kept in the hidden field so the next upload click can remove
                // this stored file first.
                CurrentImageToken.Value = token.ToString();
            }
            else
            {
                // Reached when the post carried no file, or a file with no content.
                MessageDiv.InnerText = WALocalize.StringTable.GetString("FILE_NOT_FOUND_ERROR");
                MessageDiv.Visible = true;
                return;
            }
        }
        /// <summary>
        /// Gets the local file name unless there is an error
        /// </summary>
        protected String FileName
        {
            get
            {
                // Returns empty whenever MessageDiv is visible, that is, when this request's
                // upload was refused.
                return MessageDiv.Visible ? "" : TheFileUpload.FileName;
            }
        }



        public string PromptMessage { get; set; }
    }
}
