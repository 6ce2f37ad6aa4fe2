/*
 * Serves one stored briefcase signature as raw image bytes, picked by the upload token and the
 * sigIdx position in the query string, and falls back to a placeholder image when none is stored.
 * OnLoad turns off browser caching, has WriteSignatureImageData copy the bytes straight into the
 * response stream, and then ends the response. Failures inside the copy are logged and swallowed,
 * while failures in OnLoad itself are logged and rethrown.
 */
using System;
using System.Web.UI;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Contracts.WebAccess;
using Obnevio.WebAccess.Resources;
using System.Web;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Common.Imaging;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using App.Metrics.Counter;
using App.Metrics.Timer;
using Obnevio.Imaging;
using Size = Contracts.Common.Size;
using Obnevio.WebAccess.Common.Metrics;


namespace Obnevio.WebAccess
{
    public class BriefcaseSignatureImage: WebAccessPage
    {
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                
                // No-cache plus an expiry one millisecond ahead makes the browser fetch the image
                // again on every view.
                Response.Cache.SetCacheability(HttpCacheability.NoCache);
                Response.Cache.SetExpires(DateTime.Now.AddMilliseconds(1));

                WriteSignatureImageData(Response.OutputStream);

                Response.End();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }

        }

        protected void WriteSignatureImageData(System.IO.Stream output)
        {
            byte[] imgBytes = null;
            string db = HttpContext.Current.Request.QueryString["db"];
            Token token = Token.Parse(HttpContext.Current.Request.QueryString["token"]);
            // Convert.ToInt32 turns a missing sigIdx into 0, so the first signature is used. A
            // non-numeric value throws here, outside the try, and reaches the handler in OnLoad.
            int signatureIndex = Convert.ToInt32(HttpContext.Current.Request.QueryString["sigIdx"]);
            try
            {
                WABriefcaseSignature[] signatures = UploadManager.GetBriefcaseSignatures(token);
                // The index is checked only against the upper bound: with 3 signatures, sigIdx 3
                // fails the test and falls through to the placeholder.
                if (signatures != null && signatures.Length > signatureIndex)
                {
                    imgBytes = signatures[signatureIndex].Image;
                }
                // An empty byte array counts as no signature, the same as an out-of-range index or
                // a null list.
                if (imgBytes == null || imgBytes.Length == 0)
                {
                    imgBytes = NoSignatureImageHandler.GetNoImageBitmapBytes(StringTable.GetString("NO_IMAGE"), true);
                }

                BinaryWriter writer = new BinaryWriter(output);
                // BinaryWriter.Write(byte[]) writes the bytes with no length prefix, so the
                // response body is exactly the image.
                writer.Write(imgBytes);
                return;
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                return;
            }
        }
    }
}
