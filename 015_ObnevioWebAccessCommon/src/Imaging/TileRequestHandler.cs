using System;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.SessionState;
using LFSO91Lib;
using Obnevio.WebAccess.Resources;
using Web.Util;
using Obnevio.WebAccess.Common.Util;

using DocumentProcessor91;

namespace Obnevio.WebAccess.Common.Imaging
{
	/// <remarks>
	/// handle session readonly (no write access) and require concurrency
	/// </remarks>
	public partial class TileRequestHandler : IHttpAsyncHandler, IReadOnlySessionState, IRequiresSessionState
	{
		#region IHttpHandler Members
		/// <summary>
		/// Zero padding means the loaded rectangle is exactly the tile area, so no crop step
		/// follows the load.
		/// </summary>
		protected int CROPPADDING = 0;
		/// <summary>
		/// Edge length in pixels of every tile returned to the client; the destination rectangle
		/// and the resize target both derive from it.
		/// </summary>
		protected int TILEDIM = 256;
		public bool IsReusable
		{
			get { return false; }
		}

		/// <summary>
		/// Set only by BeginProcessRequest when extraction throws; EndProcessRequest then answers
		/// 500 instead of sending PNG headers.
		/// </summary>
		private bool hasFailed = false;
		private byte[] m_data;

		public void ProcessRequest(HttpContext context)
		{
			// should never be hit since connection manager requires IAsyncResult instead
			throw new InvalidOperationException();
		}

		#endregion

		#region IHttpAsyncHandler Members

		/// <summary>
		/// All work is done inside BeginProcessRequest, so this only writes headers and the stored
		/// bytes, skipping every write once the client has gone.
		/// </summary>
		public void EndProcessRequest(IAsyncResult result)
		{
			HttpResponse response = ((MyAsyncResult)result).Context.Response;
			if (!response.IsClientConnected)
				return;

			if (!hasFailed && response.IsClientConnected)
			{
				response.ContentType = "image/png";
				if (Configuration.ForceTileNoCacheHeader)
				{
					// setting expires is a score times less efficient than cache-control
					// but some very old browsers don't support cache-control
					response.AddHeader("Cache-Control", "no-cache");
					response.Cache.SetCacheability( HttpCacheability.NoCache );
					response.Cache.SetNoStore();
					response.Expires = 0;
				}
				else
				{
					// Lets the browser keep a tile for 20 minutes, since Expires is counted in
					// minutes.
					response.Expires = 20;
				}
				response.Buffer = false;
			}

			if (hasFailed)
			{
				response.StatusCode = 500;
				try
				{
					// Stops IIS from replacing the 500 response with its own error page; an
					// exception from the setter is ignored so the status still goes out.
					response.TrySkipIisCustomErrors = true;
				}
				catch (Exception)
				{
				}
			}

			if (null != m_data && m_data.Length > 0 && response.IsClientConnected)
				response.BinaryWrite(m_data);

			if (response.IsClientConnected)
				response.End();
		}

		/// <summary>
		/// Runs synchronously: the image is extracted before returning and MyAsyncResult reports
		/// completion, so no callback is ever invoked.
		/// </summary>
		public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, object extraData)
		{
			MyAsyncResult aysnc = new MyAsyncResult(context);
			try
			{
				string repoName = context.Request["repoName"];
				Repository repository = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByNameEx(repoName);
				// The extraction runs through the reconnect wrapper so a dropped repository
				// connection can be restored and the action repeated.
				ConnectionManager.RunActionWithReconnect(repository, context, () =>
				{
					m_data = ExtractImage(context);
				});
				return aysnc.Complete(cb, extraData);
			}
			catch (Exception e)
			{
				StringBuilder builder = new StringBuilder();
				builder.AppendLine(string.Format(StringTable.GetString("TILE_DATA_SESSION_ERROR_FORMATTER"), DateTime.Now, context.Session.SessionID, context.Request.RawUrl));
				for (Exception ex = e; ex != null; ex = ex.InnerException)
				{
					builder.AppendLine(string.Format(StringTable.GetString("TILE_DATA_SESSION_ERROR_FORMATTER_TWO"), ex.Message));
					builder.AppendLine(string.Format(StringTable.GetString("TILE_DATA_SESSION_ERROR_FORMATTER_THREE"), ex.StackTrace));
				}
				Logger.LogMessage(Logger.LogLevel.Debug, builder.ToString());

				// An empty buffer means nothing is written in EndProcessRequest, so the client
				// gets only the 500 status.
				this.m_data = new byte[0];
				this.hasFailed = true;
				return aysnc.Complete(cb, extraData);
			}
		}

