/*
 * Prepares the download dialog for the Webtools agent installer. It looks up the installer's path
 * and size, turns a failure to read the size into a message the user sees, and passes the path and
 * that message to the client through DialogData.
 */
using System;
using System.Linq;
using System.IO;
using Web.Util;

using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using System.Web.Hosting;

namespace Obnevio.WebAccess.Dialogs
{
	public class DownloadWebtoolsAgent : AngularDialog
	{
		/// <summary>
		/// Data passed to the client side of the dialog.
		/// </summary>
		[Serializable]
		class DialogData
		{
			public string installLocation;
			/// <summary>
			/// The title is looked up in the string table each time a DialogData is created.
			/// </summary>
			public string downloadTitle = Resources.StringTable.GetString("WEBTOOLS_DOWNLOAD_TITLE");
			public string errorMessage = "";
		}

		protected string installLocation;
		protected string sizeString = "";

		public AngularMasterDialog Master
		{
            get { return (AngularMasterDialog)base.Master; }
		}

		protected override void OnLoad(EventArgs e)
		{
			try
			{
				base.OnLoad(e);
				var errorMessage = "";
				sizeString = "";
				// Get the local file path of the Obnevio Webtools Agent installer.
				installLocation = PluginUtil.GetPluginInstallPath(Server, Plugin.Webtools);
					try
					{
						// Get the size of the installer.
						long size = PluginUtil.GetPluginInstallSize(Server, Plugin.Webtools);

						// A size of -1 leaves sizeString empty instead of showing a size.
						if (size != -1)
						{
							sizeString = Utils.ConvertBytesToString(size);
						}
					}
					catch (Exception ioe)
					{

						if (ioe is FileNotFoundException)
						{
							// The file name is the text after the last backslash, so a\b\Setup.exe
							// is reported as Setup.exe in the not-found message.
							string installFile = installLocation.Split('\\').Last();
							var errorFormatter = Resources.StringTable.GetString("COULD_NOT_FIND_FILE_FORMATTER");
							errorMessage = string.Format(errorFormatter, installFile);
						}
						else
						{
							errorMessage = ioe.Message;
						}
						// Errors while reading the size are logged but not rethrown, so the dialog
						// still opens, with errorMessage filled in.
						Logger.LogCriticalException(ioe);
					}
					Master.DialogData = new DialogData { errorMessage = errorMessage, installLocation= installLocation };
				Master.TitleKey = "DOWNLOAD_OBNEVIO_WEBTOOLS_AGENT_TITLE";
			}
			catch (Exception ex)
			{
				Logger.LogImportantException(ex);
				throw;
			}
		}
	}
}
