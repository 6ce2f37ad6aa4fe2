// Stand-in for the ComponentArt web controls: the client-side handlers of a callback.
namespace ComponentArt.Web.UI
{
    public partial class CallBackClientEvents
    {
        public ClientEvent BeforeCallback { get; set; }
        public ClientEvent CallbackComplete { get; set; }
    }
}
