// Stand-in for the repository's older COM API (LFSO91Lib): the LFEntryLink object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFEntryLink : ILFEntryLink
    {
        public void Delete()
        {
            throw new System.NotSupportedException("LFEntryLink.Delete is not kept by the repository store stand-in.");
        }
        public void Create(object p0, object p1, LFLinkType p2)
        {
            throw new System.NotSupportedException("LFEntryLink.Create is not kept by the repository store stand-in.");
        }
        public string Notes { get; set; }
        public void Update()
        {
            throw new System.NotSupportedException("LFEntryLink.Update is not kept by the repository store stand-in.");
        }
        public LFLinkType LinkType { get; set; }
        public LFDocument Source { get; set; }
        public LFDocument Target { get; set; }
    }
}
