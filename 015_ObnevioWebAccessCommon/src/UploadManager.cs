using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Files uploaded to the web app (or made by it) before they go into the repository: each is
    /// kept under a token in the web app's temp folder ("Uploads"), with its name, content type
    /// and the session it belongs to, until removed.
    /// </summary>
    public partial class UploadManager
    {
        private class UploadedFile
        {
            public string Path;
            public string Name;
            public string ContentType;
            public string SessionId;
            public string ConversionList;
        }

        private static readonly ConcurrentDictionary<Token, UploadedFile> s_files = new ConcurrentDictionary<Token, UploadedFile>();
        private static readonly UploadManager s_instance = new UploadManager();
        private static readonly TimeSpan s_removeDelay = TimeSpan.FromMinutes(1);

        public static UploadManager Instance
        {
            get { return s_instance; }
        }

        private static string Folder
        {
            get
            {
                string folder = Path.Combine(Configuration.GetTempDirectoryPath(), "Uploads");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private static UploadedFile Get(Token token)
        {
            UploadedFile file;
            if (token == null || !s_files.TryGetValue(token, out file))
            {
                throw new FileNotFoundException("No uploaded file has the token " + token);
            }
            return file;
        }

        /// <summary>Keeps the data of a stream as an uploaded file of the session.</summary>
        public static Token Put(Stream data, string fileName, string sessionId, string contentType)
        {
            Token token = Token.NewToken();
            string path = Path.Combine(Folder, token.ToString());
            using (FileStream file = File.Create(path))
            {
                data.CopyTo(file);
            }
            s_files[token] = new UploadedFile { Path = path, Name = fileName ?? "", ContentType = contentType ?? "", SessionId = sessionId, ConversionList = "" };
            return token;
        }

        /// <summary>Keeps data as a new (unnamed) file of the session.</summary>
        public static Token CreateFile(string sessionId, byte[] data)
        {
            return Put(new MemoryStream(data ?? new byte[0], false), "", sessionId, "");
        }

        public static string GetFileName(Token token)
        {
            return Get(token).Name;
        }

        /// <summary>The extension of the file's name, with its dot ("" without one).</summary>
        public static string GetFileExt(Token token)
        {
            return Path.GetExtension(Get(token).Name);
        }

        public static long GetFileSize(Token token)
        {
            return new FileInfo(Get(token).Path).Length;
        }

        public static DateTime GetLastModifiedDate(Token token)
        {
            return File.GetLastWriteTimeUtc(Get(token).Path);
        }

        public static string GetMimeType(Token token)
        {
            UploadedFile file = Get(token);
            return string.IsNullOrEmpty(file.ContentType) ? System.Web.MimeMapping.GetMimeMapping(file.Name) : file.ContentType;
        }

        /// <summary>The file types the upload asked to have converted on import ("" when it asked for none of its own).</summary>
        public static string GetCustomFileConversionList(Token token)
        {
            return Get(token).ConversionList;
        }

        public static FileStream OpenFileReadStream(Token token)
        {
            return new FileStream(Get(token).Path, FileMode.Open, FileAccess.Read, System.IO.FileShare.Read);
        }

        public static byte[] GetBytes(Token token, out string contentType)
        {
            contentType = GetMimeType(token);
            return File.ReadAllBytes(Get(token).Path);
        }

        public byte[] getBytes(string token)
        {
            return File.ReadAllBytes(getFilePath(token));
        }

        public string getFilePath(string token)
        {
            return Get(Token.Parse(token)).Path;
        }

        /// <summary>Removes the file at once; false when no file has the token.</summary>
        public static bool RemoveFile(Token token)
        {
            UploadedFile file;
            if (token == null || !s_files.TryRemove(token, out file))
            {
                return false;
            }
            File.Delete(file.Path);
            return true;
        }

        /// <summary>Removes the file a minute from now (a request may still be reading it): the
        /// first DelayedDelete or Cleanup after that removes it.</summary>
        public void RemoveEntryDelayed(string token)
        {
            s_removeAt[Token.Parse(token)] = DateTime.UtcNow + s_removeDelay;
        }

        /// <summary>Appends data to the file (a file sent in ranges); the token stays the file's.</summary>
        public static Token WriteFile(Token token, byte[] data)
        {
            using (FileStream file = new FileStream(Get(token).Path, FileMode.Append, FileAccess.Write))
            {
                file.Write(data, 0, data.Length);
            }
            return token;
        }

        /// <summary>Keeps data as the first range of a named file of an import; the file's token is returned.</summary>
        public static Token CreateFile(string sessionId, byte[] data, string fileName, string contentType, Token importToken, TimeSpan lifetime)
        {
            return Put(new MemoryStream(data ?? new byte[0], false), fileName, sessionId, contentType);
        }

        /// <summary>The file has all its ranges: it stays kept under its token and joins the files of the import.</summary>
        public static void CommitFile(Token fileToken, Token importToken)
        {
            Get(fileToken);
            AddToCloudImport(fileToken, importToken);
        }

        /// <summary>Drops the file of an import that was cancelled.</summary>
        public static void CancelCloudImport(Token fileToken)
        {
            RemoveFile(fileToken);
        }

        /// <summary>The path of the file, to be read only ("" when no file has the token).</summary>
        public static string GetReadOnlyFilePath(Token token)
        {
            UploadedFile file;
            return token != null && s_files.TryGetValue(token, out file) ? file.Path : "";
        }
    }
}