		private byte[] ExtractImage(HttpContext context)
		{
			HttpRequest requestObj = context.Request;
			int x = int.Parse(requestObj["x"]);
			int y = int.Parse(requestObj["y"]);
			string repo = requestObj["repoName"];
			string pageId = requestObj["pageId"];
			int scale = int.Parse(requestObj["scale"]);

			// Rotation in degrees; only whether it is a multiple of 180 affects width and DPI
			// ratio here.
			int ro = int.Parse(requestObj["ro"]); //Rotation

			int versionNum = Convert.ToInt32(requestObj["versionNum"]);
			int docID = Convert.ToInt32(requestObj["documentId"]);
			int pageNum = Convert.ToInt32(requestObj["pageNum"]);
			string searchString = requestObj["search"];

			// Time and Instance used to identify the temp file that will 
			// hold the bitmap source
			long time = long.Parse(requestObj["time"]);
			int instance = Convert.ToInt32(requestObj["n"]);
			byte[] data;
			// With PrecisionScales=1 the scale is already in hundredths of a percent; otherwise it
			// is a percentage, e.g. 75 becomes 7500.
			bool PrecisionScale =
				String.Equals(requestObj["PrecisionScales"], "1");

			// Scale of 100 is equivalent to scale of 10000
			if (!PrecisionScale)
				scale *= 100;

			WAPage waPage = new WAPage(repo,
									  docID,
									  pageNum,
									  versionNum);
			int requestedRotation = ro;
			int imageWidth = GetImageWidth(waPage, requestedRotation);
			// find a dpi ratio of either width/x or x/width depending on the larger of the two
			float dpiRatioXY = GetDpiRatioXY(waPage, requestedRotation);
			// Always at least 1, e.g. both 2.0 and 0.5 give 2.0, so the rendering scale is raised
			// for whichever axis has the higher resolution.
			float dpiRatioYX = (dpiRatioXY >= 1) ? dpiRatioXY : 1 / dpiRatioXY;

			//Calulate the page scale to be zoomed. This is done here so the server
			//can return the correct quality image, while zooming in the client.
			int pageScale = CalculateKeyScale((int)Math.Ceiling(scale * dpiRatioYX));

			//Get's the Zoom Delta
			double pageScaleToUserScaleRatio = pageScale * 1.0 / scale;
			// Tile edge in cached-bitmap pixels, e.g. scale 7500 gives key scale 7800 and 256 *
			// 7800 / 7500 = 266.24.
			double imagePhysicalViewDimension = TILEDIM * pageScaleToUserScaleRatio;

			double userScale = scale / 10000.0;

			double sizeFromSettings = Obnevio.WebAccess.Common.Configuration.GetConfiguration().ImageSizeSettings.SizeThreshold;

			double imageMemSize = 1.0;
			LFImage modernLfImage = waPage.Image;
			// Rough bit count of the page at the user's zoom; pages above the configured threshold
			// are cached as TIFF G4 instead of PNG.
			imageMemSize = modernLfImage.Height * modernLfImage.Width * userScale
				* userScale * modernLfImage.BitsPerPixel;
			Document_Format format = Document_Format.DOCUMENT_FORMAT_PNG;
			if (imageMemSize > sizeFromSettings)
			{
				format = Document_Format.DOCUMENT_FORMAT_TIFFG4;
			}

			// Tile (x, y) covers the square starting at x and y times the scaled tile edge in the
			// cached bitmap.
			Rectangle picDest = new Rectangle(Convert.ToInt32(x * imagePhysicalViewDimension),
												Convert.ToInt32(y * imagePhysicalViewDimension),
												Convert.ToInt32(imagePhysicalViewDimension),
												Convert.ToInt32(imagePhysicalViewDimension));

			// The cache key includes rotation, key scale, search string, version, time, format and
			// instance, so any change to these selects a different cached bitmap.
			string path =
				BitmapCache.GetCache(context.Session).GetBitmapCacheEntryPath(
				waPage, pageId, ro, pageScale, searchString, versionNum,
				 time, format, instance
			   );

			WebAccessSession newSession = waPage.Session;

			using (BitmapProcessor proc = new BitmapProcessor())
			{
				// Load only the area we need instead of the entire image,
				// and skip the cropping step.
				proc.SetCropPadding(CROPPADDING);
				proc.LoadBitmapRectFromPath(newSession, path, docID, picDest);

				if (dpiRatioXY != 1)
				{
					// if the image contains varying DPI, convert it to a square image proportional to dpiratio
					int smallDim = (int)Math.Floor(TILEDIM / dpiRatioYX);
					// the larger dim is the original TILEDIM, the smaller one is
					// the ratio
					int width = (dpiRatioXY > 1) ? smallDim : TILEDIM;
					int height = (dpiRatioXY > 1) ? TILEDIM : smallDim;
					// The last argument is true only for zoom below 100%.
					proc.Resize(height, width, (scale < 10000));
				}
				else
				{
					proc.Resize(TILEDIM, TILEDIM, (scale < 10000));
				}
				data = proc.GetData();
			}

			return data;
		}

