/*
 * Reports whether a new document was created, its nullable ID (null unless set), whether a name is
 * requested with a suggested name, and dialog and empty-source flags.
 */
using Obnevio.RepositoryAccess;

namespace Contracts.WebAccess
{
    public class DocumentCreationResult
    {
        public bool NewDocumentCreated;
        public int? NewDocumentID;
        public bool NewDocumentNameRequested;
        public string NewDocumentNameSuggestion;
        public int GrandParentID;
        public bool ShowMetadataDialog;
        public bool SourceIsEmpty;
    }
}
