using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI.WebControls;

namespace Obnevio.WebAccess.Common.Media
{
	public class NativeImageHelper
	{
		/// <summary>
		/// Determines if a file of the passed extension is on the conversion list
		/// that WA will convert to a Obnevio supported format upon import
		/// </summary>
		/// <param name="ext">The file extension that should be examined. This
		/// can include or not contain a leading '.'.</param>
		public static bool WillBeConverted( string ext, string fileToken, IWAUserSettings userSettingsObj )
		{
			// Null or empty extensions are never on the list, so UploadManager is not called for
			// them.
			if ( String.IsNullOrEmpty( ext ) )
				return false;

			string conversionList = UploadManager.GetCustomFileConversionList(Util.Token.Parse(fileToken));
			return IsExtensionOnConversionList( ext, userSettingsObj, conversionList );
		}

		internal static bool IsExtensionOnConversionList( string ext, IWAUserSettings userSettingsObj, string customConversionList )
		{
			string conversionList = customConversionList;
			// An empty per-upload list falls back to the user's import conversion setting.
			if ( string.IsNullOrEmpty( conversionList ) )
			{
				conversionList = userSettingsObj.ImportConversionList;
			}
			conversionList = conversionList.ToLowerInvariant();
			// Leading and trailing dots are trimmed and case is ignored, so ".PNG" matches "png";
			// list items are not trimmed, so "jpg, png" fails to match " png".
			ext = ext.Trim( new char[] { '.' } ).ToLowerInvariant();
			return conversionList.Split( new char[] { ',' } ).Contains<string>( ext );
		}

		public static bool IsSupportedNativeImageType( string ext )
		{
			if ( String.IsNullOrEmpty( ext ) )
				return false;
			ext = ext.Trim( new char[] { '.' } ).ToLowerInvariant();
			// Only extensions in this fixed list count as native images.
			var supportedExtensions = new List<string>() { "jpg", "jpeg", "jfif", "pjpeg", "pjp", "bmp", "gif", "ico", "png", "apng", "svg" };
			return supportedExtensions.Contains( ext );
		}
	}
}
