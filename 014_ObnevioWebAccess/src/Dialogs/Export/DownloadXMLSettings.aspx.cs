/*
 * Streams a previously generated XML settings backup to the browser as a download, then deletes
 * the file. The token from the query string is mapped to an .xml file under the temp directory's
 * XMLSettingsBackup folder. The file is written in chunks of up to 1 MiB with output buffering
 * off, and then the response is ended. If the token is missing or cannot be parsed, StreamFile
 * returns without writing anything and the page renders normally. Streaming errors are logged and
 * written into the response as the localized error prompt followed by the message.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.SessionState;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Controls91;
using System.Text;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Export
{
	public class DownloadXMLSettings : WebAccessPage
	{
        /// <summary>
        /// 1048576 bytes is 1 MiB: the largest block read and sent per step, so no more than this
        /// much of the file is held in memory at once.
        /// </summary>
        private int CHUNK_SIZE = 1048576;

        /// <summary>
        /// The base load runs first, then the file is streamed. Any exception escaping both is
        /// logged and rethrown unchanged.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                StreamFile();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);                //logger
                throw;
            }
        }

	    protected void StreamFile()
        {
            var token = Token.TryParse(this.Request["token"]);
            if (token == null)
            {
                return;
            }

            // For a token whose string form is T, this gives <temp>\XMLSettingsBackup\T, and the
            // next line appends ".xml" to make the file path.
            var extractionDirectory = Path.Combine(WAConfigHelper.GetTempDirectoryPath() + @"\XMLSettingsBackup", token.ToString());
            var filePath = extractionDirectory + ".xml";

            try
            {
                // Turning buffering off makes each BinaryWrite and Flush reach the client as it
                // happens instead of collecting the whole file in memory.
                Response.Buffer = false;
                Response.BufferOutput = false;
                // Headers and content queued earlier in the page cycle are discarded so that only
                // the file's headers and bytes are sent.
                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();

                using (FileStream stream = File.Open(filePath, FileMode.Open))
                {
                    using (BinaryReader br = new BinaryReader(stream))
                    {
                        long totalBytes = stream.Length;

                        Response.AppendHeader("Content-Length", totalBytes.ToString());

                        Response.ContentType = "text/xml";
                        var dateFormatString = @"yyyy-MM-dd_HH-mm-ss";
                        // The suggested file name is the localized export name plus the current
                        // local time in the yyyy-MM-dd_HH-mm-ss pattern, plus ".xml".
                        Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(StringTable.GetString("EXPORT_XMLFILE_NAME") + DateTime.Now.ToString(dateFormatString) + ".xml", Request.Browser));

                        long bytesRemain = totalBytes;
                        // For a 2621440-byte file, the first read takes 1048576 bytes, the loop
                        // reads another 1048576, and then reads 524288 into a smaller buffer. A
                        // zero-length file writes an empty buffer and skips the loop.
                        int count = (int)Math.Min(bytesRemain, CHUNK_SIZE);

                        // need to read a small portion to start for IE bug
                        byte[] buffer = new byte[count];
                        int total_read = br.Read(buffer, 0, count);
                        bytesRemain -= total_read;
                        Response.BinaryWrite(buffer);

                        while (bytesRemain > 0)
                        {
                            // check if user cancel it
                            if (!Response.IsClientConnected)
                            {
                                break;
                            }

                            Response.Flush();
                            count = (int)Math.Min(bytesRemain, CHUNK_SIZE);

                            // The buffer is reallocated only for the final short chunk, so that
                            // BinaryWrite does not send stale bytes beyond the file's end.
                            if (count < CHUNK_SIZE)
                            {
                                buffer = new byte[count];
                            }

                            total_read = br.Read(buffer, 0, count);
                            bytesRemain -= total_read;
                            Response.BinaryWrite(buffer);
                        }
                    }
                }
            }
            catch (ObnevioRepositoryException ex)
            {
                var message = ErrorHandler.Standardize(ex).Message;
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + message);
                Logger.LogImportantException(ex);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + ex.Message);
            }
            finally
            {
                try
                {
                    // The backup file is deleted whatever the outcome, so a given token's file
                    // serves one download attempt. A failed delete is only logged.
                    File.Delete(filePath);
                }
                catch (Exception ex)
                {
                    Logger.LogImportantException(ex);
                }

                // Ending the response here stops the page from adding its own markup after the
                // file bytes or the error text.
                Response.End();
            }
        }
    }
}
