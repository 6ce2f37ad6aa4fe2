using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Drawing.Imaging;
using Obnevio.WebAccess.Common.Util;
using System.Drawing;
using System.Text;
using System.Security.Principal;
using System.IO;

namespace Obnevio.WebAccess.Common.Imaging
{
  /// <summary> 
  /// This HTTP Handler generates an get stamp preview for the CustomStamp Web Page custom or the PDF Stamping feature.
  /// It will always needs "text" as input in the query string.
  /// Optional arguments include "font" (default Arial), "fontSize" (default 12), 
  /// "bold", "italic", "underline", "strikeout" (all default false), "paddingX", "paddingY" (default 0),  
  /// "borderSize" (default 0), "previewHeight", "previewWidth" (default original size).
  /// /// If info/userName, info/dateTime, info/date, info/time, and/or info/gCount are in the String,
  /// they will be replaced with their associated values.
  /// </summary>
  public class CreateStampPreviewHandler : IHttpAsyncHandler, System.Web.SessionState.IReadOnlySessionState
  {
    private byte[] m_data;

    /// <summary>
    /// A new instance per request, since m_data holds the result of one request between Begin and
    /// End.
    /// </summary>
    public bool IsReusable
    {
      get { return false; }
    }

    public void ProcessRequest(HttpContext context)
    {
      // Only the asynchronous Begin/End pair serves requests.
      throw new InvalidOperationException();
    }

    public void EndProcessRequest(IAsyncResult result)
    {
      HttpResponse response = ((MyAsyncResult)result).Context.Response;
      response.Clear();
      response.ContentType = "image/bmp";
      response.Expires = 0;
      response.Buffer = false;
      // m_data is empty when generation failed; the response then ends with no body.
      if (m_data.Length > 0)
      {
        response.BinaryWrite(m_data);
      }
      // Response.End stops the request by raising ThreadAbortException.
      response.End();
    }

    public IAsyncResult BeginProcessRequest(HttpContext context, AsyncCallback cb, object extraData)
    {
      MyAsyncResult ar = new MyAsyncResult(context);
      try
      {
        m_data = GetStampData(context, true);
        return ar.Complete(cb, extraData);
      }
      catch (Exception e)
      {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine("Something bad happened.");
        Logger.LogMessage(Logger.LogLevel.Debug, stringBuilder.ToString());
        m_data = new byte[0];
        return ar.Complete(cb, extraData);
      }
    }

    private static byte[] GetStampData(HttpContext context, bool isPreview)
    {
      string stampString = context.Request["text"];
      string fontFamily = context.Request["font"];
      // TryParse writes 0 on failure, so the default has to be set again. The text is parsed with
      // the current culture's decimal separator.
      float fontSize = 12.0f;
      if (!float.TryParse(context.Request["fontSize"], out fontSize))
      {
        fontSize = 12.0f;
      }
      // Only the word "true", in any case, turns a style on; any other value leaves it off.
      bool fontBold = string.Equals(context.Request["bold"], "true", StringComparison.CurrentCultureIgnoreCase);
      bool fontItalic = string.Equals(context.Request["italic"], "true", StringComparison.CurrentCultureIgnoreCase);
      bool fontUnderline = string.Equals(context.Request["underline"], "true", StringComparison.CurrentCultureIgnoreCase);
      bool fontStrikeout = string.Equals(context.Request["strikeout"], "true", StringComparison.CurrentCultureIgnoreCase);

      // A failed or missing TryParse leaves 0, which is the intended default for padding, border
      // and preview size.
      int paddingX = 0;
      int.TryParse(context.Request["paddingX"], out paddingX);
      int paddingY = 0;
      int.TryParse(context.Request["paddingY"], out paddingY);

      int borderSize = 0;
      int.TryParse(context.Request["borderSize"], out borderSize);

      int previewWidth = 0;
      int.TryParse(context.Request["previewWidth"], out previewWidth);
      int previewHeight = 0;
      int.TryParse(context.Request["previewHeight"], out previewHeight);

      int documentId = 1;
      if (!int.TryParse(context.Request["documentId"], out documentId))
      {
        documentId = 1;
      }
      string repositoryName = context.Request["db"];

      Bitmap stampBmp = null;
      if (isPreview)
      {
        // Both branches replace tokens the same way; only the preview is cropped to
        // previewWidth/previewHeight.
        stampString = ReplaceTokens(stampString, repositoryName, documentId, context);
        stampBmp = GetStampPreviewBitmap(stampString, fontFamily, fontSize,
          fontBold, fontItalic, fontUnderline, fontStrikeout, paddingX, paddingY,
          borderSize, previewWidth, previewHeight);
      }
      else
      {
        stampString = ReplaceTokens(stampString, repositoryName, documentId, context);
        stampBmp = GetStampBitmap(stampString, fontFamily, fontSize,
          fontBold, fontItalic, fontUnderline, fontStrikeout, paddingX, paddingY,
          borderSize);
      }

      MemoryStream ms = new MemoryStream();
      stampBmp.Save(ms, ImageFormat.Bmp);

      byte[] msBuffer = new byte[ms.Length];
      ms.Position = 0;
      ms.Read(msBuffer, 0, (int)ms.Length);

      return msBuffer;
    }

