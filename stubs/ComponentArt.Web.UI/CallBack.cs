// Stand-in for the ComponentArt web controls: a panel whose content the page rebuilds on a callback, a POST with the field Cart_<ClientID>_Callback and its Cart_<ClientID>_Callback_Param values.
using System;
using System.IO;
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    [ParseChildren(false)]
    public partial class CallBack : Control
    {
        public delegate void CallbackEventHandler(object sender, CallBackEventArgs e);

        public event CallbackEventHandler Callback;

        public CallBack()
        {
            ClientEvents = new CallBackClientEvents();
        }

        public CallBackClientEvents ClientEvents { get; private set; }

        public string ClientObjectId
        {
            get { return ClientID; }
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Page.LoadComplete += RaiseCallback;
        }

        /// <summary>Answers a callback with what the handlers write, in place of the page.</summary>
        private void RaiseCallback(object sender, EventArgs e)
        {
            string field = "Cart_" + ClientID + "_Callback";
            if (Page.Request.Form[field] == null) return;
            var text = new StringWriter();
            var output = new HtmlTextWriter(text);
            if (Callback != null)
                Callback(this, new CallBackEventArgs(Page.Request.Form.GetValues(field + "_Param") ?? new string[0], output));
            output.Flush();
            Page.Response.Clear();
            Page.Response.Write(text.ToString());
            Page.Response.End();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<div id=\"" + ClientID + "\">");
            base.Render(writer);
            writer.Write("</div>");
        }
    }
}
