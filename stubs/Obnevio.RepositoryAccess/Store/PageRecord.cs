// Stand-in for the repository server's page table: one page of a document, its image and text in content files.
namespace Obnevio.RepositoryAccess.Store
{
    [System.Serializable]
    internal class PageRecord
    {
        public int PageId;
        public int PageNumber;
        public bool HasImage;
        public bool HasText;
        public long ImageSize;
        public string ImageExtension = "";
        public int Width;
        public int Height;
    }
}
