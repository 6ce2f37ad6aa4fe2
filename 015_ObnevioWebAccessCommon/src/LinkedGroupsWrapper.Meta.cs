namespace Obnevio.WebAccess.Common
{
    public partial class LinkedGroupsWrapper
    {
        /// <summary>A document of a version group as the metadata service returns it, with its version number in the group.</summary>
        public static EntryLinkedGroupInfo GetEntryVersionInfo(WARepository repo, Obnevio.RepositoryAccess.DocumentInfo document, Obnevio.RepositoryAccess.VersionGroup group)
        {
            LFSO91Lib.LFDocument curDocument = (LFSO91Lib.LFDocument)repo.Database.GetEntryByID(document.Id);
            string comment;
            EntryLinkedGroupInfo info = new EntryLinkedGroupInfo();
            info.creationTime = curDocument.CreateDate.ToString();
            info.creatorName = curDocument.CreatorName;
            info.entryID = curDocument.ID;
            info.iconUrl = EntryHelper.GetIconPathFromEntry(repo, curDocument.ID);
            info.name = curDocument.Name;
            string fullpath = curDocument.FullPath;
            info.path = fullpath.Substring(0, fullpath.LastIndexOf("\\") + 1);
            info.versionNumber = group.GetVersionFromEntryId(document.Id, out comment);
            return info;
        }
    }
}
