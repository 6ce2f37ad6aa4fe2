/*
 * Keeps a case-insensitive map from file extension to audio or video MIME type, built once from
 * the "media" configuration section. It answers whether documents, versions and attachment
 * annotations are playable media by looking up their extension. Unmapped extensions give false or
 * an empty string rather than an error, and the whole map can be serialized to JSON.
 */
using System;
using System.IO;
using System.Configuration;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Common.Util;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;
using System.Text.RegularExpressions;

namespace Obnevio.WebAccess.Common.Media
{
	/// <summary>
	/// MediaHelper
	/// </summary>
	public class MediaHelper
	{
		#region Private members
		static private Dictionary<string, string> s_mediaMap;
		#endregion
		
		#region Constructors
		/// <summary>
		/// Only entries whose MIME type matches audio/ or video/ followed by a subtype are kept,
		/// stored lower-cased. For example, "Video/MP4" for mp4 is stored as "video/mp4". If the
		/// section is missing, media is null, the loop throws, and the exception goes to
		/// ErrorHandler.Standardize.
		/// </summary>
		static MediaHelper()
		{
			s_mediaMap = new Dictionary<string, string>( StringComparer.OrdinalIgnoreCase );
			try
			{
				MediaSection media = ConfigurationManager.GetSection( "media" ) as MediaSection;
				var audioVidRegExp = new Regex( "(audio|video)/.+", RegexOptions.IgnoreCase );
				foreach ( MediaExtensionElement element in media.Extensions )
				{
					if ( audioVidRegExp.IsMatch( element.Mime ) )
						s_mediaMap[element.Extension] = element.Mime.ToLower();
				}
			}
			catch ( Exception ex )
			{
				ErrorHandler.Standardize( ex );
			}

			// The defaults apply whenever nothing was kept, whether reading the section failed or
			// it listed no audio or video types.
			if ( s_mediaMap.Count == 0 )
			{
				// for some reason we cannot read configuration, so set up some defaults
				s_mediaMap["mp3"] = "audio/mpeg";
				s_mediaMap["m4a"] = "audio/m4a";
				s_mediaMap["wav"] = "audio/wav";
				s_mediaMap["opus"] = "audio/ogg";
				s_mediaMap["oga"] = "audio/ogg";
				s_mediaMap["mp4"] = "video/mp4";
				s_mediaMap["mkv"] = "video/x-matroska";
				s_mediaMap["webm"] = "video/webm";
				s_mediaMap["ogg"] = "video/ogg";
				s_mediaMap["ogv"] = "video/ogg";
			}
		}
		#endregion

		#region Static public methods
		static public bool IsSupportedMedia( WARepository repo, int docid, long pageId, int annId )
		{
			// Positive page and annotation ids select the attachment annotation's file name.
			// Otherwise the entry is opened, following shortcuts, and its own extension is
			// checked.
			if ( pageId > 0 && annId > 0 )
				return IsSupportedMedia( (AttachmentAnnotation)Annotation.GetInfo( docid, pageId, annId, repo.Session ) );
			return IsSupportedMedia( (DocumentInfo)repo.OpenEntries.GetEntry( docid, Util.OpenOption.UseCached, Util.ShortcutOption.FollowShortcut ) );
		}

		static public bool IsSupportedMedia( WARepository repo, int docid, long pageId, int annId, int version )
		{
			if ( pageId > 0 && annId > 0 )
				return IsSupportedMedia( (AttachmentAnnotation)Annotation.GetInfo( docid, pageId, annId, repo.Session ) );

			var doc = (DocumentInfo)repo.OpenEntries.GetEntry( docid, Util.OpenOption.UseCached, Util.ShortcutOption.FollowShortcut );
			// A positive version checks that version's extension through the version history
			// cache. Version 0 checks the current document.
			if ( version > 0 )
			{
				return IsSupportedMedia( repo.VersionHistoryCache.GetVersion( doc, version ) );
			}
			return IsSupportedMedia( doc );
		}

		static public bool IsSupportedMedia( AttachmentAnnotation attachmentAnn )
		{
			try
			{
				// Path.GetExtension keeps the leading dot, which is trimmed so the result matches
				// map keys such as "mp3".
				return IsSupportedMediaExtension(Path.GetExtension(attachmentAnn.FileName).TrimStart('.'));

			}
			catch ( Exception ex )
			{
				ErrorHandler.Standardize( ex );
				return false;
			}
		}

		static public bool IsSupportedMedia( DocumentInfo doc )
		{	
			try
			{
				// Only electronic documents can be media, so a null or non-electronic entry yields
				// false.
				if ( doc == null || doc.IsElectronicDocument == false )
					return false;
				return IsSupportedMediaExtension( doc.Extension );
			}
			catch ( Exception ex )
			{
				ErrorHandler.Standardize( ex );
				return false;
			}
		}

		static public bool IsSupportedMedia( DocumentVersion docVer )
		{
			try
			{
				// A version counts as electronic when it has a non-empty MIME type or a positive
				// electronic document size.
				if ( docVer == null || !( ( docVer.MimeType != null && docVer.MimeType.Length > 0 ) || docVer.ElecDocumentSize > 0 ) )
					return false;

				return IsSupportedMediaExtension( docVer.Extension );
			}
			catch ( Exception ex )
			{
				ErrorHandler.Standardize( ex );
				return false;
			}
		}

		static public bool IsSupportedMediaExtension( string extension )
		{
			// A null extension makes ContainsKey throw ArgumentNullException. The IsSupportedMedia
			// overloads catch it and return false.
			return s_mediaMap.ContainsKey( extension );
		}

		static public string GetMediaMimeType( DocumentInfo doc )
		{
			return GetMediaMimeType( doc.Extension );
		}

		static public string GetMediaMimeType( AttachmentAnnotation attachmentAnn )
		{
			return GetMediaMimeType(Path.GetExtension(attachmentAnn.FileName).TrimStart('.'));

		}

		static public string GetMediaMimeType( string extension )
		{
			// Unmapped extensions return an empty string instead of throwing.
			if ( !s_mediaMap.ContainsKey( extension ) )
				return string.Empty;
			return s_mediaMap[extension];
		}

		static public string GetSupportMediaMapJson()
		{
			return new JavaScriptSerializer().Serialize( s_mediaMap );
		}

		#endregion
	}
}
