// Stand-in for the ComponentArt web controls: the parameters of a callback and the writer of its answer.
using System;
using System.Web.UI;

namespace ComponentArt.Web.UI
{
    public partial class CallBackEventArgs : EventArgs
    {
        public CallBackEventArgs(string[] parameters, HtmlTextWriter output)
        {
            Parameters = parameters;
            Output = output;
        }

        public string[] Parameters { get; private set; }
        public HtmlTextWriter Output { get; private set; }

        public string Parameter
        {
            get { return Parameters.Length > 0 ? Parameters[0] : null; }
        }
    }
}
