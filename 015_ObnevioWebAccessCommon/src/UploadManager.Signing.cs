using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The signatures of uploaded briefcases; uploads to the cloud store (through the data store
    /// of the uploads), external imports and scanned pages kept in groups.
    /// </summary>
    public partial class UploadManager
    {
        /// <summary>
        /// The signatures of the briefcase uploaded under the token (none for an unsigned one),
        /// checked as they are read; kept while the file is unchanged (CleanupBriefcaseSignatures
        /// drops them with the upload).
        /// </summary>
        public static WABriefcaseSignature[] GetBriefcaseSignatures(Token token)
        {
            UploadedFile file = Get(token);
            System.DateTime changed = File.GetLastWriteTimeUtc(file.Path);
            object kept;
            if (s_briefcaseSignatures.TryGetValue(token, out kept) && ((WABriefcaseSignatureCollection)kept).timestamp == changed)
            {
                return ((WABriefcaseSignatureCollection)kept).signatures;
            }
            using (BriefcaseReader reader = new BriefcaseReader())
            {
                reader.Open(file.Path);
                WABriefcaseSignature[] signatures = reader.Signatures.Select(s => new WABriefcaseSignature(s)).ToArray();
                s_briefcaseSignatures[token] = new WABriefcaseSignatureCollection { timestamp = changed, signatures = signatures };
                return signatures;
            }
        }
    
        private class CloudImport
        {
            public string SessionId;
            public string RepositoryName;
            public int FolderId;
            public readonly List<Token> Files = new List<Token>();
        }

        /// <summary>The data store of the uploads: the cloud store with the setting UseCloudFileStorage, else the web app's disk, which takes no uploads to a cloud.</summary>
        private static WADataStore CloudStore
        {
            get { return WADataStore.GetDataStore("Uploads", "Uploads"); }
        }
        private static readonly ConcurrentDictionary<Token, CloudImport> s_cloudImports = new ConcurrentDictionary<Token, CloudImport>();

        /// <summary>The group of scanned pages an upload belongs to and its place in it, by the upload's token.</summary>
        private static readonly ConcurrentDictionary<Token, KeyValuePair<string, int>> s_pageGroups = new ConcurrentDictionary<Token, KeyValuePair<string, int>>();

        /// <summary>
        /// Registers a file that the browser sends to the cloud store under the token (its name,
        /// type, time of last change and size), at localPath or, without one, in the uploads folder.
        /// </summary>
        public static void AddFileInfo(string fileName, string localPath, string contentType, DateTime lastModified, long fileSize, Token fileToken)
        {
            s_files[fileToken] = new UploadedFile
            {
                Path = localPath ?? Path.Combine(Folder, fileToken.ToString()), Name = fileName ?? "", ContentType = contentType ?? "",
                SessionId = System.Web.HttpContext.Current == null || System.Web.HttpContext.Current.Session == null ? null : System.Web.HttpContext.Current.Session.SessionID,
                ConversionList = "",
            };
        }

        /// <summary>Starts an upload in parts of the file to the cloud store; the upload's id.</summary>
        public static string BeginCloudUpload(Token fileToken, string contentType)
        {
            Get(fileToken);
            return CloudStore.BeginCloudUpload(fileToken, contentType);
        }

        /// <summary>Where the browser puts a part of the file's upload to the cloud store.</summary>
        public static string GetCloudUploadUrl(Token fileToken, string uploadId, int partNumber)
        {
            Get(fileToken);
            return CloudStore.GetCloudUploadUrl(fileToken, uploadId, partNumber);
        }

        /// <summary>Ends the upload in parts of the file to the cloud store.</summary>
        public static void EndCloudUpload(Token fileToken, string uploadId, string[] partEtags)
        {
            Get(fileToken);
            CloudStore.EndCloudUpload(fileToken, uploadId, partEtags);
        }

        /// <summary>Where the browser puts the whole file in the cloud store.</summary>
        public static string GetSignedUploadUrl(Token fileToken, string contentType)
        {
            Get(fileToken);
            return CloudStore.GetSignedUploadUrl(fileToken, contentType);
        }

        /// <summary>
        /// Registers an import that a program outside the browser fills (its files come in through
        /// CreateFile and CommitFile with the import's token) into the folder; the import's token.
        /// </summary>
        public static string RegisterCloudImport(string sessionId, string repositoryName, int folderId)
        {
            Token token = Token.NewToken();
            s_cloudImports[token] = new CloudImport { SessionId = sessionId, RepositoryName = repositoryName, FolderId = folderId };
            return token.ToString();
        }

        /// <summary>The folder the session's import goes to.</summary>
        public static int GetCloudImportFolderId(string sessionId, Token importToken)
        {
            return GetCloudImport(sessionId, importToken).FolderId;
        }

        /// <summary>The files the session's import received so far.</summary>
        public static Token[] GetCloudImportFileTokens(string sessionId, Token importToken)
        {
            CloudImport import = GetCloudImport(sessionId, importToken);
            lock (import.Files)
            {
                return import.Files.ToArray();
            }
        }

        /// <summary>Adds a file that has all its data to the import of the token (when one is registered).</summary>
        private static void AddToCloudImport(Token fileToken, Token importToken)
        {
            CloudImport import;
            if (importToken != null && s_cloudImports.TryGetValue(importToken, out import))
            {
                lock (import.Files)
                {
                    import.Files.Add(fileToken);
                }
            }
        }

        private static CloudImport GetCloudImport(string sessionId, Token importToken)
        {
            CloudImport import;
            if (importToken == null || !s_cloudImports.TryGetValue(importToken, out import) || import.SessionId != sessionId)
            {
                throw new FileNotFoundException("The session has no import with the token " + importToken);
            }
            return import;
        }

        /// <summary>
        /// Keeps a scanned page of a group of pages (one document): data as an image of the format
        /// ("png", ...), converted when it is an image of another format; its place in the group
        /// is the rank.
        /// </summary>
        public static Token Put(byte[] data, string fileName, string sessionId, string contentType, string multiPageGroupID, int multiPageGroupRank, string imageFormat)
        {
            ImageFormat format = (ImageFormat)new ImageFormatConverter().ConvertFromString(imageFormat);
            using (MemoryStream given = new MemoryStream(data, false))
            using (Image image = Image.FromStream(given))
            using (MemoryStream kept = new MemoryStream())
            {
                if (image.RawFormat.Equals(format))
                {
                    given.Position = 0;
                    given.CopyTo(kept);
                }
                else
                {
                    image.Save(kept, format);
                }
                kept.Position = 0;
                Token token = Put(kept, fileName, sessionId, "image/" + imageFormat.ToLowerInvariant());
                s_pageGroups[token] = new KeyValuePair<string, int>(multiPageGroupID, multiPageGroupRank);
                return token;
            }
        }
    }
}
