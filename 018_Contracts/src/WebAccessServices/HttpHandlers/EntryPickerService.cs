/*
 * Answers entry-picker web requests. Each public web method looks up the caller's repository by
 * name from the HTTP session, reads folders or entries from it, and maps them into contract
 * objects such as EntryPickerEntry, BreadcrumbResult and ListingResponse. GetEntryListing joins
 * folder contents, the breadcrumb and a description of the current folder into one response.
 * MakeEntry turns a single listing row into an entry, choosing an icon class from the entry type
 * and the disposition pull flag. Most methods pass failures through ErrorHandler.Standardize
 * before throwing them again, but folder suggestions return an error as a suggestion.
 */
using System;
using System.Collections.Generic;
using System.Web.SessionState;
using Contracts.WebAccess;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;

namespace WebAccessServices.HttpHandlers
{
    public partial class EntryPickerService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, IEntryPickerService
    {
        /// <summary>
        /// Returns the folder's contents, breadcrumb and self-description in one call, so the
        /// picker can draw a folder view without further requests.
        /// </summary>
        [WAWebMethod]
        public ListingResponse GetEntryListing(string repoName, int folderId, string typeFilter)
        {
            Obnevio.WebAccess.Common.CallTracer.GetCallTracer().TraceMethod((object)null, "GetEntryListing", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\EntryPickerService.cs", 18);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                FolderInfo folder = Folder.GetFolderInfo(folderId, repo.Session);
                EntryTypeFilter filter;
                // TryParse alone also accepts numeric strings, so "99" would parse to an undefined
                // value. IsDefined rejects that case, and a null or unparseable string fails
                // TryParse; both fall back to the zero value of the enum.
                if (!Enum.TryParse(typeFilter, out filter) || !Enum.IsDefined(typeof(EntryTypeFilter), filter))
                {
                    filter = default(EntryTypeFilter);
                }
                // The current folder is described by the folder itself, so Id, LinkTo, Type and
                // LinkType all come from the same entry. Unlike MakeEntry, its icon classes have
                // no "-16" suffix and take no account of disposition state.
                return new ListingResponse()
                {
                    Contents = GetContents(folder, filter),
                    BreadCrumb = GetBreadcrumb(folderId, repo),
                    CurrentFolder = new Contracts.WebAccess.EntryPickerEntry()
                    {
                        Name = folder.Name,
                        Id = folder.Id,
                        LinkTo = folder.Id,
                        Type = ((int)folder.EntryType),
                        LinkType = ((int)folder.EntryType),
                        IconClass = folder.EntryType == EntryType.RecordSeries ? "recordseries" :
                        (folder.IsRecordFolder ? "recordfolder" : "folder"),
                        IconUrl = ""
                    }
                };
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Builds a picker entry from one listing row. Type is taken from the RowEntryType column
        /// and LinkType from the EntryType column, so the two can differ for the same row.
        /// </summary>
        private static EntryPickerEntry MakeEntry(EntryListingRow row)
        {
            int rowEntryType = (int)row[SystemColumn.RowEntryType];
            int entryType = (int)row[SystemColumn.EntryType];
            string iconClass = "";

            // Update icons for disposition statuses
            string extension = string.Empty;
            string templateColor = string.Empty;
            string templateId = string.Empty;
            // When the entry is pulled for disposition, documents and folders get a "disposition-"
            // icon variant. Record series icons do not change.
            bool isPulled = (bool)row[SystemColumn.IsPulledForDisposition];
            switch (entryType)
            {
                case ((int)EntryType.Document):
                    // The PDFFlag column serves as the extension; a null value becomes an empty
                    // string, and that empty string is also returned in Extension.
                    extension = (row[SystemColumn.PDFFlag] == null ? "" : (string)row[SystemColumn.PDFFlag]);
                    iconClass = !isPulled ?
                      EntryHelper.GetIconClassForDocExtension(extension, "16") :
                      "disposition-document-16";
                    break;
                case ((int)EntryType.Folder):
                    object recordDepth = row[SystemColumn.RecordFolderDepth];
                    // A folder gets the record folder icon only when its RecordFolderDepth value
                    // is non-null and equal to its own EntryId. Otherwise it gets the plain folder
                    // icon.
                    if (recordDepth != null && (int)recordDepth == (int)row[SystemColumn.EntryId])
                    {
                        iconClass = !isPulled ? "recordfolder-16"
                            : "disposition-recordfolder-16";
                    }
                    else
                    {
                        iconClass = !isPulled ? "folder-16"
                            : "disposition-folder-16";
                    }
                    break;
                case ((int)EntryType.RecordSeries):
                    iconClass = "recordseries-16";
                    break;
                // Any other entry type gets an empty icon class.
                default:
                    iconClass = "";
                    break;

            }

            // A missing template color or template id leaves an empty string rather than null in
            // the result.
            if (row[SystemColumn.TemplateColor] != null)
            {
                templateColor = row[SystemColumn.TemplateColor].ToString();
            }
            if (row[SystemColumn.TemplateId] != null)
            {
                templateId = row[SystemColumn.TemplateId].ToString();
            }

            return new Contracts.WebAccess.EntryPickerEntry()
            {
                Name = (string)row[SystemColumn.Name],
                Id = ((int)row[SystemColumn.EntryId]),
                LinkTo = ((int?)row[SystemColumn.TargetId] ?? (int)row[SystemColumn.EntryId]),
                TemplateColor = templateColor,
                TemplateId = templateId,
                LinkType = entryType,
                IconClass = iconClass,
                Extension = extension,
                IconUrl = "",
                Type = rowEntryType
            };
        }

        /// <summary>
        /// Returns only the name of the entry with the given id. Lookup failures are standardized
        /// and thrown again.
        /// </summary>
        [WAWebMethod]
        public string GetEntryName(string repoName, int entryId)
        {
            Obnevio.WebAccess.Common.CallTracer.GetCallTracer().TraceMethod((object)null, "GetEntryName", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\EntryPickerService.cs", 57);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                EntryInfo entry = Entry.GetEntryInfo(entryId, repo.Session);
                return entry.Name;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Copies the crumbs and completion flag from the listing breadcrumb into the contract type
        /// returned to clients.
        /// </summary>
        private static BreadcrumbResult GetBreadcrumb(int folderId, WARepository repo) 
        {
            BreadCrumb bc = Listings.GetBreadcrumb(folderId, repo);

            return new BreadcrumbResult()
            {
                Crumbs = bc.Crumbs,
                IsComplete = bc.Complete
            };
        }

        /// <summary>
        /// Describes a single folder. A shortcut id is accepted and replaced by its target.
        /// </summary>
        [WAWebMethod]
        public EntryPickerEntry GetFolder(string repoName, int folderId)
        {
            Obnevio.WebAccess.Common.CallTracer.GetCallTracer().TraceMethod((object)null, "GetFolder", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\EntryPickerService.cs", 75);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                EntryInfo entry = Entry.GetEntryInfo(folderId, repo.Session);
                // If the user specified a shortcut id, then pull down the target in order to get the folder's name and id.
                if (entry.EntryType == EntryType.Shortcut)
                {
                    // The shortcut is resolved only once, so the target's own type decides the
                    // checks below.
                    entry = Entry.GetEntryInfo(((ShortcutInfo)entry).TargetId, repo.Session);
                }
                // Documents are refused with a localized message. The exception is caught below
                // and standardized like any other failure.
                if (entry.EntryType == EntryType.Document)
                {
                    throw new Exception(StringTable.GetString("NOT_A_FOLDER"));
                }
                FolderInfo folder = (FolderInfo)entry;

                return new Contracts.WebAccess.EntryPickerEntry()
                {
                    Name = folder.Name,
                    Id = folder.Id,
                    LinkTo = folder.Id,
                    Type = ((int)folder.EntryType),
                    LinkType = ((int)folder.EntryType),
                    IconClass = folder.EntryType == EntryType.RecordSeries ? "recordseries" :
                      (folder.IsRecordFolder ? "recordfolder" : "folder"),
                    IconUrl = ""
                };
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// Web-facing wrapper that resolves the repository from the session and then delegates to
        /// the private breadcrumb builder.
        /// </summary>
        [WAWebMethod]
        public BreadcrumbResult GetBreadCrumb(string repoName, int folderId)
        {
            Obnevio.WebAccess.Common.CallTracer.GetCallTracer().TraceMethod((object)null, "GetBreadCrumb", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\EntryPickerService.cs", 109);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);
                return GetBreadcrumb(folderId, repo);
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// maxSuggestions is not passed on. Only the repository and the typed path reach the
        /// suggestion manager.
        /// </summary>
        [WAWebMethod]
        public EntrySuggestion[] GetFolderSuggestions(string repoName, string path,
                                                                                                                        int maxSuggestions)
        {
            Obnevio.WebAccess.Common.CallTracer.GetCallTracer().TraceMethod((object)null, "GetFolderSuggestions", "c:\\agent\\15338\\s\\Source\\WebAccessServices\\HttpHandlers\\EntryPickerService.cs", 126);
            try
            {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                return repo.FolderSuggestionManager.GetFolderSuggestion(repo, path);
            }
            catch (Exception ex)
            {
                // Failures are not thrown to the caller. They come back as a one-element array
                // whose FullPath holds the exception message and whose EntryId is 0, so the client
                // shows the error in the suggestion list.
                return new List<EntrySuggestion>()
          {
            new EntrySuggestion()
            {
              FullPath = ex.Message,
              EntryId = 0
            }
          }.ToArray();
            }
        }
    }
}
