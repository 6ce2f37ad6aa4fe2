/*
 * Returns the raw bytes of an uploaded import file, or of a repository document's electronic
 * content (optionally a specific version), for display as a native image. The extraction runs
 * inside ConnectionManager.RunTaskWithReconnect under a WebStats metric, and the captured bytes
 * are written afterwards with an explicit Content-Length. ExtractImage also sets the content type
 * and the caching and ETag headers, and may answer 304 with no body. On failure the handler
 * answers 500: a JSON error for invalid-connection errors, otherwise a rendered PNG showing the
 * exception message.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.SessionState;
using Obnevio.DocumentServices;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace Obnevio.WebAccess.Common.Media
{
	public class NativeImageRequestHandler : HttpTaskAsyncHandler, IReadOnlySessionState, IRequiresSessionState
	{
		public override bool IsReusable { get { return true; } }

		public async override Task ProcessRequestAsync( HttpContext context )
		{
			try
			{
				byte[] data = null;
				var repo = context.Request["repo"];
				using ( var metric = new WebStatsWrapper( WebStats.RequestHandlerType.WebService, repo, "NativeImageRequestHandler" ) )
				{
					// Thread context no longer accessible after awaiting so save the context.
					var initiatingRequest = Obnevio.WebAccess.Common.RequestTracingModule.GetCurrentRequestInfo();
					// The reconnect wrapper is given a Func<Task>, so the extracted bytes come
					// back through the captured data variable.
					Func<Task> task = async () =>
					{
						data = await ExtractImage( context, initiatingRequest );
					};
					await ConnectionManager.RunTaskWithReconnect( repo, context, task );
				}

				// Null means ExtractImage has already answered, as with a 304 Not Modified, so
				// nothing more is written.
				if ( data == null )
					return;

				var response = context.Response;
				if ( !response.IsClientConnected )
					return;

				response.Buffer = false;
				response.Headers.Add( "Content-Length", data.Length.ToString() );
				if ( response.IsClientConnected )
					response.BinaryWrite( data );
			}
			catch ( Exception ex )
			{
				Logger.LogInformationalException( ex );
				var response = context.Response;
				response.ClearContent();
				response.StatusCode = 500;

				try
				{
					// Any exception from setting TrySkipIisCustomErrors is ignored, so the error
					// body is still written.
					response.TrySkipIisCustomErrors = true;
				}
				catch ( Exception ) { }

				if (ErrorHandler.IsInvalidConnectionError( ex ) )
				{
					var json = new JavaScriptSerializer().Serialize( ErrorHandler.MakeWebServiceReturn( ex, false ) );
					response.ContentType = "application/json";
					response.Write( json );
				}
				else
				{
					// Non-connection errors are sent as a PNG carrying the message.
					// HttpResponse.Expires is in minutes.
					response.ContentType = "image/png";
					response.Expires = 20;
					response.Buffer = false;
					if ( response.IsClientConnected )
						response.BinaryWrite( RenderErrorImage( ex.Message, Color.Gray ) );
				}
			}
		}

		/// <summary>
		/// Draws the text into a 300 by 300 PNG with a white background. The text wraps within a
		/// 290 by 290 rectangle inset 5 pixels from each edge.
		/// </summary>
		public byte[] RenderErrorImage( string textToWrite, Color brushColor )
		{
			const int width = 300;
			const int height = 300;
			using ( var bitmap = new Bitmap( width, height ) )
			{
				using ( var graphics = Graphics.FromImage( bitmap ) )
				{
					using ( var font2 = new System.Drawing.Font( "Open Sans", 14, FontStyle.Regular ) )
					{
						using ( var brush = new SolidBrush( brushColor ) )
						{
							graphics.Clear( Color.White );
							graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
							graphics.DrawString( textToWrite, font2, brush, new RectangleF( 5, 5, width - 10, height - 10 ) );
							using ( var ms = new MemoryStream() )
							{
								bitmap.Save( ms, ImageFormat.Png );
								return ms.ToArray();
							}
						}
					}
				}
			}
		}

		private async Task<byte[]> ExtractImage( HttpContext context, RequestTracingModule.WebRequestTraceInfo initiatingRequest )
		{

			var request = context.Request;
			var fileToken = request["importToken"];
			// A non-empty import token serves the uploaded file directly, cached for 60 minutes,
			// ahead of the repository feature and audit checks below.
			if ( !String.IsNullOrEmpty( fileToken ) )
			{
				context.Response.Expires = 60;
				using ( var stream = UploadManager.OpenFileReadStream( Token.Parse( fileToken ) ) )
				{
					context.Response.ContentType = UploadManager.GetMimeType( Token.Parse( fileToken ) );
					var ms = new System.IO.MemoryStream();
					stream.CopyTo( ms );
					return ms.ToArray();
				}
			}

			// Convert.ToInt32 turns a missing parameter into 0, so an absent versionNum means the
			// current document. A non-numeric value throws FormatException.
			var entryId = Convert.ToInt32( request["entryId"] );
			var version = Convert.ToInt32( request["versionNum"] );
			var repoName = request["repo"];
			var repo = ConnectionManager.GetRepositoryHelper( context.Session, repoName );

			bool accessDenied = false;
			// Access requires the EnterpriseWeb feature right. It is also refused when any audit
			// reason is configured for opening documents.
			if ( !repo.SessionAdapter.HasAllFeatureRights( FeatureRights.EnterpriseWeb ) )
				accessDenied = true;
			else
			{
				var reasons = repo.GetAuditReasons( AuditEventType.DocumentOpened );
				if ( reasons.Any() )
					accessDenied = true;
			}

			if ( accessDenied )
				throw new Exception( StringTable.GetString( "ACCESS_DENIED" ) );

			using ( var entry = Entry.GetEntryInfo( entryId, repo.Session ) )
			{
				if ( entry is DocumentInfo )
				{
					DocumentInfo docInfo = (DocumentInfo)entry;
					IDocumentContents contents = null;
					if ( version > 0 )
					{
						// SingleOrDefault gives null when no version matches, which falls back to
						// the current document below. Two matching versions would throw.
						contents = docInfo.GetVersionHistory().Where( ver => ver.Version == version ).SingleOrDefault();
					}

					if ( contents == null )
					{
						contents = docInfo;
						// handle ETag caching for original versions
						string eTag = docInfo.ETag;
						// Only the current document uses the ETag. On an exact If-None-Match
						// match, null is returned so nothing is written after the 304.
						string ifNoneMatchHeader = context.Request.Headers["If-None-Match"];
						if ( ifNoneMatchHeader == eTag )
						{
							context.Response.StatusCode = 304;
							context.Response.StatusDescription = "Not Modified";
							return null;
						}
						else
							context.Response.Headers["ETag"] = eTag;
					}
					else
					{
						// A specific version skips the ETag and is cached for 60 minutes instead.
						context.Response.Expires = 60;
					}

					string mime;
					// ReadEdoc supplies the MIME type that becomes the response content type.
					using ( var stream = contents.ReadEdoc( out mime ) )
					{
						context.Response.ContentType = mime;
						var ms = new System.IO.MemoryStream();
						stream.CopyTo( ms );
						return ms.ToArray();
					}
				}
				else
				{
					throw new Exception( StringTable.GetString( "NOT_A_DOCUMENT" ) );
				}
			}
		}
	}
}
