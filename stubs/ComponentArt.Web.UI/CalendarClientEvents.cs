// Stand-in for the ComponentArt web controls: the client-side handlers of a calendar.
namespace ComponentArt.Web.UI
{
    public partial class CalendarClientEvents
    {
        public ClientEvent SelectionChanged { get; set; }
        public ClientEvent Load { get; set; }
    }
}
