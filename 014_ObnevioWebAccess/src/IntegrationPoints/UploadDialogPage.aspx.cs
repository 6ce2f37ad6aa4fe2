using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.IntegrationPoints
{
	/// <summary>
	/// UploadDialogPage enables the LFD plugin to open the WA import dialog.
	/// </summary>
	public class UploadDialogPage : Browse
	{
		public const int Root = 1;
		private const string CLOUD_REPO_PATTERN = @"^r-[0-9A-Fa-f]{8,12}$";
		/// <summary>
		/// Unanchored, so any text containing a digit, a semicolon or "none" passes.
		/// </summary>
		private const string FIELD_ID_PATTERN = @"[0-9;]|none";

		public int CurrentFolderID { get; set; }
		public Guid ReferrerID { get; set; }
		public string FieldIds = "[]";

		/// <summary>
		/// This turns the query string into the Repository, Folder
		/// and Fields on the Import dialog
		/// </summary>
		protected override void ProcessQueryString()
		{
			// Retrieve the folder ID from the URL
			string folderIDString = RouteData.Values["folderId"].ToString();
			int folderID = 0;
			//If the folderId wasn't empty,
			//it must be an integer
			if (!string.IsNullOrEmpty(folderIDString) && int.TryParse(folderIDString, out folderID))
			{
				CurrentFolderID = folderID;
			}
			// If it's empty, 1 refers to the repository root,
			// since no folder is specified
			else
			{
				// 1 is the repository root.
				CurrentFolderID = 1;
			}

			// Retrieve the referrer ID from the URL
			string referrerIdString = RouteData.Values["referrerId"].ToString();
			Guid referrerGuid;
			if (!string.IsNullOrEmpty(referrerIdString) && Guid.TryParse(referrerIdString, out referrerGuid))
			{
				ReferrerID = referrerGuid;
			}
			else
			{
				// With no valid referrer, ReferrerID is the all-zero Guid.
				ReferrerID = new Guid();
			}

			// Retreive the repo name from the URL
			string repositoryName = RouteData.Values["repo"].ToString();
			if (!string.IsNullOrEmpty(repositoryName))
			{
				//in cloud mode, only allow the cloud repository format
				if (WebAccessPage.CloudMode && !System.Text.RegularExpressions.Regex.IsMatch(repositoryName, CLOUD_REPO_PATTERN))
				{
					// In cloud mode a name in the wrong format is ignored, and folder and referrer
					// are set but field ids are not read.
					return;
				}
				else
				{
					//Drop anything from the first '#' on.
					int pref = repositoryName.IndexOf("#");
					// Example: "repo#x" becomes "repo".
					RepositoryName = pref >= 0 ? repositoryName.Substring(0, pref) : repositoryName;
				}
			}

			if (RouteData.Values["fieldIds"] != null)
			{
				// Retreive the field ids from the URL and store them in FieldIds
				// So ImportDialog.aspx can access it
				string fields = RouteData.Values["fieldIds"].ToString();
				//The ids are separated with a semicolon.
				//"none" indicates that all the fields
				//in the source document should be ignored.
				if (Regex.IsMatch(fields, FIELD_ID_PATTERN))
				{
					var serializer = new JavaScriptSerializer();
					if (fields == "none")
					{
						// "none" becomes an empty JSON array; otherwise e.g. "3;7" becomes
						// ["3","7"] as strings.
						FieldIds = serializer.Serialize(new List<string>());
					}
					else
					{
						var docFields = fields.Split(';');
						FieldIds = serializer.Serialize(docFields);
					}
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			Logger.LogMessage(Logger.LogLevel.Debug, "begin UploadDialogPage.aspx");
			base.OnLoad(e);
			Logger.LogMessage(Logger.LogLevel.Debug, "UploadDialogPage.aspx end");
		}
	}
}
