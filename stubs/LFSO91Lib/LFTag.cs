// Stand-in for the repository's older COM API (LFSO91Lib): the LFTag object with the members that 015 calls
namespace LFSO91Lib
{
    public partial class LFTag : ILFTag
    {
        public string Name { get; set; }
        public int ID { get; set; }
        public void Create(LFDatabase p0, string p1)
        {
            throw new System.NotSupportedException("LFTag.Create is not kept by the repository store stand-in.");
        }
        public string Description { get; set; }
        public void Update()
        {
            throw new System.NotSupportedException("LFTag.Update is not kept by the repository store stand-in.");
        }
        public string WatermarkText { get; set; }
        public bool IsSecure { get; set; }
    }
}
