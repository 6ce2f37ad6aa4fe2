/*
 * Gathers entry information for the entries on which a business process is to be started and
 * passes it to the dialog. OnLoad splits the ids parameter on commas, parses each id, and builds
 * one dictionary per entry through EntryHelper.GetEntryInfoHelper, keeping the order in which the
 * ids were given.
 */
using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Dialogs
{
    public partial class StartBP : AngularDialog
    {
        /// <summary>
        /// Raises the <see cref="E:Load"/> event.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                string repoName = Request["r"];
                // The sequence is lazy, so the ids are only parsed when ToArray runs below.
                // "12,15" yields 12 and 15. An empty segment such as a trailing comma throws
                // FormatException, and a missing ids parameter throws before the split.
                var entryIds = Request["ids"].Split(',').Select(id => int.Parse(id));
                Obnevio.WebAccess.Common.Util.WebAccessSession session
                  = Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject(this.Page.Session);
                var waRepo = ConnectionManager.GetRepositoryHelper(Session, repoName);

                var dialogData = new DialogData();
                // The cast requires GetEntryInfoHelper to return a Dictionary<string, object>; any
                // other type throws InvalidCastException.
                dialogData.entryInfos = entryIds.Select(id => (Dictionary<string, object>)EntryHelper.GetEntryInfoHelper(waRepo, id)).ToArray();

                Master.TitleKey = "START_BP";
                Master.DialogData = dialogData;
            }
            catch (Exception oEx)
            {
                Logger.LogImportantException(oEx);
                throw;
            }
        }

        public new AngularMasterDialog Master { get { return (AngularMasterDialog)base.Master; } }

        [Serializable]
        class DialogData
        {
            public Dictionary<string, object>[] entryInfos;
        }
    }
}
