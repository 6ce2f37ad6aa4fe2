/*
 * Sets up the access token report dialog. It reads the repository from the r query value, takes
 * the user's report listing type from the repository's settings cache, and passes that type to the
 * client as an integer in DialogData, along with the title key.
 */
using System;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Export;
using Logger = Obnevio.WebAccess.Common.Logger;


namespace Obnevio.WebAccess.Dialogs
{
	/// <summary>
	/// Dialog that shows a report of the repository access tokens.
	/// </summary>
	public class AccessTokenView : AngularDialog
	{
		private string RepositoryName;
		public AngularMasterDialog Master
		{
            get { return (AngularMasterDialog)base.Master; }
		}

		[Serializable]
		public class DialogData
		{
			public int reportOption = 0;
		};

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				RepositoryName = Request.QueryString["r"];
				base.OnLoad(e);
				var repo = ConnectionManager.GetRepositoryHelper(Session, RepositoryName);
				GenerateReportListingType reportOption = repo.SettingsCache.GetUserSettings(repo, true).ReportListingType;
				//The CSV option is not used here; fall back to PDF.
				if (reportOption == GenerateReportListingType.CSV)
				{
					reportOption = GenerateReportListingType.HTML_TABLE;
				}
				Master.TitleKey = "ACCESS_TOKEN_REPORT";
				var dd = new DialogData();
				// The enum goes out as its integer value, and a CSV setting has already been
				// replaced by HTML_TABLE at this point.
				dd.reportOption = (int)reportOption;
				Master.DialogData = dd;
			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}
		}
	}
}
