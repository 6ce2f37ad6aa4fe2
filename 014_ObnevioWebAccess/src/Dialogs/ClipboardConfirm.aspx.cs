/*
 * Drives the confirmation shown after a clipboard paste. It reads the prompt message the clipboard
 * manager holds for the repository named by "r" and turns it into one of three modes: a message,
 * an error, or a page picker. In page picker mode it also reads the target document's page count
 * and the page the pasted pages would go before. The mode, message text, selected page,
 * copy-access-rights setting and a key naming the hidden confirm type are sent to the Angular
 * master dialog, and the title follows the mode. m_repoName must be set from the request before
 * PromptMessageObject is read, because both the property and GetPageCount look up by it.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class ClipboardConfirm : AngularDialog
    {
        ClipboardPromptMessage m_promptMessageObject = null;

        /// <summary>
        /// Get the ClipboardMessage Object from the clipboard manager
        /// </summary>
        public ClipboardPromptMessage PromptMessageObject
        {
            // Each read while the field is empty asks the clipboard manager again, and any
            // exception becomes null. A null result makes OnLoad fail on MessageType, which is
            // then logged and rethrown.
            get
            {
                if (m_promptMessageObject == null)
                {
                    try
                    {
                        WARepository repo = ConnectionManager.GetRepositoryHelper(Page.Session, m_repoName);
                        return ClipboardManager.GetManager(Page.Session).GetClipboardPromptMessageObject(repo.Name);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                }
                //use the cached value if available
                else
                {
                    return m_promptMessageObject;
                }
            }
        }
        string m_repoName;

        /// <summary>
        /// Set only in page picker mode, by GetPageCount; in every other mode it stays 0.
        /// </summary>
        int m_pageCount;

        public int PageCount
        {
            get
            {
                return m_pageCount;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // This default text is used only if a case below leaves it in place. The page
                // picker case keeps it, and unknown types replace it with a generic error text.
                string messageText = StringTable.GetString("DEFAULT_MESSAGE");

                m_repoName = Request.QueryString["r"];
                ClipboardPromptMessage promptMessageObject = PromptMessageObject;

                // Read from the repository's settings and passed through unchanged as copyACLs.
                bool copyACLs = ConnectionManager.GetSettingsHelper(WASession, m_repoName).CopyAccessRightsAlongWithEntry;
                // -1 stays in the dialog data for every mode except the page picker.
                int selectedPage = -1;
                PageMode mode = PageMode.Message;

                switch (promptMessageObject.MessageType)
                {
                    case Obnevio.WebAccess.Common.ClipboardMsgType.ShowMsg:
                        messageText = promptMessageObject.Message;
                        mode = PageMode.Message;
                        break;

                    case Obnevio.WebAccess.Common.ClipboardMsgType.ShowError:
                        messageText = promptMessageObject.Message;
                        mode = PageMode.ErrorMessage;
                        break;

                    case Obnevio.WebAccess.Common.ClipboardMsgType.ShowPagePicker:
                        m_pageCount = GetPageCount(ref selectedPage);
                        mode = PageMode.PagePicker;
                        break;
                    default:
                        messageText = StringTable.GetString("UNKNOWN_ERROR_OCCURED");
                        mode = PageMode.ErrorMessage;
                        break;
                }

                if (mode == PageMode.PagePicker)
                {
                    Master.TitleKey = "INSERT_PAGES";
                }
                else if (mode == PageMode.Message)
                {
                    Master.TitleKey = "CONFIRM";
                }
                else if (mode == PageMode.ErrorMessage)
                {
                    Master.TitleKey = "ERROR";
                }

                Master.DialogData = new DialogData
                {
                    mode = mode.ToString(),
                    messageText = messageText,
                    selectedPage = selectedPage,
                    copyACLs = copyACLs,
                    hiddenDialogConfirmType = GetHiddenDialogConfirmType()
                };
                // base.OnLoad runs only after Master.DialogData and the title have been set.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Maps the message type to a confirm key. Messages and page pickers each get their own
        /// key; errors and unknown types get an empty string. Reading PromptMessageObject here
        /// means a second lookup in the clipboard manager.
        /// </summary>
        private string GetHiddenDialogConfirmType()
        {
            switch (PromptMessageObject.MessageType)
            {
                case ClipboardMsgType.ShowMsg:
                    return "CONFIRM_MOVE_COPY";
                case ClipboardMsgType.ShowPagePicker:
                    return "CONFIRM_INSERT_BEFORE_PAGE";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The number of pages of the document that the clipboard pastes into; selectedPage becomes
        /// the page the pasted pages go before, as the paste reads it: after a target page, else at
        /// the end.
        /// </summary>
        private int GetPageCount(ref int selectedPage)
        {
            ClipboardTarget target = ClipboardManager.GetManager(Page.Session).GetClipboardTarget(m_repoName);
            WARepository repo = ConnectionManager.GetRepositoryHelper(Page.Session, m_repoName);
            // The clipboard target's entry is read as a document, and its current page count is
            // returned unchanged.
            int pageCount = Obnevio.RepositoryAccess.Document.GetDocumentInfo(target.item.EntryId, repo.Session).PageCount;
            PageClipboardEntry targetPage = target.item as PageClipboardEntry;
            // Example: a 10-page document with a target page whose pageid is 3 gives selectedPage
            // 4; a target that is not a page gives 11.
            selectedPage = targetPage != null ? targetPage.pageid + 1 : pageCount + 1;
            return pageCount;
        }

        public new AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }

        /// <summary>
        /// Sent as strings through mode.ToString(), so renaming a member changes the value placed
        /// in the dialog data.
        /// </summary>
        public enum PageMode 
        {
            ErrorMessage,
            Message,
            PagePicker
        }

        public class DialogData
        {
            public String mode;
            public Int32 pageCount;
            public String messageText;
            public Int32 selectedPage;
            public Boolean copyACLs;
            public String hiddenDialogConfirmType;
        }
    }
}
