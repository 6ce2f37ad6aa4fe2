/*
 * Sends the current session's trace log to the browser as a downloadable text file and then
 * removes it. StreamFile copies the trace to a per-session file under the temp Logs folder and
 * streams that copy in chunks of at most CHUNK_SIZE bytes, with response buffering off. Its
 * finally block deletes both the copy and the original trace and then ends the response. OnLoad
 * runs the base load, calls StreamFile, and logs and rethrows any exception.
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
    public class DownloadSessionTraceLog : WebAccessPage
    {
        /// <summary>
        /// Largest chunk, in bytes, per read and write (1 MiB).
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
            // Both paths start empty, so the finally block deletes nothing for a path that was
            // never computed, for example when GetSessionTracePath throws.
            string path = "";
            string duppedTracePath = "";
            try
            {
                path = Logger.GetSessionTracePath(this.Context.Session.SessionID);
                // The copy's name carries the session ID, so each session gets its own copy file.
                duppedTracePath = WAConfigHelper.GetTempDirectoryPath() + "\\Logs\\traceLog_" + this.Context.Session.SessionID + ".log";
                // With buffering off, each chunk goes to the client as it is written instead of
                // being held until the whole file is in the response.
                Response.Buffer = false;
                Response.BufferOutput = false;

                Response.Clear();
                Response.ClearHeaders();
                Response.ClearContent();
                // File.Copy without the overwrite flag throws if a copy with this name already
                // exists. That lands in the generic catch, and the finally block then deletes the
                // existing copy.
                File.Copy(path, duppedTracePath);
                using (FileStream fileStream = File.Open(duppedTracePath, FileMode.Open))
                {
                    using (BinaryReader reader = new BinaryReader(fileStream))
                    {

                        long len = fileStream.Length;

                        this.Response.AppendHeader("Content-Length", len.ToString());
                        this.Response.ContentType = "text/plain";

                        string dateString = "yyyy-MM-dd_HH-mm-ss";
                        // The download name is stamped with the server's local time in the
                        // yyyy-MM-dd_HH-mm-ss pattern, which uses no characters that are invalid
                        // in file names.
                        string fileName = "WebAccessSessionTrace-" + DateTime.Now.ToString(dateString) + ".log";
                        // StringUtil builds the header value from the file name and the requesting
                        // browser's capabilities.
                        this.Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(fileName, this.Request.Browser));

                        var writeBytes = len;
                        int bufferLength = (int)Math.Min(writeBytes, this.CHUNK_SIZE);
                        byte[] buffer = new byte[bufferLength];
                        var outputBufferLength = reader.Read(buffer, 0, bufferLength);
                        writeBytes -= outputBufferLength;

                        this.Response.BinaryWrite(buffer);

                        // Full 1 MiB chunks reuse one buffer, and only a shorter final chunk gets
                        // a buffer of its own size.
                        while (writeBytes > 0)
                        {
                            // A disconnected client stops the loop, but the finally block still
                            // deletes both files.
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
            catch (ObnevioRepositoryException lre)
            {
                // Repository errors pass through ErrorHandler.Standardize and its message is
                // shown. Other exceptions show their own message.
                string m = ErrorHandler.Standardize(lre).Message;
                Response.Write(StringTable.GetString("ERROR_PROMPT") + " " + m);
                Logger.LogImportantException(lre);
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
                    // Each delete has its own try, so a failure removing the copy still lets the
                    // original be deleted and Response.End run.
                    if (!String.IsNullOrEmpty(duppedTracePath))
                    {
                        File.Delete(duppedTracePath);
                    }
                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                }
                try
                {
                    if (!String.IsNullOrEmpty(path))
                    {
                        // The original session trace is deleted too, whether or not the download
                        // succeeded.
                        File.Delete(path);
                    }

                }
                catch (Exception e)
                {
                    Logger.LogImportantException(e);
                }
                this.Response.End();
            }
        }
    }
}
