// Stand-in for the ComponentArt web controls: how a calendar pops up.
namespace ComponentArt.Web.UI
{
    public enum CalendarPopUpType
    {
        None,
        Custom,
    }
}
