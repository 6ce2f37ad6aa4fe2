/*
 * Opens the import dialog for a repository named in the route data. Only names made of r- followed
 * by 8 to 12 hex digits are accepted, and OnLoad wraps the base load in debug log messages.
 */
using System;
using System.Text.RegularExpressions;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.IntegrationPoints
{
	public class ImportDialogPage : Browse
	{
		private const string CLOUD_REPO_PATTERN = @"^r-[0-9A-Fa-f]{8,12}$";

		/// <summary>
		/// Reads the repository name from the route data.
		/// </summary>
		protected override void ProcessQueryString()
		{
			string repositoryName = RouteData.Values["repo"].ToString();
			if (!string.IsNullOrEmpty(repositoryName) && System.Text.RegularExpressions.Regex.IsMatch(repositoryName, CLOUD_REPO_PATTERN))
			{
				RepositoryName = repositoryName;
			}
			else
			{
				// For example, r-0a1b2c3d passes, while an empty name or r-xyz throws.
				throw new System.ArgumentException("Invalid repository name");
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			Logger.LogMessage(Logger.LogLevel.Debug, "begin ImportDialogPage.aspx");
			base.OnLoad(e);
			Logger.LogMessage(Logger.LogLevel.Debug, "ImportDialogPage.aspx end");
		}
	}
}
