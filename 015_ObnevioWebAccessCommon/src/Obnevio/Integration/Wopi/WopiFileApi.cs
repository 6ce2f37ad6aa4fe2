/*
 * Answers the WOPI CheckFileInfo and GetFile requests for two sources: repository documents
 * addressed by id and optional version, and standalone files addressed by a token that
 * wopiUtil.PhysicalFile resolves. Each Process overload dispatches on the operation and sends a
 * not-implemented response for any other. CheckFileInfo gathers name, size, rights, lock state and
 * session flags into CheckFileInfoData and writes it as JSON. GetFile checks the client's size
 * limit, sets X-WOPI-ItemVersion and streams the content unbuffered. A version above zero selects
 * a historical version, which is reported read-only, and the item version string is the
 * last-modified ticks, matching the Version that CheckFileInfo reports for the same content.
 */
using System.Text.RegularExpressions;
using System.Text;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.Integration.Wopi
{
    /// <summary>
    /// Shape of the CheckFileInfo JSON, which JavaScriptSerializer writes with the public fields
    /// under their own names. Readonly fields cannot be set by the initializers in this file and
    /// stay false, and string fields default to empty rather than null.
    /// </summary>
    public class CheckFileInfoData
    {
        public readonly bool AllowAdditionalMicrosoftServices;
        public bool AllowExternalMarketplace;
        public string BaseFileName = string.Empty;
        public string BreadcrumbBrandName = string.Empty;
        public string BreadcrumbDocName = string.Empty;
        public string BreadcrumbFolderName = string.Empty;
        public bool CloseButtonClosesWindow;
        public readonly bool ClosePostMessage;
        public bool DisablePrint;
        public string DownloadUrl = string.Empty;
        public bool DisableTranslation;
        public readonly bool EditModePostMessage;
        public bool EditNotificationPostMessage;
        public string FileExtension = string.Empty;
        public int FileNameMaxLength = 250;
        public readonly bool FileSharingPostMessage;
        public string HostEditUrl = string.Empty;
        public string HostViewUrl = string.Empty;
        public bool LicenseCheckForEditIsEnabled;
        public string OwnerId = string.Empty;
        public string PostMessageOrigin = string.Empty;
        public bool ReadOnly;
        public bool RestrictedWebViewOnly = true;
        public int Size;
        public string SHA256 = string.Empty;
        public readonly bool SupportsCobalt;
        public readonly bool SupportsContainers;
        public readonly bool SupportsDeleteFile;
        public readonly bool SupportsEcosystem;
        public bool SupportsExtendedLockLength;
        public readonly bool SupportsFolders;
        public bool SupportsGetLock;
        public bool SupportsLocks;
        public readonly bool SupportsRename;
        public bool SupportsUpdate;
        public bool SupportsUserInfo;
        public string UniqueContentId = string.Empty;
        public bool UserCanAttend;
        /// <summary>
        /// The default of true applies to token files, whose CheckFileInfo does not assign this
        /// field.
        /// </summary>
        public bool UserCanNotWriteRelative = true;
        public bool UserCanPresent;
        public bool UserCanRename;
        public bool UserCanWrite;
        public string UserFriendlyName = string.Empty;
        public string UserId = string.Empty;
        public string UserInfo = string.Empty;
        public string Version = string.Empty;
        public bool WebEditingDisabled;
    }

    public class WopiFileApi
    {
        /// <summary>
        /// When the X-WOPI-MaxExpectedSize header parses as an int smaller than the file, this
        /// writes the size-limit response and returns false, and the caller must then write no
        /// body. For example, header "1000" with a 2048-byte file fails, while a missing header or
        /// "abc" passes.
        /// </summary>
        private static bool ValidateFileSize(HttpContext context, WopiUtilBase wopiUtil, long fileSize)
        {
            var request = context.Request;

            int maxExpectedSize = int.MaxValue;
            string maxExpSizeVal = request.Headers["X-WOPI-MaxExpectedSize"];
            if (!string.IsNullOrEmpty(maxExpSizeVal) && int.TryParse(maxExpSizeVal, out maxExpectedSize) && maxExpectedSize < fileSize)
            {
                wopiUtil.LogMessage(request, string.Format("WopiHandler: invalid MaxExpectedSize: {0}, File Size: {1}", maxExpectedSize, fileSize));
                WopiResponseHandler.GenerateMaxExpectedSizeResponse(context);
                return false;
            }
            wopiUtil.LogMessage(request, "WopiHandler: valid MaxExpectedSize");
            return true;
        }

        /// <summary>
        /// Copies in 1 MB chunks and disposes origin when done, so the caller hands over the
        /// stream; destination stays open.
        /// </summary>
        private static void WriteToStream(Stream origin, Stream destination)
        {
            using (origin)
            {
                byte[] buffer = new byte[1024 * 1024]; // 1MB
                int read = 0;
                while ((read = origin.Read(buffer, 0, buffer.Length)) > 0)
                {
                    destination.Write(buffer, 0, read);
                    destination.Flush(); // responseStream.Flush doesn't do anything
                }
            }
        }

        /// <summary>
        /// Forms "&lt;sid&gt;:&lt;repository&gt;" with the repository name lowercased, so a user
        /// gets one id per repository whatever the name's casing.
        /// </summary>
        private static string GetWopiUserId(string repository, SecurityIdentifier userIdentity)
        {
            return string.Format("{0}:{1}", userIdentity.ToString(), repository.ToLower());
        }

        /// <summary>
        /// Uses the ticks of the last-modified time as a decimal string, so any change to that time
        /// changes the version the client sees.
        /// </summary>
        private static string GetWopiVersion(DateTime lastModified)
        {
            return lastModified.Ticks.ToString();
        }

        private static string GetWopiItemVersion(WopiUtilBase wopiUtil, DocumentInfo document)
        {
            return GetWopiVersion(document.ElecDocumentLastModifiedUtc);
        }

        private static string GetWopiItemVersion(WopiUtilBase wopiUtil, DocumentVersion documentVersion)
        {
            return GetWopiVersion(documentVersion.ElecDocumentLastModifiedUtc);
        }

        /// <summary>
        /// Appending can fail once headers have been sent; the error is logged and the response
        /// continues without the header.
        /// </summary>
        private static void SetWopiItemVersionHeader(HttpContext context, WopiUtilBase wopiUtil, string wopiVersion)
        {
            try
            {
                context.Response.AppendHeader("X-WOPI-ItemVersion", wopiVersion);
            }
            catch (Exception e)
            {
                wopiUtil.Logger.LogException(e);
            }
        }

        internal static void SetWopiItemVersionHeader(HttpContext context, WopiUtilBase wopiUtil, DocumentInfo document)
        {
            SetWopiItemVersionHeader(context, wopiUtil, GetWopiItemVersion(wopiUtil, document));
        }

        internal static void SetWopiItemVersionHeader(HttpContext context, WopiUtilBase wopiUtil, DocumentVersion documentVersion)
        {
            SetWopiItemVersionHeader(context, wopiUtil, GetWopiItemVersion(wopiUtil, documentVersion));
        }

        /// <summary>
        /// Loads the document by id and reports its current version, not a historical one.
        /// </summary>
        internal static void SetWopiItemVersionHeader(HttpContext context, WopiUtilBase wopiUtil, int docId)
        {
            SetWopiItemVersionHeader(context, wopiUtil, wopiUtil.EntryOperation.GetDocumentInfo(docId));
        }

        /// <summary>
        /// Builds an alternation of every escaped invalid file-name character and replaces each
        /// match with an underscore, so "a:b?.docx" becomes "a_b_.docx".
        /// </summary>
        private static string RemoveIllegalFileNameChar(string input)
        {
            StringBuilder invalidChars = new StringBuilder();
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                invalidChars.Append(Regex.Escape(c.ToString()) + "|");
            }
            invalidChars.Remove(invalidChars.Length - 1, 1);
            return Regex.Replace(input, invalidChars.ToString(), "_");
        }

        private static string GetHostViewUrl(HttpContext context, WopiUtilBase wopiUtil, string repositoryName, int docId, int version, string extension)
        {
            return wopiUtil.HostUrl.GetHostViewUrl(context, repositoryName, docId, version, extension);
        }

        /// <summary>
        /// Asks discovery for an Edit action URL first. When there is none, and the extension is
        /// not "wopitest", it returns the Convert action URL or an empty string. Only extensions
        /// with an Edit action, plus wopitest, get the host's own edit page.
        /// </summary>
        private static string GetHostEditUrl(HttpContext context, WopiUtilBase wopiUtil, string repositoryName, int docId, string extension, string ietfLanguageTag)
        {
            if (string.IsNullOrEmpty(WopiUrl.GetWopiClientUrl(context, wopiUtil, repositoryName, docId, 0, extension, WopiAction.Edit, new WopiSessionContext(), ietfLanguageTag))
                && !string.Equals(extension, "wopitest", StringComparison.OrdinalIgnoreCase))
            {
                return WopiUrl.GetWopiClientUrl(context, wopiUtil, repositoryName, docId, 0, extension, WopiAction.Convert, new WopiSessionContext(), ietfLanguageTag) ?? string.Empty;
            }

            return wopiUtil.HostUrl.GetHostEditUrl(context, repositoryName, docId, extension);
        }

        /// <summary>
        /// Version 0 reports the current document, with write access based on rights, while a
        /// positive version reports that historical version with writing turned off.
        /// </summary>
        internal static void CheckFileInfo(HttpContext context,
                                           WopiUtilBase wopiUtil,
                                           DocumentInfo document,
                                           int version,
                                           string ietfLanguageTag)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            wopiUtil.LogMessage(request, "WopiHandler: CheckFileInfo");

            // get file info
            string fileName = document.Name;
            string wopiVersion;
            long fileSize;
            string fileExtension;
            bool canWrite;
            bool canDelete;
            bool readOnlyMode = false;

            WARepository repository = wopiUtil.Connection.GetRepository();
            string repositoryName = repository.Name;
            if (version > 0)
            {
                // First throws if the history has no entry for the requested version.
                var docVersion = (DocumentVersion)document.GetVersionHistory().Where(v => v.Version == version).First();
                fileName = wopiUtil.EntryOperation.GetDocumentVersionName(fileName, version);
                wopiVersion = GetWopiItemVersion(wopiUtil, docVersion);
                fileSize = docVersion.ElecDocumentSize;
                fileExtension = docVersion.Extension;
                canWrite = false;
            }
            else
            {
                wopiVersion = GetWopiItemVersion(wopiUtil, document);
                fileSize = document.ElecDocumentSize;
                fileExtension = document.Extension;
                // When a non-empty document has no recorded extension, the extension is taken from
                // the last dot-separated part of the name, so "report.final.docx" gives "docx".
                // Empty documents keep the empty extension.
                if (string.IsNullOrEmpty(fileExtension) && fileSize > 0)
                {
                    string[] splitted = fileName.Split('.');
                    if ((splitted != null) && (splitted.Length > 1))
                    {
                        fileExtension = splitted[splitted.Length - 1];
                    }
                }
                try
                {
                    VolumeRights volumeRights = Volume.GetInfo(document.VolumeName, repository.Session).GetEffectiveRights();
                    EntryRights entryRights = document.GetEffectiveRights();
                    // Writing needs AddDocuments on the volume, Modify on the entry, and no
                    // persistent lock unless the current user holds it. Any failure while reading
                    // these rights denies writing.
                    canWrite = (volumeRights.HasFlag(VolumeRights.AddDocuments))
                                && (entryRights.HasFlag(EntryRights.Modify))
                                && (!wopiUtil.CICO.IsPersistentlyLocked(document) || wopiUtil.CICO.IsPersistentlyLockedByMe(document));
                }
                catch
                {
                    canWrite = false;
                }
            }

            try
            {
                // The Delete right on the parent folder feeds UserCanNotWriteRelative below, and a
                // failure to read it counts as no right.
                canDelete = document.GetParentFolder().GetEffectiveRights().HasFlag(EntryRights.Delete);
            }
            catch
            {
                canDelete = false;
            }
            fileName = RemoveIllegalFileNameChar(fileName);
            // The suffix check ignores case, so "Report.DOCX" with extension "docx" is left as is,
            // while "Report" becomes "Report.docx".
            if (!fileName.EndsWith("." + fileExtension, StringComparison.OrdinalIgnoreCase))
            {
                fileName += "." + fileExtension;
            }

            try
            {
                // A session context marked read-only turns off editing, locks and updates below. A
                // missing or unreadable context leaves those capabilities to the rights checks.
                WopiSessionContext sessionContext = WopiSessionContext.Deserialize(context);
                if (sessionContext != null)
                {
                    readOnlyMode = sessionContext.ReadOnly;
                }
            }
            catch { }

            // ReadOnly and an empty HostEditUrl follow from the same three conditions: a read-only
            // session context, a read-only repository session or a historical version.
            // DisablePrint and RestrictedWebViewOnly follow the Print and Export feature rights.
            var data = new CheckFileInfoData
            {
                BaseFileName = fileName,
                BreadcrumbDocName = fileName,
                DisablePrint = !repository.SessionAdapter.HasAnyFeatureRights(FeatureRights.Print),
                EditNotificationPostMessage = true,
                FileExtension = "." + fileExtension,
                HostEditUrl = readOnlyMode || repository.SessionAdapter.IsReadOnly || version >0 ? string.Empty : GetHostEditUrl(context, wopiUtil, repositoryName, document.Id, fileExtension, ietfLanguageTag),
                HostViewUrl = GetHostViewUrl(context, wopiUtil, repositoryName, document.Id, version, fileExtension),
                LicenseCheckForEditIsEnabled = WopiDiscovery.RequireBusinessUser,
                OwnerId = repositoryName,
                PostMessageOrigin = WopiUrl.GetWopiServerBaseUrl(request, repositoryName),
                ReadOnly = readOnlyMode || repository.SessionAdapter.IsReadOnly || version > 0,
                RestrictedWebViewOnly = !(repository.SessionAdapter.HasAnyFeatureRights(FeatureRights.Export)),
                Size = Convert.ToInt32(fileSize),
                SupportsGetLock = !readOnlyMode,
                SupportsLocks = !readOnlyMode,
                SupportsUpdate = !readOnlyMode,
                SupportsUserInfo = true,
                UserCanAttend = false,
                UserCanPresent = false,
                UserCanWrite = !readOnlyMode && canWrite,
                UserCanNotWriteRelative = !WopiUpdateApi.SupportsRelative || readOnlyMode || !canDelete,
                UserFriendlyName = repository.SessionAdapter.UserName,
                UserId = GetWopiUserId(repositoryName, repository.SessionAdapter.UserIdentity),
                UserInfo = WopiUserInfoApi.GetUserInfo(wopiUtil),
                Version = wopiVersion,
                WebEditingDisabled = readOnlyMode
            };
            
            context.Response.ContentType = "application/json";
            context.Response.Write(new JavaScriptSerializer().Serialize(data));
        }

        /// <summary>
        /// The size check runs before anything is written; when it fails, the response already
        /// holds the error and fileStream stays null, so no body follows. For a positive version,
        /// First throws if that version is missing.
        /// </summary>
        internal static void GetFile(HttpContext context,
                                     WopiUtilBase wopiUtil,
                                     DocumentInfo document,
                                     int version)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            wopiUtil.LogMessage(request, "WopiHandler: GetFile");
            
            long fileSize;
            string fileVersion;
            Stream fileStream;
            if (version > 0)
            {
                var docVersion = (DocumentVersion)document.GetVersionHistory().Where(v => v.Version == version).First();
                fileSize = docVersion.ElecDocumentSize;
                if (!ValidateFileSize(context, wopiUtil, fileSize))
                {
                    fileStream = null;
                }
                else
                {
                    // The item version header is set before streaming starts, while headers can
                    // still be appended.
                    WopiFileApi.SetWopiItemVersionHeader(context, wopiUtil, docVersion);
                    fileStream = docVersion.ReadEdoc(out fileVersion);
                }
            }
            else
            {
                fileSize = document.ElecDocumentSize;
                if (!ValidateFileSize(context, wopiUtil, fileSize))
                {
                    fileStream = null;
                }
                else
                {
                    WopiFileApi.SetWopiItemVersionHeader(context, wopiUtil, document);
                    fileStream = document.ReadEdoc(out fileVersion);
                }
            }
            if (fileStream != null)
            {
                response.ContentType = "application/octet-stream";
                // With buffering off, each chunk WriteToStream writes goes straight to the client,
                // and the Content-Length taken from the stored size gives the client the total in
                // advance.
                response.BufferOutput = false;
                response.AppendHeader("Content-Length", fileSize.ToString());
                WriteToStream(fileStream, response.OutputStream);
            }
        }

        /// <summary>
        /// True only when the current user holds the persistent lock and the document carries the
        /// lock attribute that WopiLockApi checks.
        /// </summary>
        public static bool HasWopiLock(WopiUtilBase wopiUtil, DocumentInfo document)
        {
            return wopiUtil.CICO.IsPersistentlyLockedByMe(document) && WopiLockApi.HasLockAttribute(wopiUtil, document);
        }

        public static void Process(HttpContext context,
                                   WopiUtilBase wopiUtil,
                                   int docId,
                                   int version,
                                   WopiFileOperation op,
                                   string ietfLanguageTag = null)
        {
            // The document is loaded before dispatch, so even an unsupported operation looks it up
            // first.
            DocumentInfo document = wopiUtil.EntryOperation.GetDocumentInfo(docId);

            switch (op)
            {
                case WopiFileOperation.CheckFileInfo:
                    CheckFileInfo(context, wopiUtil, document, version, ietfLanguageTag);
                    return;
                case WopiFileOperation.GetFile:
                    GetFile(context, wopiUtil, document, version);
                    return;
                default:
                    WopiResponseHandler.GenerateNotImplementedResponse(context);
                    return;
            }
        }

        /// <summary>
        /// The stream delegate is invoked only after the size check passes.
        /// </summary>
        internal static void GetFile(HttpContext context,
                                     WopiUtilBase wopiUtil,
                                     string fileToken)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            // get the data from physical file
            WopiPhysicalFileInfo fileInfo = wopiUtil.PhysicalFile.GetFileInfo(fileToken);
            if (ValidateFileSize(context, wopiUtil, fileInfo.Size))
            {
                using (FileStream fileStream = fileInfo.GetReadStream())
                {
                    response.ContentType = "application/octet-stream";
                    response.BufferOutput = false;
                    response.AppendHeader("Content-Length", fileInfo.Size.ToString());
                    WriteToStream(fileStream, response.OutputStream);
                }
            }
        }

        /// <summary>
        /// Describes a token file as a fixed read-only view, with printing and editing off,
        /// restricted view on and OwnerId set to a constant. The repository is used only to build
        /// the user id, and the version is the file's last-modified ticks, formed as in
        /// GetWopiVersion.
        /// </summary>
        internal static void CheckFileInfo(HttpContext context, WopiUtilBase wopiUtil, string fileToken)
        {
            HttpRequest request = context.Request;
            HttpResponse response = context.Response;

            // get file info
            WopiPhysicalFileInfo fileInfo = wopiUtil.PhysicalFile.GetFileInfo(fileToken);
            string fileName = fileInfo.Name;
            string fileExtension = fileInfo.Extension;
            long fileSize = fileInfo.Size;
            DateTime lastModified = fileInfo.LastModified;

            WARepository repository = wopiUtil.Connection.GetRepository();
            string repositoryName = repository.Name;
            fileName = RemoveIllegalFileNameChar(fileName);
            if (!fileName.EndsWith("." + fileExtension, StringComparison.OrdinalIgnoreCase))
            {
                fileName += "." + fileExtension;
            }

            var data = new CheckFileInfoData
            {
                BaseFileName = fileName,
                DisablePrint = true,
                FileExtension = "." + fileExtension,
                OwnerId = "Obnevio",
                ReadOnly = true,
                RestrictedWebViewOnly = true,
                Size = Convert.ToInt32(fileSize),
                UserId = GetWopiUserId(repositoryName, repository.SessionAdapter.UserIdentity),
                Version = lastModified.Ticks.ToString(),
                WebEditingDisabled = true
            };
            context.Response.ContentType = "application/json";
            context.Response.Write(new JavaScriptSerializer().Serialize(data));
        }

        public static void Process(HttpContext context,
                                   WopiUtilBase wopiUtil,
                                   string fileToken,
                                   WopiFileOperation op)
        {
            switch (op)
            {
                case WopiFileOperation.CheckFileInfo:
                    CheckFileInfo(context, wopiUtil, fileToken);
                    return;
                case WopiFileOperation.GetFile:
                    GetFile(context, wopiUtil, fileToken);
                    return;
                default:
                    WopiResponseHandler.GenerateNotImplementedResponse(context);
                    return;
            }
        }
    }

    /// <summary>
    /// The two id forms differ by prefix: "r_" for repository documents with id and version, and
    /// "u_" for token files. Names are URL-encoded, so repository "Main Repo", document 12 and
    /// version 0 give "r_Main+Repo_12_0". Both methods are virtual and can be overridden.
    /// </summary>
    public class WopiFileIdGenerator
    {
        public virtual string GetWopiUniqueFileId(HttpContext context, string repository, int docId, int version)
        {
            return string.Format("r_{0}_{1}_{2}", HttpUtility.UrlEncode(repository), docId, version);
        }

        public virtual string GetWopiUniqueFileId(HttpContext context, string repositoryName, WopiPhysicalFileInfo fileInfo)
        {
            return string.Format("u_{0}_{1}", HttpUtility.UrlEncode(repositoryName), HttpUtility.UrlEncode(fileInfo.Token));
        }
    }
}
