using System;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class ClipboardWaitPage : AngularDialog
    {
        /// <summary>
        /// Set by Initialize from the request.
        /// </summary>
        public string RepositoryName;
        public int SourceType;
        public int TargetType;
        public string Formatter;
        public int Count;
        /// <summary>
        /// Type and state codes the page uses to compare against the values set by Initialize.
        /// </summary>
        public int PagesType = 1;
        public int FailedState = 3;
        public int FinishedState = 4;
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                RepositoryName = Request.QueryString["r"];
                // Must run after RepositoryName is read and before the base load.
                Initialize();

                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                Common.Logger.LogImportantException(ex);
                throw;
            }
        }
        /// <summary>
        /// Reads the clipboard of the repository: what is pasted onto what, how many items, and the
        /// progress message's formatter for a move (cut) or a copy.
        /// </summary>
        private void Initialize()
        {
            // Only a session signed in to the repository has its clipboard.
            Common.ConnectionManager.GetRepositoryHelper(Page.Session, RepositoryName);
            Common.ClipboardManager clipboard = Common.ClipboardManager.GetManager(Page.Session);
            Common.ClipboardContents contents = clipboard.GetClipboard(RepositoryName);
            Common.ClipboardTarget target = clipboard.GetClipboardTarget(RepositoryName);
            SourceType = (int)contents.type;
            TargetType = (int)target.type;
            Count = contents.items.Length;
            Formatter = Resources.StringTable.GetString(contents.command == Common.ClipboardCommand.CUT ? "MOVING_ENTRIES_FORMATTER" : "COPYING_ENTRIES_FORMATTER");
        }

        public AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }
    }
}
