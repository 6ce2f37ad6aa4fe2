// Stand-in for the ComponentArt web controls: a client-side template (kept, not run: there is no client script).
namespace ComponentArt.Web.UI
{
    public partial class ClientTemplate
    {
        public string ID { get; set; }
        public string Text { get; set; }
    }
}
