// Stand-in for the ComponentArt web controls: the client-side handlers of a grid.
namespace ComponentArt.Web.UI
{
    public partial class GridClientEvents
    {
        public ClientEvent ItemBeforeCheckChange { get; set; }
    }
}
