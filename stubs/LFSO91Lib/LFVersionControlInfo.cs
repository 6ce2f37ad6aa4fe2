// Stand-in for the repository's older COM API (LFSO91Lib): the LFVersionControlInfo object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFVersionControlInfo : ILFVersionControlInfo
    {
        public LFDocument Document { get; set; }
        public bool IsVersionControlled { get; set; }
        public void PutUnderVersionControl()
        {
            throw new System.NotSupportedException("LFVersionControlInfo.PutUnderVersionControl is not kept by the repository store stand-in.");
        }
        public bool IsCheckedOut { get; set; }
        public void CheckOut()
        {
            throw new System.NotSupportedException("LFVersionControlInfo.CheckOut is not kept by the repository store stand-in.");
        }
        public void CheckIn(int p0)
        {
            throw new System.NotSupportedException("LFVersionControlInfo.CheckIn is not kept by the repository store stand-in.");
        }
        public void CopyRevision(int p0, string p1, LFFolder p2, int p3)
        {
            throw new System.NotSupportedException("LFVersionControlInfo.CopyRevision is not kept by the repository store stand-in.");
        }
        LFVersionHistory m_versionHistory;
        /// <summary>The document's kept versions.</summary>
        public LFVersionHistory VersionHistory
        {
            get { return m_versionHistory ?? (m_versionHistory = new LFVersionHistory { VersionControlInfo = this }); }
            set { m_versionHistory = value; }
        }
        public bool IsCheckedOutByMe { get; set; }
        public ILFDocumentVersionDiffStats get_DocumentVersionDifferences(object p0, object p1)
        {
            throw new System.NotSupportedException("LFVersionControlInfo.get_DocumentVersionDifferences is not kept by the repository store stand-in.");
        }
        public ILFPageVersionDiffStats get_PageVersionDifferences(int p0, int p1, int p2)
        {
            throw new System.NotSupportedException("LFVersionControlInfo.get_PageVersionDifferences is not kept by the repository store stand-in.");
        }
    }
}
