using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using System.Web.SessionState;

using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// The document helpers the document viewer page (DocView) builds its data with: the opened
    /// document's information, its pages, and what the web accelerator (WX) is handed; served,
    /// the rename dialog's (RenameDialog) rename.
    /// </summary>
    public class DocumentService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState
    {
        /// <summary>Renames the entry; the answer holds its id and the name it is stored under ("id", "name").</summary>
        [WAWebMethod]
        public Dictionary<string, object> RenameEntry(string repoName, int entryId, string newname)
        {
            return OnRepository(repoName, repo => new Dictionary<string, object> { { "id", entryId }, { "name", Listings.ChangeEntryName(context.Session, repoName, entryId, newname) } });
        }

        /// <summary>
        /// The document's information as the viewer's openedEntry: id, name, etag, volumeId,
        /// pageCount, extension, templateName, isLocked, path, parentId, version (0 is the
        /// current one), and its pages' infos when includePageInfos. A shortcut throws
        /// DocumentShortcutException, another kind of entry InvalidEntryTypeException, a version
        /// the document does not have InvalidVersionException.
        /// </summary>
        public static Dictionary<string, object> GetDocumentInfoExHelper(WARepository repo, int documentId, int versionNum, string repoName, bool includePageInfos, bool refresh)
        {
            EntryInfo entry = Entry.GetEntryInfo(documentId, repo.Session);
            if (entry is ShortcutInfo)
                throw new DocumentShortcutException();
            DocumentInfo doc = entry as DocumentInfo;
            if (doc == null)
                throw new InvalidEntryTypeException();
            if (refresh)
                doc.Refresh(true);

            IDocumentContents contents = doc;
            if (versionNum > 0)
            {
                try
                {
                    contents = doc.GetVersion(versionNum);
                }
                catch (ObjectNotFoundException)
                {
                    throw new InvalidVersionException();
                }
            }

            var info = new Dictionary<string, object>();
            info["id"] = doc.Id;
            info["name"] = doc.Name;
            info["etag"] = doc.ETag;
            VolumeInfo volume = string.IsNullOrEmpty(doc.VolumeName) ? null : repo.VolumeCache.GetVolumeInfo(doc.VolumeName, repo);
            info["volumeId"] = volume == null ? 0 : volume.Id;
            info["pageCount"] = contents.GetPageInfos().Count();
            info["extension"] = doc.Extension;
            info["templateName"] = doc.TemplateName ?? "";
            info["isLocked"] = doc.IsLocked;
            info["path"] = doc.Path;
            info["parentId"] = doc.ParentId;
            info["version"] = versionNum;
            if (includePageInfos)
                info["pageInfos"] = GetPageInfosHelper(repo, repoName, documentId, versionNum);
            return info;
        }

        /// <summary>The pages of the document (or of a version, when versionNum is above 0), in page order.</summary>
        public static WAPageInfo2[] GetPageInfosHelper(WARepository repo, string repoName, int documentId, int versionNum)
        {
            DocumentPageCache pages = repo.PageCache.GetPages(repo, documentId, versionNum, OpenOption.ReadOnly);
            var infos = new WAPageInfo2[pages.GetPageCount()];
            for (int i = 0; i < infos.Length; i++)
            {
                PageInfo page = (PageInfo)pages.GetPage(i + 1);
                infos[i] = new WAPageInfo2 { id = page.PageId, pageNum = page.PageNumber, hasImage = page.HasImage, hasText = page.HasText, width = page.Width, height = page.Height };
            }
            return infos;
        }

        /// <summary>The pages the web accelerator serves for the document (or version).</summary>
        public static WXPageInfo[] GetWXPageInfosHelp(WARepository repo, int documentId, int versionNum)
        {
            DocumentPageCache pages = repo.PageCache.GetPages(repo, documentId, versionNum, OpenOption.ReadOnly);
            var infos = new WXPageInfo[pages.GetPageCount()];
            for (int i = 0; i < infos.Length; i++)
            {
                PageInfo page = (PageInfo)pages.GetPage(i + 1);
                infos[i] = new WXPageInfo { PageId = page.PageId, PageNumber = page.PageNumber, ImageETag = page.ImageETag };
            }
            return infos;
        }

        /// <summary>
        /// What the web accelerator is told of the document it may serve, as JSON: repository,
        /// documentId, etag, user and the UTC time it stops being valid.
        /// </summary>
        public static string GetPassbookInfoString(WARepository repo, DocumentInfo docInfo, TimeSpan lifetime)
        {
            var passbook = new Dictionary<string, object>();
            passbook["repository"] = repo.Name;
            passbook["documentId"] = docInfo.Id;
            passbook["etag"] = docInfo.ETag;
            passbook["expires"] = DateTime.UtcNow.Add(lifetime).ToString("o");
            return new JavaScriptSerializer().Serialize(passbook);
        }

        /// <summary>The load test data for the accelerator; null when load testing is off (no key).</summary>
        public static LoadTestInfo GetLoadTestInfo(HttpSessionState session, DocumentInfo docInfo, string apiKey)
        {
            if (string.IsNullOrEmpty(apiKey))
                return null;
            return new LoadTestInfo { ApiKey = apiKey, SessionId = session.SessionID, DocumentId = docInfo.Id };
        }
    }
}
