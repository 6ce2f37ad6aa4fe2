/*
 * Configures a generic confirmation dialog from the query string. It sets the title key, confirm
 * type, repository and the label key of each of six buttons, each falling back to a default when
 * its key is missing. It then builds a warning and a description from string table keys and hands
 * both strings to the Angular master page. A "fm" formatter may be filled with a resolved entry's
 * name or, for a move, with the entry and both folder names.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public class YesNoCancel : AngularDialog
    {
        /// <summary>
        /// Id that the move message treats as the repository root, shown as a backslash instead of
        /// a folder name.
        /// </summary>
        private const int RootFolderId = 1;

        protected LocalizedButton DeleteButton;
        protected LocalizedButton DiscardButton;
        protected LocalizedButton YesButton;
        protected LocalizedButton OkButton;
        protected LocalizedButton NoButton;
        protected LocalizedButton CancelButton;
        private string m_repository = string.Empty;
        private string m_confirmType = string.Empty;
        public string Repository { get { return m_repository; } }
        public string ConfirmType { get { return m_confirmType; } }
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                Master.TitleKey = Request.QueryString["t"];
                m_confirmType = Request.QueryString["c"];
                m_repository = Request.QueryString["r"];
                string okButtonLabelKey = Request.QueryString["okKey"];
                OkButton.LabelKey = string.IsNullOrEmpty(okButtonLabelKey) ? "OK" : okButtonLabelKey;
                string yesButtonLabelKey = Request.QueryString["yesKey"];
                YesButton.LabelKey = string.IsNullOrEmpty(yesButtonLabelKey) ? "YES" : yesButtonLabelKey;
                string noButtonLabelKey = Request.QueryString["noKey"];
                NoButton.LabelKey = string.IsNullOrEmpty(noButtonLabelKey) ? "NO" : noButtonLabelKey;
                string cancelButtonLabelKey = Request.QueryString["cancelKey"];
                CancelButton.LabelKey = string.IsNullOrEmpty(cancelButtonLabelKey) ? "CANCEL" : cancelButtonLabelKey;
                string deleteButtonLabelKey = Request.QueryString["deleteKey"];
                DeleteButton.LabelKey = string.IsNullOrEmpty(deleteButtonLabelKey) ? "DELETE" : deleteButtonLabelKey;
                string discardButtonLabelKey = Request.QueryString["discardKey"];
                DiscardButton.LabelKey = string.IsNullOrEmpty(discardButtonLabelKey) ? "DISCARD" : discardButtonLabelKey;
                string warning = "";
                string description = "";
                if (!string.IsNullOrEmpty(Request.QueryString["w"]))
                {
                    // Both "w" and "d" are string table keys, not literal text; a missing key
                    // leaves the string empty.
                    warning = StringTable.GetString(Request.QueryString["w"]);
                }

                // A formatter key "fm" takes precedence: when it is present, "d" is ignored.
                if (string.IsNullOrEmpty(Request.QueryString["fm"]))
                {
                    if (!string.IsNullOrEmpty(Request.QueryString["d"]))
                    {
                        description = StringTable.GetString(Request.QueryString["d"]);
                    }
                }
                else
                {
                    var format = StringTable.GetString(Request.QueryString["fm"]);

                    // Three formatter cases, checked in order. A resolveIdForMessage id fills {0}
                    // with the real entry's name. The move formatter fills three slots. Any other
                    // formatter is shown as its looked-up text unchanged.
                    if (!string.IsNullOrEmpty(Request.QueryString["resolveIdForMessage"]))
                    {
                        WARepository repo = ConnectionManager.GetRepositoryHelper(WebAccessSession.GetSessionObject(this.Page.Session), m_repository);
                        EntryInfo entry = EntryHelper.GetRealEntry(Entry.GetEntryInfo(int.Parse(Request.QueryString["resolveIdForMessage"]), repo.Session));
                        description = string.Format(format, entry.Name);
                    }
                    else if (Request.QueryString["fm"] == "MOVE_ENTRY_CONFIRM_FORMATTER")
                    {
                        var repo = ConnectionManager.GetRepositoryHelper(WebAccessSession.GetSessionObject(this.Page.Session), m_repository);

                        var srcId = int.Parse(Request.QueryString["srcId"]);
                        var destId = int.Parse(Request.QueryString["destId"]);

                        var fromEntry = Entry.GetEntryInfo(srcId, repo.Session);
                        // Only the destination is resolved to its real entry; the source entry is
                        // used as returned.
                        var toEntry = EntryHelper.GetRealEntry(Entry.GetEntryInfo(destId, repo.Session));

                        var fromFolder = fromEntry.GetParentFolder();
                        // The source's parent folder name, or a backslash when that parent is the
                        // root. For example, moving an entry out of the root into folder 12 fills
                        // the slots with the entry's name, "\" and folder 12's name.
                        var fromFolderName = fromFolder.Id == RootFolderId ? @"\" : fromFolder.Name;

                        var toFolderName = toEntry.Id == RootFolderId ? @"\" : toEntry.Name;

                        description = string.Format(StringTable.GetString(format), fromEntry.Name, fromFolderName, toFolderName);
                    }
                    else
                    {
                        description = format;
                    }
                }
                if (!string.IsNullOrEmpty(m_confirmType))
                {
                    // Only dialogs given a confirm type get the prompt settings help topic.
                    Master.HelpFile = WAConfigHelper.GetHelpUrl("#Settings%20Prompts%20General.htm");
                }
                Master.DialogData = new DialogStrings
                {
                    warning = warning,
                    description = description
                };
                // base.OnLoad runs last, after the title and dialog data are set.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        public class DialogStrings
        {
            public string warning { get; set; }
            public string description { get; set; }
        }
    }
}
