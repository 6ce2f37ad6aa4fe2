/*
 * Serves repository audio and video through the shared streaming handler, but only after checking
 * that the requested document, version or attachment annotation has an extension mapped to an
 * audio or video MIME type. Content types come from MediaHelper's extension map, not from the
 * caller's MIME type. Any failure, including a failed check, is answered with status 500 and the
 * exception message.
 */
using System;
using System.Web;
using System.Web.SessionState;
using Obnevio.WebAccess.Common.Streaming;
using Obnevio.WebAccess.Common.Util;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Media
{
	public class MediaHandler : StreamingHandler, IHttpHandler, IRequiresSessionState, IReadOnlySessionState
	{
		#region Public methods
		override public string GetContentType( string extension, string mimeType )
		{
			return MediaHelper.GetMediaMimeType( extension );
		}

		override public string GetContentType( DocumentInfo doc )
		{
			return MediaHelper.GetMediaMimeType( doc );
		}

		override public string GetContentType( AttachmentAnnotation attachmentAnn )
		{
			return MediaHelper.GetMediaMimeType( attachmentAnn );
		}

		override public void ProcessRequest( HttpContext context )
		{
			HttpRequest request = context.Request;
			HttpResponse response = context.Response;
			HttpSessionState session = context.Session;
			
			try
			{
				if ( !response.IsClientConnected )
					return;

				string repo = request.QueryString["r"];
				// A missing or non-numeric id throws here and ends in the error response. A
				// missing or invalid v leaves version at 0, so the current document is checked.
				int id = int.Parse( request.QueryString["id"] );
				int version = 0;
				int.TryParse( request.QueryString["v"], out version );

				#region Security checks
				long pageId = 0;
				int annId = 0;
				// pid and annid must both be present to check an attachment annotation. Otherwise
				// pageId and annId stay 0 and the document itself is checked.
				if ( !String.IsNullOrEmpty( request.QueryString["pid"] ) &&
					  !String.IsNullOrEmpty( request.QueryString["annid"] ) )
				{
					pageId = long.Parse( request.QueryString["pid"] );
					annId = int.Parse( request.QueryString["annid"] );
				}
				if ( !MediaHelper.IsSupportedMedia( ConnectionManager.GetRepositoryHelper(session, repo), id, pageId, annId, version ) )
					throw new Exception( "Not a HTML5 audio/video" );
				#endregion
				
				base.ProcessRequest( context );
			}
			catch ( Exception ex )
			{
				ErrorHandler.Standardize( ex );
				try
				{
					response.Write( ex.Message );
					response.StatusCode = 500;
				}
				catch { }
			}
		}
		#endregion
	}
}
