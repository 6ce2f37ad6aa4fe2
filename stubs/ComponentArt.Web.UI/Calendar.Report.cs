// Stand-in for the ComponentArt web controls: the culture (LCID) a calendar formats its dates in (kept; the date input is the browser's).
namespace ComponentArt.Web.UI
{
    public partial class Calendar
    {
        public int CultureId { get; set; }
    }
}
