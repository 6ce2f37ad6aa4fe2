// Stand-in for the ComponentArt web controls: the look of a tab.
namespace ComponentArt.Web.UI
{
    public partial class ItemLook
    {
        public string LeftIconUrl { get; set; }
        public string RightIconUrl { get; set; }
        public string HoverLeftIconUrl { get; set; }
        public string HoverRightIconUrl { get; set; }
    }
}
