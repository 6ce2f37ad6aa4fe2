/*
 * Prepares the move-to-page dialog from the r, i and ac request values. It gives the client the
 * target document's page count and picks a single or multi-select title depending on ac.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
	public class MoveAnnotationDialog : AngularDialog
	{
		public AngularMasterDialog Master
		{
            get { return (AngularMasterDialog)base.Master; }
		}

        [Serializable]
        class DialogData
        {
            public int pageCount { get; set; }
        }

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				string repo = Request["r"];
				// A missing or non-numeric i or ac makes Int32.Parse throw, and the catch below
				// logs and rethrows it.
				int id = Int32.Parse(Request["i"]);
				int actionType = Int32.Parse(Request["ac"]);

				WARepository repository = ConnectionManager.GetConnectionManager(System.Web.HttpContext.Current.Session).GetRepositoryByName(repo, false);

				// The entry is resolved through GetRealEntry and then cast to DocumentInfo, so an
				// entry that does not resolve to a document throws here.
				int pageCount = ((DocumentInfo)EntryHelper.GetRealEntry(Entry.GetEntryInfo(id, repository.Session)))
								.PageCount;

                var dialogData = new MoveAnnotationDialog.DialogData();
                dialogData.pageCount = pageCount;

                Master.DialogData = dialogData;
				Master.HelpFile = null;
				if (actionType == 1)
				{
					Master.TitleKey = Resources.StringTable.GetString("MOVE_TO_PAGE");
				}
				else
				{
					// Any ac other than 1 is formatted into the multi-select title; for example,
					// ac=3 fills the placeholder with 3.
					Master.TitleKey = string.Format(Resources.StringTable.GetString("MOVE_TO_PAGE_TITLE_MULTISELECT"), actionType);
				}
				// base.OnLoad runs only after DialogData and the title have been set.
				base.OnLoad(e);
			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}
		}
	}
}