		#endregion

		/// <summary>
		/// get the width of the page image as seen with the requested rotation
		/// </summary>
		/// <param name="waPage">the page</param>
		/// <param name="requestedRotation">the rotation in degrees</param>
		/// <returns>the image width, or a large default if the image has no resolution</returns>
		private static int GetImageWidth(WAPage waPage, int requestedRotation)
		{
			// If the resolution is zero or reading the page fails, this large value is returned
			// instead of a real width.
			int width = 999999;
			try
			{
				var page = waPage.Page;
				LFImage image = waPage.Image;
				if (image.XDotsPerInch != 0 && image.YDotsPerInch != 0)
				{
					int rotation = requestedRotation;
					// A quarter or three-quarter turn swaps the axes, so the stored height becomes
					// the visible width.
					if (rotation % 180 == 0)
						width = image.Width;
					else
						width = image.Height;
				}
			}
			catch (Exception)
			{
			}
			return width;
		}

		/// <summary>
		/// get the ratio of horizontal to vertical resolution as seen with the requested rotation
		/// </summary>
		/// <param name="waPage">the page</param>
		/// <param name="requestedRotation">the rotation in degrees</param>
		/// <returns>the dpi ratio, 1 if the image has no resolution</returns>
		private static float GetDpiRatioXY(WAPage waPage, int requestedRotation)
		{
			float ratio = 1;
			try
			{
				var page = waPage.Page;
				LFImage image = waPage.Image;
				if (image.XDotsPerInch != 0 && image.YDotsPerInch != 0)
				{
					ratio = (float)image.XDotsPerInch / (float)image.YDotsPerInch;
					int rotation = requestedRotation;
					// Under a quarter turn the axes swap, so the ratio is inverted.
					if (rotation % 180 != 0)
						ratio = 1 / ratio;
				}
			}
			catch (Exception)
			{
			}
			return ratio;
		}

		/// <summary>
		/// calculate the page rendering resolution which should roughly match the required scale.
		/// the key scale should be between 200 and 10000
		/// </summary>
		/// <param name="scale">the required scale</param>
		/// <returns>the key scale to use</returns>
		protected int CalculateKeyScale(int scale)
		{
			if (scale > 10000)
				return 10000;
			else if (scale < 200)
				return 200;
			else
				return ((((scale - 1) / 300) + 1) * 300);	// nearest 300
		}

	}


	/// <summary>
	/// Result object for the synchronous handler: always reports completed-synchronously and has no
	/// wait handle.
	/// </summary>
	class MyAsyncResult : IAsyncResult
	{
		public readonly HttpContext Context;
		private object m_state;
		public MyAsyncResult(HttpContext context)
		{
			this.Context = context;
		}

		/// <summary>
		/// Hands the finished result to the web server's callback, with the state it passed
		/// (Mono's server waits for the callback and finds the handler to end the request with in
		/// AsyncState; ASP.NET ends a synchronously completed request itself and ignores it).
		/// </summary>
		public IAsyncResult Complete(AsyncCallback cb, object state)
		{
			m_state = state;
			if (cb != null)
			{
				cb(this);
			}
			return this;
		}

		#region IAsyncResult Members

		public object AsyncState
		{
			get { return m_state; }
		}

		public System.Threading.WaitHandle AsyncWaitHandle
		{
			get { throw new NotSupportedException(); }
		}

		public bool CompletedSynchronously
		{
			get { return true; }
		}

		public bool IsCompleted
		{
			get { return true; }
		}

		#endregion
	}
}
