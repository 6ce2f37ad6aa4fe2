using System;
using System.Net.Mail;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// an Email message awaiting attachment downloading done later.
	/// </summary>
	public class DeferredEmailMsg
	{
		public String TempFolderPath;

		/// <summary>
		/// Number of files expected to be zipped into the temp folder before the message can be
		/// sent.
		/// </summary>
		public int FilesToZipCount;

		public MailMessage Message;

		public DeferredEmailMsg(MailMessage message, String tempFolderPath, int filesToZip)
		{
			Message = message;
			TempFolderPath = tempFolderPath;
			FilesToZipCount = filesToZip;
		}
	}
}