    /// <summary>
    /// Creates a preivew of the specified stamp settings, including clipping it to the preview width/height
    /// </summary>
    /// <param name="stampText"></param>
    /// <param name="fontFamily"></param>
    /// <param name="fontSize"></param>
    /// <param name="fontBold"></param>
    /// <param name="fontItalic"></param>
    /// <param name="fontUnderline"></param>
    /// <param name="fontStrikeout"></param>
    /// <param name="paddingX"></param>
    /// <param name="paddingY"></param>
    /// <param name="borderSize"></param>
    /// <param name="previewWidth"></param>
    /// <param name="previewHeight"></param>
    /// <returns></returns>
    public static Bitmap GetStampPreviewBitmap(string stampText, string fontFamily, float fontSize,
      bool fontBold, bool fontItalic, bool fontUnderline, bool fontStrikeout, int paddingX, int paddingY,
      int borderSize, int previewWidth, int previewHeight)
    {
      Bitmap stampBmp = GetStampBitmap(stampText, fontFamily, fontSize,
        fontBold, fontItalic, fontUnderline, fontStrikeout, paddingX, paddingY,
        borderSize);

      // Zero means "not given", which keeps the stamp's size in that dimension.
      previewWidth = (previewWidth == 0) ? stampBmp.Width : previewWidth;
      previewHeight = (previewHeight == 0) ? stampBmp.Height : previewHeight;

      // Crops only when the preview is smaller in a dimension; a larger preview returns the stamp
      // at its own size, not padded out.
      if (previewWidth < stampBmp.Width || previewHeight < stampBmp.Height)
      {
        // Centres the crop window. For a 300 px stamp and a 101 px preview: 150 - 50 (integer
        // halving) = 100, so cropX is 100 and cropW is 101. For a preview larger in one dimension
        // the start clamps to 0, e.g. 20 - 50 → 0, and Min keeps the size within the stamp.
        int cropX = Math.Max((int)Math.Floor(stampBmp.Width / 2d - previewWidth / 2), 0);
        int cropY = Math.Max((int)Math.Floor(stampBmp.Height / 2d - previewHeight / 2), 0);
        int cropW = Math.Min(previewWidth, stampBmp.Width - cropX);
        int cropH = Math.Min(previewHeight, stampBmp.Height - cropY);

        Bitmap previewBmp = CropBitmap(stampBmp, new Rectangle(cropX, cropY, cropW, cropH));
        // CropBitmap works on a new Bitmap(img) copy, which is 32bpp ARGB, so the crop is
        // thresholded again to stay 1bpp like the uncropped result.
        Bitmap monochromePreviewBitmap = ConvertToMonochromeBmp(previewBmp);
        return monochromePreviewBitmap;
      }

      return stampBmp;
    }

