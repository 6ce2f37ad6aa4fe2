// Stand-in for the older document engine (DocumentProcessor91): the WatermarkSpecificationClass object with the members that 015 calls
namespace DocumentProcessor91
{
    public partial class WatermarkSpecificationClass : WatermarkSpecification
    {
        public object Text { get; set; }
        public object XPosition { get; set; }
        public object YPosition { get; set; }
        public object Rotation { get; set; }
        public object Span { get; set; }
        public int HeaderScale { get; set; }
        public string HeaderText { get; set; }
        public int FooterScale { get; set; }
        public string FooterText { get; set; }
        public void InitializeFromGroupWatermark(string p0, LFSO91Lib.LFDatabase p1)
        {
            throw new System.NotSupportedException("WatermarkSpecificationClass.InitializeFromGroupWatermark is not kept by the repository store stand-in.");
        }
        public void InitializeFromTag(LFSO91Lib.LFTag p0)
        {
            throw new System.NotSupportedException("WatermarkSpecificationClass.InitializeFromTag is not kept by the repository store stand-in.");
        }
    }
}
