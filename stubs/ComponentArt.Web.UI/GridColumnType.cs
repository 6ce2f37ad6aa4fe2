// Stand-in for the ComponentArt web controls: how a grid column shows its values.
namespace ComponentArt.Web.UI
{
    public enum GridColumnType
    {
        Default,
        CheckBox,
    }
}