    /// <summary>
    /// Create the stamp page with proper dimensions and padding, and (optional) border.
    /// </summary>
    /// <param name="stampText"></param>
    /// <param name="fontFamily"></param>
    /// <param name="fontSize"></param>
    /// <param name="fontBold"></param>
    /// <param name="fontItalic"></param>
    /// <param name="fontUnderline"></param>
    /// <param name="fontStrikeout"></param>
    /// <param name="paddingX"></param>
    /// <param name="paddingY"></param>
    /// <param name="borderSize"></param>
    /// <returns></returns>
    public static Bitmap GetStampBitmap(string stampText, string fontFamily, float fontSize,
      bool fontBold, bool fontItalic, bool fontUnderline, bool fontStrikeout, int paddingX, int paddingY,
      int borderSize)
    {
      Color borderColor = Color.Black;
      // A literal backslash-n from the query string becomes a real line break; MeasureString and
      // DrawString then lay out several lines.
      stampText = stampText.Replace(@"\n", "\n"); // allow newlines to be escaped
      if (stampText.Length > 200)
      {
        stampText = stampText.Substring(0, 100);
      }

      // The size is in pixels (GraphicsUnit.Pixel), so this caps the line height and with it the
      // bitmap size.
      if (fontSize > 300)
      {
        fontSize = 300;
      }

      SizeF measureStampStringSize = new SizeF(1, 1);
      Font font = null;

      using (Bitmap measurementBmp = new Bitmap(1, 1))
      {
        using (Graphics measurementGraphics = Graphics.FromImage(measurementBmp))
        {
          // Same hint as the drawing pass, so the measured size matches what is drawn.
          measurementGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

          FontStyle style = FontStyle.Regular;
          if (fontBold)
          {
            style |= FontStyle.Bold;
          }
          if (fontItalic)
          {
            style |= FontStyle.Italic;
          }
          if (fontUnderline)
          {
            style |= FontStyle.Underline;
          }
          if (fontStrikeout)
          {
            style |= FontStyle.Strikeout;
          }

          // If the requested family cannot be created, Arial with the same size and style is used;
          // if that also fails, the exception leaves this method.
          try
          {
            font = new Font(fontFamily, fontSize, style, GraphicsUnit.Pixel);
          }
          catch (Exception)
          {
            font = new Font("Arial", fontSize, style, GraphicsUnit.Pixel);
          }

          measureStampStringSize = measurementGraphics.MeasureString(stampText, font);
        }
      }

      // Measured size is truncated, then padding and border are added on both sides. For example,
      // 120.7 × 18.4 with padding 5/2 and border 3 gives 120+10+6 = 136 by 18+4+6 = 28.
      int bmpW = (int)measureStampStringSize.Width + 2 * paddingX + 2 * borderSize;
      int bmpH = (int)measureStampStringSize.Height + 2 * paddingY + 2 * borderSize;

      // Drawing happens in 24bpp because GDI+ cannot create a Graphics on an indexed format such
      // as 1bpp; the result is thresholded down afterwards.
      using (Bitmap stampBmp = new Bitmap(bmpW, bmpH, PixelFormat.Format24bppRgb))
      {
        using (Graphics graphic = Graphics.FromImage(stampBmp))
        {
          graphic.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

          using (SolidBrush whiteBrush = new SolidBrush(Color.White))
          {
            // White background: with the 0.5 brightness threshold it becomes set bits, and the
            // black text becomes clear bits.
            graphic.FillRectangle(whiteBrush, 0, 0, stampBmp.Width, stampBmp.Height); // background
          }

          if (borderSize > 0)
          {
            using (SolidBrush borderBrush = new SolidBrush(borderColor))
            {
              graphic.FillRectangle(borderBrush, 0, 0, stampBmp.Width, borderSize);
              graphic.FillRectangle(borderBrush, 0, stampBmp.Height - borderSize, stampBmp.Width, stampBmp.Height);
              graphic.FillRectangle(borderBrush, 0, 0, borderSize, stampBmp.Height);
              graphic.FillRectangle(borderBrush, stampBmp.Width - borderSize, 0, stampBmp.Width, stampBmp.Height);
            }
          }

          using (SolidBrush textBrush = new SolidBrush(borderColor))
          {
            graphic.DrawString(stampText, font, textBrush, paddingX + borderSize, paddingY + borderSize);
          }

          if (font != null)
          {
            font.Dispose();
          }

          // We need to convert the bitmap to a monochrome one. In this case, we want a 1bbp
          // indexed bitmap image. This basically means that we have to create a new bitmap
          // which is 1bpp, and copy the pixel data before disposing the current stampBmp.
          Bitmap monochromeStampBmp = ConvertToMonochromeBmp(stampBmp);
          // The returned bitmap is a separate object, so disposing stampBmp when the using block
          // ends does not affect it.
          return monochromeStampBmp;
        }
      }
    }

