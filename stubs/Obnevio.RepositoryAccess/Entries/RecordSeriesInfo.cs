// Stand-in for the repository client SDK: a record series, a folder that holds records.
namespace Obnevio.RepositoryAccess
{
    [System.Serializable]
    public partial class RecordSeriesInfo : FolderInfo
    {
        public RecordSeriesInfo(ISession session) : base(session)
        {
        }
    }
}
