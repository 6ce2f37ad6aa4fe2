/*
 * Renders a styled container div for a client-side thumbnail viewer. On ordinary requests it also
 * emits the script tags and a startup initializer that create the viewer object on waWindow.
 * OnLoad does all of the script work and skips it for callback requests; RenderContents only sizes
 * the container and writes the children.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common.Controls
{
    [DefaultProperty("Text"),
     ToolboxData("<{0}:ThumbnailControl runat=server></{0}:ThumbnailControl>")]
    public class ThumbnailControl : WebControl, INamingContainer
    {
        protected Panel m_containerDiv;
        protected LiteralControl m_scriptLoader;
        protected string m_callbackFunc;

        public ThumbnailControl() : base()
        {
            m_containerDiv = new Panel();
            m_containerDiv.ID = "container";
            // The CSS class ThumbnailContainer lets page styles target the div.
            m_containerDiv.Attributes["class"] = "ThumbnailContainer";
            this.Controls.Add(m_containerDiv);
            m_scriptLoader = new LiteralControl();
            this.Controls.Add(m_scriptLoader);
        }

        [Category("Data"), Localizable(true),Bindable(true)]
        [DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            get
            {
                // The ViewState key is SelfLoadJavascript; a missing entry means true.
                if (ViewState["SelfLoadJavascript"] == null)
                    return true;
                return (bool)ViewState["SelfLoadJavascript"];
            }
            set
            {
                ViewState["SelfLoadJavascript"] = value;
            }
        }

        
        [Localizable(true),
        Bindable(true),
        Category("Data"),
        DefaultValue("js-src/")]
        public string JavascriptSource
        {
            get
            {
                string s = (string)ViewState["JavascriptSource"];
                if (s != null)
                {
                    return s;
                }
                else
                    return "js-src/";
            }
            set
            {
                ViewState["JavascriptSource"] = value;
            }
        }

         [Bindable(true),
         Category("Behavior"),
         DefaultValue(""),
         Localizable(true)]
        public string ClientOnInitialize
        {
            get
            {
                string s = (string)ViewState["ClientOnInitialize"];
                if (s != null)
                    return s;
                else
                    return "";
            }
            set
            {
                ViewState["ClientOnInitialize"] = value;
            }
        }

        /// <summary>
        /// Creates the viewer from only the container element and the callback wrapper, then
        /// appends any ClientOnInitialize script. All of it sits inside an Initialize_ function run
        /// through dojo.addOnLoad.
        /// </summary>
        public string GetInitializeScript()
        {
            LoadCallbackFunc();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("function Initialize_"+this.ClientID+"() {");
            sb.Append("var "+this.ClientID+"_callbackFunc = function(args, callbackReturn, context, callbackError) { "+ m_callbackFunc +" };");
            sb.AppendFormat ("waWindow.{0} = new LF.ThumbnailControl(dojo.byId('{1}'), {0}_callbackFunc);",this.ClientID, this.m_containerDiv.ClientID);

            if (ClientOnInitialize.Length > 0)
            {
                sb.Append(ClientOnInitialize);
            }
            sb.Append("}");
            sb.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");
            return sb.ToString();
        }

        protected void LoadCallbackFunc()
        {
            if (m_callbackFunc == null)
            {
                // Passes this and all arguments on to the prototype's callback_bridgeFunc.
                m_callbackFunc = "LF.ThumbnailControl.prototype.callback_bridgeFunc.apply(this, arguments);";
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // During a client callback the script literal is cleared and nothing is registered, so
            // the response carries no script tags or initializer.
            if (Page.IsCallback)
            {
                m_scriptLoader.Text = "";
                return;
            }

            // Built during OnLoad, so changes made to ClientOnInitialize later in the page
            // lifecycle are not in the script.
            string initScript = GetInitializeScript();
            if (AutoLoadJavascript)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // JavascriptSource is prefixed directly, so the default js-src/ yields
                // js-src/dojo/dojo.js and js-src/comp/wa90.js.
                sb.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>", JavascriptSource);
                sb.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>", JavascriptSource);
                m_scriptLoader.Text = sb.ToString();
            }
            else
            {
                m_scriptLoader.Text = "";
            }
            ClientScriptManager cs = Page.ClientScript;
            // The type plus ClientID key keeps one registration per instance, and true makes the
            // framework add the script tags.
            cs.RegisterStartupScript(this.GetType(), this.ClientID+"Initialize", initScript, true);
        }

        protected override void RenderContents(HtmlTextWriter output)
        {
            // The size goes onto the inner div; the children then render as the container,
            // followed by the scripts.
            if (this.Height != null)
                m_containerDiv.Height = this.Height;

            if (this.Width != null)
                m_containerDiv.Width = this.Width;

            foreach (Control c in this.Controls)
            {
                c.RenderControl(output);
            }

        }
    }
}