    /// <summary>
    /// Converts the input Bitmap from 24bpp to 1bpp.
    /// </summary>
    /// <param name="img">
    /// The Bitmap to convert.
    /// </param>
    private static Bitmap ConvertToMonochromeBmp(Bitmap img)
    {
      // Assign properties
      var width = img.Width;
      var height = img.Height;
      // Create new monochrome bitmap
      var bitmap = new Bitmap(width, height, PixelFormat.Format1bppIndexed);
      // Lock bits
      BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadWrite, PixelFormat.Format1bppIndexed);

      // Loop through each row
      for (int y = 0; y < height; y++)
      {
        // One bit per pixel, rounded up to whole bytes, e.g. width 13 → 2 bytes. Bits run high to
        // low, so x = 9 sets 0x40 in byte 1. Only these bytes are copied per row, leaving the
        // stride's padding as it is.
        byte[] scanRow = new byte[(width + 7) / 8];
        for (int x = 0; x < width; x++)
        {
          // Pour each pixel in the current row set
          // brightness threshold (Adjustable)
          if (img.GetPixel(x, y).GetBrightness() >= 0.5)
          {
            // Set appropriate bit to 1
            scanRow[x / 8] |= (byte)(0x80 >> (x % 8));
          }
        }

        // Copy row to scan0
        System.Runtime.InteropServices.Marshal.Copy(scanRow, 0, (IntPtr)(bitmapData.Scan0 + (bitmapData.Stride * y)), scanRow.Length);
      }

      // Unlock bits for garbage collection
      bitmap.UnlockBits(bitmapData);

      // return converted image
      return bitmap;
    }

    private static Bitmap CropBitmap(Bitmap img, Rectangle cropArea)
    {
      // cropArea must lie inside img, or Clone throws; GetStampPreviewBitmap's Min/Max keep it
      // there.
      Bitmap croppedBmp = new Bitmap(img);
      Bitmap resultBmp = croppedBmp.Clone(cropArea, croppedBmp.PixelFormat);
      return resultBmp;
    }

    public static bool HasTokens(string inString, string repositoryName, int docID, HttpContext context)
    {
      string outString = ReplaceTokens(inString, repositoryName, docID, context);

      // ReplaceTokens also turns "%%" into "%", so a text containing "%%" counts as having tokens
      // even with no real token in it.
      if (!string.Equals(inString, outString))
      {
        return true;
      }

      //Also check the old (save version 8.1 and earlier) format.
      //Initialize list of tokens and find a match of any of them in the input string
      string[] oldTokens = new string[] { "UserName", "Name", "ParentName" };
      List<TokenSubstitutionPattern> patterns = new List<TokenSubstitutionPattern>();
      foreach (string token in oldTokens)
      {
        patterns.Add(new TokenSubstitutionPattern(token));
      }

      // These are case-insensitive substring matches, reached also when the repository replacement
      // failed and returned the text unchanged.
      foreach (TokenSubstitutionPattern pattern in patterns)
      {
        if (inString.IndexOf(pattern.TokenEN, StringComparison.InvariantCultureIgnoreCase) != -1)
        {
          return true;
        }
        if (inString.IndexOf(pattern.TokenLocalized, StringComparison.InvariantCultureIgnoreCase) != -1)
        {
          return true;
        }
        if (inString.IndexOf(pattern.TokenOldEN, StringComparison.InvariantCultureIgnoreCase) != -1)
        {
          return true;
        }
        if (inString.IndexOf(pattern.TokenOldLocalized, StringComparison.InvariantCultureIgnoreCase) != -1)
        {
          return true;
        }
      }

      return false;
    }

