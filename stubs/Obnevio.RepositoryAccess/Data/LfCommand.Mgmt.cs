// Stand-in for the repository client SDK: a query command made by its connection, with its text set afterwards.
namespace Obnevio.RepositoryAccess.Data
{
    public partial class LfCommand
    {
        public string CommandText
        {
            get { return m_text; }
            set { m_text = value; }
        }

        /// <summary>Which tables the query reads (the repository's own, or the staging tables of external ones).</summary>
        public TableType TableType { get; set; }

        public void Prepare()
        {
        }
    }
}
