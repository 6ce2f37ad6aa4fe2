/*
 * Code-behind for the import progress dialog. On load it stores the r query value as
 * RepositoryName and sets HideHeader on the master dialog; errors are logged and rethrown.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Obnevio.WebAccess.Common;
using LFFolder = Obnevio.RepositoryAccess.Folder;
using Obnevio.RepositoryAccess;
using LFEntry = Obnevio.RepositoryAccess.Entry;

using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Dialogs
{
	/// <summary>
	/// This is the Import Dialog Progress.
	/// </summary>
	public partial class ImportDialogProgress : AngularDialog
	{
		#region Protected Instance Variables
		/// <summary>
		/// Backing field for RepositoryName. In this class it is set only from the query string in
		/// OnLoad.
		/// </summary>
		private string m_repositoryName;

		#endregion
		#region Event Handlers  
		public AngularMasterDialog Master
		{
			get
			{
				return (AngularMasterDialog)base.Master;
			}
		}

		/// <summary>
		/// Gets/sets the name of the repository. This property is in sync with member variable m_repositoryName
		/// </summary>
		public string RepositoryName
		{
			get
			{
				return m_repositoryName;
			}
			set
			{
				m_repositoryName = value;
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				var SC = new System.Web.Script.Serialization.JavaScriptSerializer();
				this.RepositoryName = Request.QueryString["r"];
				// Set on every load, after base.OnLoad has run.
				this.Master.HideHeader = true;
				return;
			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}
		}
		#endregion
	}
}