    public static string ReplaceTokens(string inString, string repositoryName, int docID, HttpContext context)
    {
      string outString = string.Copy(inString);
      // An escaped percent is parked on a placeholder character so no token pass can see it, then
      // restored as a single percent at the end, e.g. "50%%" comes back as "50%".
      outString = outString.Replace("%%", "\u0380");

      // Any failure here (no session, no repository, no entry) is swallowed, and the text comes
      // back with only the %% escape undone.
      try
      {
        WebAccessSession WASession = Obnevio.WebAccess.Common.Util.WebAccessSession.GetSessionObject();
        ConnectionManager cm = WASession.ConnectionManager;
        Action run = () =>
        {
          Repository r = cm.GetRepositoryByNameEx(repositoryName);
          LFSO91Lib.LFDatabase DB = r.DB;
          LFSO91Lib.LFConnection conn = r.Conn;
          TokenReplacer tokenReplacer = new TokenReplacer(DB);
          outString = tokenReplacer.ReplaceTokens(outString);

          //Initialize list of tokens and find a match of any of them in the input string
          string[] tokens = new string[] { "UserName", "DateTime", "Date", "Time", "GCount", "ParentName", "ParentId", "Name", "Id" };
          List<TokenSubstitutionPattern> patterns = new List<TokenSubstitutionPattern>();
          foreach (string token in tokens)
          {
            patterns.Add(new TokenSubstitutionPattern(token));
          }

          LFSO91Lib.ILFEntry currentEntry = WASession.OpenEntries.GetEntry(repositoryName, docID, OpenOption.UseCached, ShortcutOption.ReturnShortcut);

          //Replace all tokens
          lock (SystemTokenReplacer.TokenLock)
          {
            // Create tokenization engine
            LFSO91Lib.LFTokenSubstitutionEngineClass tokenEngine = new LFSO91Lib.LFTokenSubstitutionEngineClass();
            tokenEngine.RegisterSystemTokens();

            //Evaluate tokens
            LFSO91Lib.LFTokenSubstitutionContext tokenContext = (LFSO91Lib.LFTokenSubstitutionContext)tokenEngine.GetDefaultContext(conn, currentEntry, currentEntry.ParentFolder);
            LFSO91Lib.LFLocale locale = (LFSO91Lib.LFLocale)conn.Locale;
            // Patterns apply in list order, each on the output of the one before. The per-pattern
            // try means a failing pattern leaves its tokens untouched while the rest are still
            // replaced.
            foreach (TokenSubstitutionPattern p in patterns)
            {
              try
              {
                string token = tokenEngine.SubstituteTokens(p.TokenEN, tokenContext, locale);
                System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(p.PatternEN, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                outString = regEx.Replace(outString, token);

                string tokenLocalized = tokenEngine.SubstituteTokens(p.TokenLocalized, tokenContext, locale);
                System.Text.RegularExpressions.Regex regExLocalized = new System.Text.RegularExpressions.Regex(p.PatternLocalized, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                outString = regExLocalized.Replace(outString, tokenLocalized);

                //Also do the old save format.
                string tokenOldEN = tokenEngine.SubstituteTokens(p.TokenOldEN, tokenContext, locale);
                System.Text.RegularExpressions.Regex regExOldEN = new System.Text.RegularExpressions.Regex(p.PatternOldEN, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                outString = regExOldEN.Replace(outString, tokenOldEN);

                string tokenOldLocalized = tokenEngine.SubstituteTokens(p.TokenOldLocalized, tokenContext, locale);
                System.Text.RegularExpressions.Regex regExOldLocalized = new System.Text.RegularExpressions.Regex(p.PatternOldLocalized, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                outString = regExOldLocalized.Replace(outString, tokenOldLocalized);
              }
              catch (Exception)
              {
                //Ignore exceptions from token replacement
              }
            }
          }
        };

        ConnectionManager.RunActionWithReconnect(cm.GetRepositoryByNameEx(repositoryName), context, run);
      }
      catch (Exception)
      {
        //Ignore exceptions from token replacement
      }

      outString = outString.Replace("\u0380", "%");
      return outString;
    }

    /// <summary>
    /// The picture of a text stamp with the document's tokens filled in, drawn as the stamp
    /// dialog's defaults draw it (Arial, 64 pt, border 3); null for an image stamp or a text
    /// without tokens, whose stored image is used as it is.
    /// </summary>
    public static Bitmap CreateDynamicStamp(Obnevio.RepositoryAccess.StampInfo stamp, WARepository repository, int docId)
    {
      HttpContext context = HttpContext.Current;
      // Returns null for empty text before any repository work; HasTokens already runs a full
      // replacement, and the replacement is run again below.
      if (string.IsNullOrEmpty(stamp.Text) || !HasTokens(stamp.Text, repository.Name, docId, context))
      {
        return null;
      }
      string text = ReplaceTokens(stamp.Text, repository.Name, docId, context);
      // Font size is in pixels here, since GetStampBitmap builds the font with GraphicsUnit.Pixel.
      return GetStampBitmap(text, "Arial", 64f, false, false, false, false, 0, 0, 3);
    }
  }
}
