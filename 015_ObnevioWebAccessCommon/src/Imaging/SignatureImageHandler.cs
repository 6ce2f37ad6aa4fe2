using Obnevio.WebAccess.Common.Util;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace Obnevio.WebAccess.Common.Imaging
{
  class SignatureImageHandler : IHttpAsyncHandler, System.Web.SessionState.IReadOnlySessionState
  {
    private const int THUMBNAIL_WIDTH = 192;
    private const int THUMBNAIL_HEIGHT = 96;

    protected int TILEDIM = 256;

    /// <summary>
    /// Padding IN PIXELS to add to image crop boundaries.  Specifically for highlight/redaction boxes
    /// so that we can get a little more information into view when we HAVE to crop.
    /// </summary>
    protected int CROPPADDING;

    private byte[] m_data;

    /// <summary>
    /// New instance per request, since m_data holds one request's result.
    /// </summary>
    public bool IsReusable
    {
      get { return false; }
    }

    public void ProcessRequest(HttpContext context)
    {
      throw new InvalidOperationException();
    }

    /// <summary>
    /// Write the HTTP requested data.
    /// </summary>
    /// <param name="result">This is the data passed over from BeginProcessRequest.</param>
    public void EndProcessRequest(IAsyncResult result)
    {
      HttpContext context = ((MyAsyncResult)result).Context;
      HttpResponse response = context != null ? context.Response : null;

      if (response != null)
      {
        // Nothing is written for a client that has already gone.
        if (!response.IsClientConnected)
        {
          // Client disconnected too early.
          return;
        }

        // Send back protective headers
        if (response.IsClientConnected)
        {
          response.ContentType = "image/png";
          response.Expires = 0;
          response.Buffer = false;
        }

        if (m_data != null && m_data.Length > 0 && response.IsClientConnected)
        {
          response.BinaryWrite(m_data);
        }
        if (response.IsClientConnected)
        {
          response.End(); // raises ThreadAbortException
        }
      }
    }

    /// <summary>
    /// Retrieves the signature image for the request.
    /// </summary>
    /// <param name="context">The HTTP context.</param>
    /// <param name="cb">Not used.</param>
    /// <param name="extraData">Not used.</param>
    /// <returns>A handle to the results of the async operation.</returns>
    public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, object extraData)
    {
      MyAsyncResult ar = new MyAsyncResult(context);

      try
      {
        m_data = GetSignatureImage(context);
        return ar.Complete(cb, extraData);
      }
      catch (Exception e)
      {
        Logger.LogMessage(Logger.LogLevel.Debug, e.Message);
        m_data = new byte[0];
        return ar.Complete(cb, extraData);
      }
    }

    /// <summary>
    /// Gets the signature bitmap.
    /// </summary>
    /// <param name="context"></param>
    /// <returns></returns>
    private byte[] GetSignatureImage(HttpContext context)
    {
      string repoName = context.Request.QueryString["repoName"];
      // Convert.ToInt32 gives 0 for a missing value and throws on non-numeric text;
      // BeginProcessRequest catches that and sends an empty body.
      int documentId = Convert.ToInt32(context.Request.QueryString["documentId"]);
      int signatureId = Convert.ToInt32(context.Request.QueryString["signatureId"]);
      byte[] data = null;

      Obnevio.WebAccess.Common.Util.WebAccessSession WASession = Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject();

      Repository r = WASession.ConnectionManager.GetRepositoryByNameEx(repoName);

      Action run = () =>
      {
        LFSO91Lib.LFDatabase db = WASession.ConnectionManager.GetRepositoryByNameEx(repoName).DB;
        // Leaves data null, which EndProcessRequest treats as nothing to write.
        if (db == null)
        {
          return;
        }

        // Find image in cached signatures.
        bool isSignatureCached = false;
        if (WASession != null)
        {
          // The cache check and read happen under one lock, so another holder of
          // SignatureImageLock cannot change the entry between them.
          lock (WASession.SignatureImageLock)
          {
            if (WASession.HasCachedSignatureImage(signatureId))
            {
              data = WASession.GetCachedSignatureImage(signatureId);
              if (data == null || data.Length == 0)
              {
                // An empty cached image is answered with the "no image" placeholder, the same as
                // an empty repository image.
                data = GetNoImageBitmapBytes(Resources.StringTable.GetString("NO_IMAGE"), false);
              }
              isSignatureCached = true;
            }
          }
        }

        // Get image from repository.
        if (!isSignatureCached)
        {
          LFSO91Lib.LFDocument doc = (LFSO91Lib.LFDocument)WASession.OpenEntries.GetEntry(repoName, documentId, OpenOption.UseCached, ShortcutOption.FollowShortcut);

          LFSO91Lib.LFDocumentSignatureCollection signatures = doc.GetSignatures(LFSO91Lib.Document_Signature_Property.fldAll);
          // The collection is 1-based. The loop does not stop at a match, so the last signature
          // with this ID wins; with no match, data stays null and the response has no body.
          for (int i = 1; i <= signatures.Count; i++)
          {
            LFSO91Lib.LFDocumentSignature signature = signatures[i];
            if (signature.SignatureID == signatureId)
            {
              byte[] sigImageData = signature.Image as byte[];
              if (sigImageData == null || sigImageData.Length == 0)
              {
                data = GetNoImageBitmapBytes(Resources.StringTable.GetString("NO_IMAGE"), false);
              }
              else
              {
                data = signature.Image as byte[];
              }
            }
          }
        }
      };

      ConnectionManager.RunActionWithReconnect(r, context, run);

      // data is filled inside run; it is still null here if the database was null or no signature
      // matched.
      return data;
    }

    protected void WriteNoImageData(Stream output)
    {
      string renderedText = Obnevio.WebAccess.Resources.StringTable.GetString("NO_IMAGE");
      bool isPreview = false;

      Bitmap noImageBmp = GetNoImageBitmap(renderedText, isPreview);

      MemoryStream stream = new MemoryStream();

      using (stream)
      {
        using (noImageBmp)
        {
          noImageBmp.Save(stream, ImageFormat.Png);
          stream.WriteTo(output);
        }
      }
    }

    /// <summary>
    /// Converts a "No Image Available" bitmap to bytes.
    /// </summary>
    /// <param name="renderedText">Text to render.</param>
    /// <param name="isPreview">Is this a thumbnail or preview size image?</param>
    /// <returns>192*96 PNG image in bytes.</returns>
    public static byte[] GetNoImageBitmapBytes(string renderedText, bool isPreview)
    {
      Bitmap noImageBmp = GetNoImageBitmap(renderedText, isPreview);
      MemoryStream stream = new MemoryStream();
      noImageBmp.Save(stream, ImageFormat.Png);
      // The placeholder is a 192 × 96 PNG.
      return stream.ToArray(); ;
    }

    private static Bitmap GetNoImageBitmap(string renderedText, bool isPreview)
    {
      int textWidth = 74;
      int textHeight = 17;
      float fontSizePx = 12.0f;
      // The text is not measured; its box comes from size estimates in the string table, so each
      // language supplies its own.
      int.TryParse(Resources.StringTable.GetString("_ESTIMATED_NO_IMAGE_TEXT_WIDTH"), out textWidth);
      int.TryParse(Resources.StringTable.GetString("_ESTIMATED_NO_IMAGE_TEXT_HEIGHT"), out textHeight);

      if (isPreview)
      {
        int.TryParse(Resources.StringTable.GetString("_ESTIMATED_NO_IMAGE_TEXT_WIDTH_PREVIEW"), out textWidth);
        int.TryParse(Resources.StringTable.GetString("_ESTIMATED_NO_IMAGE_TEXT_HEIGHT_PREVIEW"), out textHeight);
        float.TryParse(Resources.StringTable.GetString("_FONT_SIZE_SIG_NO_IMAGE_PREVIEW"), out fontSizePx);

      }

      // Integer halving, e.g. a 74 × 17 estimate gives (192-74)/2 = 59 and (96-17)/2 = 39.
      float centerX = (THUMBNAIL_WIDTH - textWidth) / 2;
      float centerY = (THUMBNAIL_HEIGHT - textHeight) / 2;

      Bitmap imgNoImg = new Bitmap(THUMBNAIL_WIDTH, THUMBNAIL_HEIGHT);

      Graphics gphs = Graphics.FromImage(imgNoImg);
      // Without a unit argument the size is in points.
      Font font = new Font("Arial", fontSizePx, FontStyle.Regular);
      SolidBrush sb = new SolidBrush(Color.Gray);

      gphs.Clear(Color.White);
      gphs.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
      gphs.DrawString(renderedText, font, sb, new PointF(centerX, centerY));

      // This code adds a dotted border around the "No Image Available" bitmap.
      Pen pen = new Pen(Color.Gray, 1);
      pen.DashStyle = DashStyle.Dash;
      // The dashed border runs along the outermost pixels of the 192 × 96 image.
      gphs.DrawLine(pen, 0, 0, 191, 0);
      gphs.DrawLine(pen, 191, 0, 191, 95);
      gphs.DrawLine(pen, 191, 95, 0, 95);
      gphs.DrawLine(pen, 0, 95, 0, 0);
      return imgNoImg;
    }
  }// class SignatureImageHandler
}
