/*
 * Loads the open-document dialog page and sets the master's title key after the base load has run;
 * any exception is logged and rethrown.
 */
using System;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Dialogs
{
	public class OpenEdocDialog : AngularDialog
	{
		#region Event Handlers

		protected override void OnLoad( EventArgs e )
		{
			try
			{
				base.OnLoad( e );
                Master.TitleKey = "OPEN_DOCUMENT";
			}
			catch ( Exception ex )
			{
				Logger.LogImportantException( ex );
				throw;
			}
		}

		#endregion

		#region Properties

		public AngularMasterDialog Master
		{
			get { return ( AngularMasterDialog )base.Master; }
		}

		#endregion
	}
}
