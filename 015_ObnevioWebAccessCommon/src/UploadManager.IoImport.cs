using System;
using System.IO;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>What the import side reads of uploaded files.</summary>
    public partial class UploadManager
    {
        /// <summary>
        /// Keeps a file on disk as an uploaded file of the session: a copy of it with copyFile, else
        /// the file itself, which goes with the upload. A lastModified other than DateTime.MinValue
        /// is the file's time of last change as the browser gave it.
        /// </summary>
        public static Token Put(string filePath, string fileName, string sessionId, bool copyFile, string contentType, DateTime lastModified)
        {
            Token token = Token.NewToken();
            string path = Path.Combine(Folder, token.ToString());
            if (copyFile)
            {
                File.Copy(filePath, path);
            }
            else
            {
                File.Move(filePath, path);
            }
            if (lastModified != DateTime.MinValue)
            {
                File.SetLastWriteTimeUtc(path, lastModified.ToUniversalTime());
            }
            s_files[token] = new UploadedFile { Path = path, Name = fileName ?? "", ContentType = contentType ?? "", SessionId = sessionId, ConversionList = "" };
            return token;
        }

        /// <summary>Keeps the data of a stream as an uploaded file of the session, with the file's time of last change.</summary>
        public static Token Put(Stream data, string fileName, string sessionId, string contentType, DateTime lastModified)
        {
            Token token = Put(data, fileName, sessionId, contentType);
            if (lastModified != DateTime.MinValue)
            {
                File.SetLastWriteTimeUtc(Get(token).Path, lastModified.ToUniversalTime());
            }
            return token;
        }

        /// <summary>Where a part of a file uploaded in parts stands in the whole file.</summary>
        public class ChunkRange
        {
            public long From;
            public long Size;
        }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Token, ChunkRange> s_chunks = new System.Collections.Concurrent.ConcurrentDictionary<Token, ChunkRange>();

        /// <summary>Keeps one part of a file uploaded in parts, which starts at byte from of the whole file.</summary>
        public static Token Put(Stream data, string fileName, string sessionId, string contentType, DateTime lastModified, long from)
        {
            Token token = Put(data, fileName, sessionId, contentType, lastModified);
            s_chunks[token] = new ChunkRange { From = from, Size = GetFileSize(token) };
            return token;
        }

        /// <summary>The part's place in the whole file; null when no part has the token (any longer).</summary>
        public static ChunkRange GetChunkRange(Token token)
        {
            ChunkRange range;
            if (token == null || !s_chunks.TryGetValue(token, out range))
                return null;
            if (!s_files.ContainsKey(token))
            {
                s_chunks.TryRemove(token, out range);
                return null;
            }
            return range;
        }

        /// <summary>Keeps data as a new named file of the session (the first part of a file sent in parts).</summary>
        public static Token CreateFile(string sessionId, byte[] data, string fileName, string contentType)
        {
            return Put(new MemoryStream(data ?? new byte[0], false), fileName, sessionId, contentType);
        }

        /// <summary>
        /// Spares the upload from the clean-up of unused uploads for another expiry period (a page
        /// still shows it); false when no file has the token any longer.
        /// </summary>
        public static bool ExtendFileTimer(Token token)
        {
            UploadedFile file;
            if (token == null || !s_files.TryGetValue(token, out file) || !File.Exists(file.Path))
                return false;
            File.SetLastAccessTimeUtc(file.Path, DateTime.UtcNow);
            return true;
        }

        /// <summary>How the import takes the uploaded file ("Image", "Text", "Electronic" or "Briefcase"), by the user's conversion list.</summary>
        public static string GetFileType(Token token, string conversionList)
        {
            return FileImportType.GetDocumentType(token, conversionList);
        }
    }
}
