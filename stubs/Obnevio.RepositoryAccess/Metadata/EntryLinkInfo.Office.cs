// Stand-in for the repository client SDK: a link's type and ends as the Office add-in service reads them.
namespace Obnevio.RepositoryAccess
{
    public partial class EntryLinkInfo
    {
        public int EntryLinkTypeId { get { return LinkTypeId; } }
        public string Description { get { return Properties; } }

        /// <summary>The store's links know their ends by id only.</summary>
        public string SourcePath { get { throw new System.NotSupportedException("Link ends by path are not kept by the repository store stand-in."); } }
        public string TargetPath { get { throw new System.NotSupportedException("Link ends by path are not kept by the repository store stand-in."); } }
    }
}
