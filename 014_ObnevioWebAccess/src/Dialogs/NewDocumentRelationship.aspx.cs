/*
 * Sets the master dialog's title key on load: NEW_LINK_TITLE by default, or EDIT_PROPERTIES when
 * the editMode request value reads as true. Errors are logged and rethrown.
 */
using System;

using Obnevio.WebAccess.Common;


namespace Obnevio.WebAccess.Dialogs
{
	/// <summary>
	/// Summary description for NewDocumentRelationship.
	/// </summary>
	public partial class NewDocumentRelationship : AngularDialog
	{
        public AngularMasterDialog Master
        {
            get
            {
                return (AngularMasterDialog)base.Master;
            }
        }
		#region Event Handlers        

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);

				// Request's indexer searches query string, form, cookies and server variables.
				// false is passed as the fallback value.
				bool editMode = StringUtil.GetBooleanValue(this.Request["editMode"], false);
				this.Master.TitleKey = "NEW_LINK_TITLE";
				if (editMode)
				{
					this.Master.TitleKey = "EDIT_PROPERTIES";
				}
			}
			catch(Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}

		}
		#endregion
	}
}
