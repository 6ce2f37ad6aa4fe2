/*
 * Sends HTTP byte-range responses for a file path or for a repository document, version or
 * attachment. Each public overload wraps its source in an IStream and passes it to the private
 * SendRequestedRanges. That method parses the Range header value into inclusive Range objects and
 * answers 416 when any range is out of bounds. Otherwise it writes a 206 response: a single part
 * with Content-Range and Content-Length, or a multipart/byteranges body. Data is copied through
 * StreamWrapperHelper.ReadStreamInChunks with output buffering turned off.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Linq;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common.Streaming
{
    class ByteRangeHelper
    {
        public bool SendRequestedRanges(string range, string contentType, string physicalPath, HttpResponse Response)
        {
            return SendRequestedRanges(range, new FileStreamWrapper(physicalPath), contentType, Response);
        }

        public bool SendRequestedRanges(string range, string contentType, DocumentInfo document, object lockObject, HttpResponse Response, long streamLength)
        {
            return SendRequestedRanges(range, new ObnevioReadStreamWrapper(document, lockObject, streamLength), contentType, Response);
        }

        public bool SendRequestedRanges(string range, string contentType, DocumentVersion docVersion, object lockObject, HttpResponse Response, long streamLength)
        {
            return SendRequestedRanges(range, new ObnevioReadStreamWrapper(docVersion, lockObject, streamLength), contentType, Response);
        }

        public bool SendRequestedRanges(string range, string contentType, AttachmentAnnotation attachmentAnn, object lockObject, HttpResponse Response, long streamLength)
        {
            return SendRequestedRanges(range, new ObnevioReadStreamWrapper(attachmentAnn, lockObject, streamLength), contentType, Response);
        }

        /// <summary>
        /// Returns false only when the header yields no ranges (null from ParseRange or an empty
        /// list), and then the response is left untouched. Returns true once a 416 or 206 response
        /// has been written. Format errors from long.Parse are not caught here.
        /// </summary>
        private bool SendRequestedRanges(string range, IStream streamWrapper, string contentType, HttpResponse Response)
        {
            var length = streamWrapper.DataLength;
            var requestedRanges = MergeRanges(ParseRange(range, length));
            if (requestedRanges == null || requestedRanges.Count == 0) { return false; }

            // A range fails if it starts before 0, ends past the last byte, or ends before it
            // starts. With length 1000, "bytes=900-1000" gives End+1 = 1001 > 1000, and
            // "bytes=-1500" gives Start -500. One bad range rejects the whole request.
            if (requestedRanges.Where(r => r.Start < 0 || r.End + 1 > length || r.End < r.Start).Count() > 0)
            {
                Response.StatusCode = 416; // RequestedRangeNotSatisfiable
                Response.AppendHeader("Content-Range", string.Format("bytes */{0}", length));
                return true;
            }

            Response.StatusCode = 206; // PartialContent
            Response.AddHeader("Accept-Ranges", "bytes");

            // single ended request
            if (requestedRanges.Count == 1)
            {
                var requestedRange = requestedRanges[0];
                Response.AppendHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", requestedRange.Start, requestedRange.End, length));
                Response.ContentType = contentType;
                // Start and End are inclusive, so bytes 0-499 is 500 bytes.
                Response.AddHeader("Content-Length", (requestedRange.End - requestedRange.Start + 1).ToString());
            }
            // multiple range request
            else
            {
                Response.ContentType = "multipart/byteranges; boundary=" + BOUNDARY;
            }

            // With buffering off, each flushed chunk goes to the client as it is read, instead of
            // the whole range being held in memory first.
            Response.BufferOutput = false;
            foreach (Range requestedRange in requestedRanges)
            {
                // do this inside the loop for multipart range responses
                if (requestedRanges.Count != 1)
                {
                    // Each multipart part gets its own delimiter, Content-Type and Content-Range
                    // header, followed by a blank line before the data.
                    Response.Write("--" + BOUNDARY + "\r\n");
                    Response.Write("Content-Type: " + contentType + "\r\n");
                    Response.Write(string.Format("Content-Range: bytes {0}-{1}/{2}\r\n\r\n", requestedRange.Start, requestedRange.End, length));
                }

                StreamWrapperHelper.ReadStreamInChunks(streamWrapper, requestedRange.Start, requestedRange.End, (byte[] data, int offset, int length2) =>
                {
                    // Skips writing and returns false once the client has disconnected; otherwise
                    // it writes and flushes the chunk and returns true.
                    if (!Response.IsClientConnected) { return false; }

                    Response.OutputStream.Write(data, offset, length2);
                    Response.OutputStream.Flush();
                    return true;
                });

                if (requestedRanges.Count != 1)
                {
                    Response.Write("\r\n\r\n");
                }
            }

            if (requestedRanges.Count != 1)
            {
                Response.Write("--" + BOUNDARY + "--\r\n");
            }

            return true;
        }

        /// <summary>
        /// The same boundary appears in the Content-Type header and in every part delimiter, so
        /// both uses must stay identical.
        /// </summary>
        const string BOUNDARY = "<q1w2e3r4t5y6u7i8o9p0zaxscdvfbgnhmjklkl>";

        /// <summary>
        /// Returns the list unchanged, so overlapping or repeated ranges are each sent as separate
        /// parts.
        /// </summary>
        static List<Range> MergeRanges(List<Range> ranges)
        {
            return ranges;
        }

        /// <summary>
        /// Drops the first six characters as the "bytes=" prefix without checking them, then splits
        /// on commas. Each piece must split on '-' into exactly two fields, or the whole result is
        /// null. With length 1000, "-200" is the last 200 bytes (800-999), "200-" runs to 999, and
        /// "200-299" is taken literally; the caller checks bounds.
        /// </summary>
        static List<Range> ParseRange(string range, long length)
        {
            List<Range> list = new List<Range>();
            range = range.Substring("bytes=".Length);
            string[] ranges = range.Split(',');

            foreach (string r in ranges)
            {
                string[] startEnd = r.Split('-');
                if (startEnd.Length != 2)
                {
                    return null;
                }
                if (r.StartsWith("-"))
                {
                    long start = length - long.Parse(startEnd[1]);
                    long end = length - 1;
                    list.Add(new Range() { Start = start, End = end });
                }
                else if (r.EndsWith("-"))
                {
                    long end;
                    long start = long.Parse(startEnd[0]);
                    end = length - 1;
                    list.Add(new Range() { Start = start, End = end });
                }
                else
                {
                    long start = long.Parse(startEnd[0]);
                    long end = long.Parse(startEnd[1]);
                    list.Add(new Range() { Start = start, End = end });
                }
            }
            return list;
        }
    }

    /// <summary>
    /// An inclusive byte span; End is the last byte sent, not one past it.
    /// </summary>
    class Range
    {
        public long Start
        {
            get;
            set;
        }
        public long End
        {
            get;
            set;
        }
    }
}
