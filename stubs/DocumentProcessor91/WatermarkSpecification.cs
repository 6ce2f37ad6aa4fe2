// Stand-in for the older document engine (DocumentProcessor91): the WatermarkSpecification object with the members that 015 calls
namespace DocumentProcessor91
{
    public partial class WatermarkSpecification
    {
    }
}
