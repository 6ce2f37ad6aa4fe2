// Stand-in for the ComponentArt web controls: text alignment of a grid column.
namespace ComponentArt.Web.UI
{
    public enum TextAlign
    {
        Left,
        Center,
        Right,
    }
}
