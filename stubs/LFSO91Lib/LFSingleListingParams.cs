// Stand-in for the repository's older COM API (LFSO91Lib): the columns a single-entry listing reads.
namespace LFSO91Lib
{
    public partial class LFSingleListingParams
    {
        internal readonly System.Collections.Generic.List<object> Columns = new System.Collections.Generic.List<object>();

        public void AddStandardColumn(Column_Type p0)
        {
            Columns.Add(p0);
        }
    }
}
