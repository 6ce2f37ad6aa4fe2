using System.Collections.Generic;
using System.Web;
using Obnevio.RepositoryAccess;
using Obnevio.Workflow.BusinessProcess.Filters;

namespace Obnevio.WebAccess.Common
{
    public partial class EntryHelper
    {
        /// <summary>The icon of an entry of a repository connection.</summary>
        public static string GetIconPathFromEntry(WARepository repo, int entryId)
        {
            return GetIconPathFromEntry(entryId, repo, HttpContext.Current.Server);
        }

        /// <summary>
        /// What the business process dialog shows of an entry and checks its starting rules
        /// against in the browser: id, name, icon, and the starting rules' entry data (EntryType as
        /// the rules' entry kind, Extension, EntryTemplateName, EntryFullPath).
        /// </summary>
        public static object GetEntryInfoHelper(WARepository repo, int entryId)
        {
            EntryInfo entry = Entry.GetEntryInfo(entryId, repo.Session);
            var document = entry as DocumentInfo;
            var shortcut = entry as ShortcutInfo;
            EntryTypeChoices type = shortcut == null
                ? (entry.EntryType == EntryType.Document ? EntryTypeChoices.Document : EntryTypeChoices.Folder)
                : (shortcut.TargetType == EntryType.Document ? EntryTypeChoices.DocumentShortcut : EntryTypeChoices.FolderShortcut);
            return new Dictionary<string, object>
            {
                { "id", entry.Id },
                { "name", entry.Name },
                { "icon", GetIconPathFromEntry(repo, entryId) },
                { "EntryType", (int)type },
                { "Extension", document == null ? null : document.Extension },
                { "EntryTemplateName", entry.TemplateName },
                { "EntryFullPath", entry.Path },
            };
        }
    }
}
