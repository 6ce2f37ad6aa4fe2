/*
 * Loads the tab display configuration dialog. Its title key comes from the tk query value, or
 * falls back to CONFIGURE_TAB_DISPLAY when that value is missing or empty; exceptions are logged
 * and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Dialogs
{
	public class ConfigureTabs : AngularDialog
	{
		class Group
		{
			public string Name { get; set; }
			public string displayName { get; set; }
			public Column[] fields { get; set; }
		}

		class Column : Contracts.WebAccess.SelectedColumn
		{
			public string Name { get; set; }
			public string displayName { get; set; }
			public bool IsAggregatable { get; set; }
		}

		protected string RepositoryName
		{
			get
			{
				// The HttpRequest indexer searches the query string, form, cookies and server
				// variables, so r need not come from the query string.
				return Request["r"];
			}
		}

		public AngularMasterDialog Master
		{
            get { return (AngularMasterDialog)base.Master; }
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				string tabKey = Request.QueryString["tk"];
				if (!String.IsNullOrEmpty(tabKey))
				{
					Master.TitleKey = tabKey;
				}
				else
				{
					Master.TitleKey = "CONFIGURE_TAB_DISPLAY";
				}
			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}
		}
	}
}
