/*
 * Streams an HTML report from the temp Reports folder to the browser, finding the file by a token
 * in the query string. OnLoad runs the base load and then StreamFile, logging and rethrowing any
 * exception that escapes. StreamFile sends the file in chunks of at most CHUNK_SIZE bytes, stops
 * early if the client disconnects, and ends the response once the file has been attempted.
 */
using System;
using System.IO;
using System.Security;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Dialogs.Export
{
    public class DownloadDebugReport : WebAccessPage
    {
        /// <summary>
        /// Largest chunk, in bytes, read and written per pass (1 MiB).
        /// </summary>
        private int CHUNK_SIZE = 1048576;

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                StreamFile();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        protected void StreamFile()
        {
            Token token = Token.TryParse(Request["token"]);
            // A missing or unparseable token returns before the try block, so the Response.End in
            // the finally block is not reached and the page goes on to render normally.
            if (token == null)
            {
                return;
            }
            // The token becomes the file name, giving <temp>\Reports\<token>.html.
            var reportTempPath = Path.Combine(WAConfigHelper.GetTempDirectoryPath(), "Reports", token.ToString()) + ".html";
            try
            {
                using (FileStream fileStream = File.Open(reportTempPath, FileMode.Open))
                {
                    using (BinaryReader reader = new BinaryReader(fileStream))
                    {
                        long len = fileStream.Length;
                        this.Response.AppendHeader("Content-Length", len.ToString());
                        this.Response.ContentType = "text/html";
                        var writeBytes = len;
                        // Example for a 2,621,440-byte file: the first write sends 1,048,576 bytes
                        // and leaves 1,572,864. The loop sends another full chunk, then allocates
                        // a 524,288-byte buffer for the last one. An empty file writes a
                        // zero-length buffer and skips the loop.
                        int bufferLength = (int)Math.Min(writeBytes, this.CHUNK_SIZE);
                        byte[] buffer = new byte[bufferLength];
                        var outputBufferLength = reader.Read(buffer, 0, bufferLength);
                        writeBytes -= outputBufferLength;
                        this.Response.BinaryWrite(buffer);
                        while (writeBytes > 0)
                        {
                            // A disconnected client stops the loop, and the finally block still
                            // ends the response.
                            if (!this.Response.IsClientConnected)
                                break;
                            this.Response.Flush();
                            bufferLength = (int)Math.Min(writeBytes, this.CHUNK_SIZE);
                            if (bufferLength < this.CHUNK_SIZE)
                            {
                                buffer = new byte[bufferLength];
                            }
                            outputBufferLength = reader.Read(buffer, 0, bufferLength);
                            writeBytes -= outputBufferLength;
                            this.Response.BinaryWrite(buffer);
                        }
                    }
                }//end-of-using
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                // Any failure, including a missing file, is reported as text in the response body.
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + ex.Message);
            }
            finally
            {
                this.Response.End();
            }
        }
    }
}
