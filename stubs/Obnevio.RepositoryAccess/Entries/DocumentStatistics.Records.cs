// Stand-in for the repository client SDK: where the electronic file of a document or version is kept.
namespace Obnevio.RepositoryAccess
{
    public partial class DocumentStatistics
    {
        /// <summary>The file of the electronic document in the store (content/&lt;id&gt;/edoc.bin, or v&lt;n&gt;/edoc.bin there for a kept version); "" without one.</summary>
        public string ElecDocumentPath { get; internal set; } = "";
    }
}
