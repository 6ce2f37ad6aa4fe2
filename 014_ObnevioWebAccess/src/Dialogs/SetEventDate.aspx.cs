/*
 * Loads the set-event-date dialog page: the master's title key is set before the base load runs,
 * and any exception is logged and rethrown.
 */
using System;

namespace Obnevio.WebAccess.Dialogs
{
	public class SetEventDate : AngularDialog
	{
		#region Event Handlers

		protected override void OnLoad( EventArgs e )
		{
			try
			{
                Master.TitleKey = "SET_EVENT_DATE"; //"Set Event Date";
                base.OnLoad( e );
			}
			catch ( Exception ex )
			{
				Common.Logger.LogImportantException( ex );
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
