/*
 * Streams an attachment to the browser as a file download, taking it from one of two sources
 * chosen by the query string: an upload that UploadManager holds under a token, or an attachment
 * annotation read from a repository document. OnLoad first parses the query string into the
 * protected fields. WriteFileData then reads those fields to pick the source, set the
 * Content-Disposition and content type headers, and write the bytes straight to the response
 * stream. Render is overridden so that nothing else is added to the body.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess
{
    public class AttachmentFile : ExpiringPage
    {
        protected Token m_token;
        protected string m_filename;
        protected string m_mimetype;

        protected string m_dbname;   // repository name
        protected bool m_delete;
        protected int m_docid;
        protected int m_pageNum;
        protected long m_pageId;
        protected int m_attachid;

        /// <summary>
        /// Any exception from parsing or writing is logged as important and rethrown with a bare
        /// throw, so the original stack trace is kept and the request still fails.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            try
            {
                base.OnLoad(e);
                // The generic binary type is only the fallback. WriteFileData replaces it with the
                // annotation's MIME type or, for uploads, with the explicit or stored type when
                // that type is non-empty.
                this.Response.ContentType = "application/octet-stream";
                this.Response.Expires = 0;

                // Parsing must come first, because WriteFileData branches on m_token and only the
                // token path sets it.
                this.ProcessQueryString();
                this.WriteFileData(Response.OutputStream);
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
                throw;
            }
        }

        /// <summary>
        /// Because base.Render is not called, no page markup is rendered, and the response body
        /// holds only the bytes written during OnLoad.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            Logger.LogMessage(Logger.LogLevel.Debug, "end AttachmentFile.Render");
        }

        protected void ProcessQueryString()
        {
            // A non-empty token selects the upload path. Any non-empty delete value, such as
            // delete=1, marks the upload for removal once it has been sent.
            if (!string.IsNullOrEmpty(this.Request.QueryString["token"]))
            {
                m_token = Token.Parse(HttpContext.Current.Request.QueryString["token"]);
                m_filename = HttpContext.Current.Request.QueryString["filename"];
                m_mimetype = HttpContext.Current.Request.QueryString["mime"];
                m_delete = !string.IsNullOrEmpty(HttpContext.Current.Request.QueryString["delete"]);
            }
            else
            {
                m_dbname = Request.QueryString["r"];
                // The d and i values go through int.Parse, so a missing or non-numeric value
                // throws. The p and pid values go through TryParse and fall back to 0, which makes
                // WriteFileData look the annotation up by page number.
                m_docid = int.Parse(HttpContext.Current.Request.QueryString["d"]);
                int.TryParse(HttpContext.Current.Request.QueryString["p"], out m_pageNum);
                long.TryParse(HttpContext.Current.Request.QueryString["pid"], out m_pageId);
                m_attachid = int.Parse(HttpContext.Current.Request.QueryString["i"]);

            }
        }

        protected void WriteFileData(Stream output)
        {
            if (m_token != null)
            {
                string filename = Server.UrlDecode(m_filename);
                Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(filename, Request.Browser));

                string contentType;
                byte[] data = UploadManager.GetBytes(m_token, out contentType);

                // if content type was explicitly stated...then we will override anything that
                // the uploaded data claims its own type is.
                m_mimetype = m_mimetype ?? contentType;
                // An empty mime parameter yields "" rather than null, so ?? keeps it, and this
                // check then leaves application/octet-stream in place instead of using the stored
                // type.
                if (!string.IsNullOrEmpty(m_mimetype))
                {
                    Response.ContentType = m_mimetype;
                }

                new BinaryWriter(output).Write(data);

                // Removal runs only after the whole byte array has been written to the response.
                if (m_delete)
                {
                    UploadManager.RemoveFile(m_token);
                }
            }
            else
            {
                WARepository repository = ConnectionManager.GetConnectionManager(HttpContext.Current.Session).GetRepositoryByName(m_dbname);
                Obnevio.RepositoryAccess.AttachmentAnnotation attachmentAnno;
                // A positive page id takes precedence over the page number; both default to 0 when
                // absent.
                if (m_pageId > 0)
                {
                    attachmentAnno = (Obnevio.RepositoryAccess.AttachmentAnnotation)Annotation.GetInfo(m_docid, m_pageId, m_attachid, repository.Session);
                }
                else
                {
                    attachmentAnno = (Obnevio.RepositoryAccess.AttachmentAnnotation)Annotation.GetInfo(m_docid, m_pageNum, m_attachid, repository.Session);
                }

                // hold a volume lock because we are retrieving a blob
                EntryInfo entry = repository.OpenEntries.OpenEntry(m_docid);
                // The entry's lock token is handed to the annotation before its reader is opened
                // below.
                attachmentAnno.ImbueLock(entry.LockToken);

                string filename = attachmentAnno.FileName;
                Response.AddHeader("Content-Disposition", StringUtil.GetContentDispositionString(filename, Request.Browser));
                Response.ContentType = attachmentAnno.MimeType;

                using (ObnevioReadStream attachmentReader = attachmentAnno.GetAttachmentReader())
                {
                    using (BinaryWriter writer = new BinaryWriter(output))
                    {
                        byte[] buf = new byte[DATA_CHUNK_SIZE];
                        int read = 0;
                        // Copies in chunks of DATA_CHUNK_SIZE and writes only the bytes actually
                        // read, so a short final chunk carries no stale buffer contents. For
                        // example, a 2.5 MiB blob is written as 1 MiB, 1 MiB and 0.5 MiB, and the
                        // loop ends when Read returns 0.
                        while ((read = attachmentReader.Read(buf, 0, DATA_CHUNK_SIZE)) > 0)
                        {
                            writer.Write(buf, 0, read);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 1048576 bytes (1 MiB) is both the buffer size and the largest amount requested per Read
        /// call.
        /// </summary>
        const int DATA_CHUNK_SIZE = 1048576;
    }
}
