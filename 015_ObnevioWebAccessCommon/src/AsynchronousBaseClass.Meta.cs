using System.Collections.Generic;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    public abstract partial class AsynchronousBaseClass
    {
        /// <summary>What the background operation of the repository's session with that token reports now; null when there is none.</summary>
        public static AsynchronousBaseClassResult GetResult(WARepository repo, Obnevio.WebAccess.Common.Util.Token token)
        {
            WebAccessSession session = WebAccessSession.GetSessionObject(repo.ASPSessionID);
            AsynchronousBaseClass operation = session == null || token == null ? null : session.GetAsynchronousOperation(token.ToString());
            return operation == null ? null : operation.Result;
        }
    }

    public partial class SetAutoVersionChildrenOperation
    {
        /// <summary>
        /// The versioning service's form: the operation belongs to the repository connection's
        /// session and has a token that the service's progress calls can read back. With
        /// applyDocuments the documents in the folders (and their subfolders when those are
        /// included) are put under version control too when auto-versioning is turned on.
        /// </summary>
        public SetAutoVersionChildrenOperation(WARepository repository, int[] folderIds, bool newValue, bool applyToSubfolders, bool applyDocuments)
            : base(Obnevio.WebAccess.Common.Util.Token.NewToken().ToString(), WebAccessSession.GetSessionObject(repository.ASPSessionID))
        {
            m_lfdb = repository;
            m_folderIds = folderIds;
            m_value = newValue;
            m_doSubfolders = applyToSubfolders;
            m_numFoldersToProcess = m_folderIds.Length;
            m_processedFolders = new List<int>();
            m_failedFolders = new List<int>();
            if (applyDocuments && newValue)
            {
                foreach (int folderId in folderIds)
                {
                    VersionDocuments(repository, folderId, applyToSubfolders);
                }
            }
            base.Start();
        }

        private static void VersionDocuments(WARepository repository, int folderId, bool applyToSubfolders)
        {
            var settings = new Obnevio.RepositoryAccess.EntryListingSettings();
            settings.AddColumn(Obnevio.RepositoryAccess.SystemColumn.EntryId);
            settings.AddColumn(Obnevio.RepositoryAccess.SystemColumn.EntryType);
            var children = new List<KeyValuePair<int, Obnevio.RepositoryAccess.EntryType>>();
            using (var listing = Obnevio.RepositoryAccess.Folder.GetFolderInfo(folderId, repository.Session).OpenFolderListing(settings))
            {
                for (int row = 1; row <= listing.RowCount; row++)
                {
                    children.Add(new KeyValuePair<int, Obnevio.RepositoryAccess.EntryType>((int)listing.GetDatum(row, Obnevio.RepositoryAccess.SystemColumn.EntryId),
                        (Obnevio.RepositoryAccess.EntryType)listing.GetDatum(row, Obnevio.RepositoryAccess.SystemColumn.EntryType)));
                }
            }
            foreach (KeyValuePair<int, Obnevio.RepositoryAccess.EntryType> child in children)
            {
                if (child.Value == Obnevio.RepositoryAccess.EntryType.Document)
                {
                    Obnevio.RepositoryAccess.DocumentInfo document = Obnevio.RepositoryAccess.Document.GetDocumentInfo(child.Key, repository.Session);
                    if (!document.IsUnderVersionControl)
                    {
                        document.PutUnderVersionControl();
                    }
                }
                else if (applyToSubfolders && child.Value == Obnevio.RepositoryAccess.EntryType.Folder)
                {
                    VersionDocuments(repository, child.Key, true);
                }
            }
        }
    }
}
