// Stand-in for the ComponentArt web controls: the name of a client-side handler.
namespace ComponentArt.Web.UI
{
    public partial class ClientEvent
    {
        public ClientEvent(string handlerName)
        {
            HandlerName = handlerName;
        }

        public string HandlerName { get; private set; }
    }
}
