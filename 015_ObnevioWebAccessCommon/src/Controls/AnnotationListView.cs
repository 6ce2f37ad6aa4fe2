/*
 * Hosts an annotation list that is built in the browser. The control renders a container panel and
 * a literal for optional script tags. On full page requests it registers a startup script that
 * creates an Obnevio.AnnotationListView over the container once dojo has loaded; on callback
 * requests it clears the literal and registers nothing.
 */
using System;
using System.Text;
using LFSO91Lib;
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common.Controls
{
    [System.Web.UI.ToolboxData("<{0}:AnnotationListView runat=server></{0}:AnnotationListView>")]
    [System.ComponentModel.DefaultProperty("Text")]
    public class AnnotationListView : System.Web.UI.WebControls.WebControl, System.Web.UI.INamingContainer
    {
        #region member vars

        protected System.Web.UI.WebControls.Panel m_containerDiv;

        protected System.Web.UI.LiteralControl m_scriptLoader;
        /// <summary>
        /// This is the body of the per-instance callback wrapper, and LoadCallbackFunc supplies the
        /// default bridge only while it is still null.
        /// </summary>
        protected string m_callbackFunc;
        #endregion

        #region public properties

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue(true)]
        public bool AutoLoadJavascript
        {
            // The value is read from the ViewState key "SelfLoadJavascript". When unset it is
            // true, so script tags for dojo and wa90.js are emitted by default.
            get
            {
                if (this.ViewState["SelfLoadJavascript"] == null)
                {
                    return true;
                }
                else
                {
                    return (bool)this.ViewState["SelfLoadJavascript"];
                }
            }
            set { this.ViewState["SelfLoadJavascript"] = value; }
        }

        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Data")]
        [System.ComponentModel.DefaultValue("js-src/")]
        public string JavascriptSource
        {
            // OnLoad joins this directly with "dojo/dojo.js" and "comp/wa90.js", so it needs a
            // trailing slash.
            get
            {
                string s = (string)this.ViewState["JavascriptSource"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return "js-src/";
                }
            }
            set { this.ViewState["JavascriptSource"] = value; }
        }
        [System.ComponentModel.Localizable(true)]
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.DefaultValue("")]
        public string ClientOnInitialize
        {
            // Appended verbatim inside the generated Initialize function, after the view object
            // has been stored on waWindow, so it can refer to waWindow.<ClientID>.
            get
            {
                string s = (string)this.ViewState["ClientOnInitialize"];
                if (s != null)
                {
                    return s;
                }
                else
                {
                    return "";
                }
            }
            set { this.ViewState["ClientOnInitialize"] = value; }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Children render in the order they are added here, so the script-loader output follows
        /// the container div. The container's class is set as a raw attribute.
        /// </summary>
        public AnnotationListView()
        {
            m_containerDiv = new System.Web.UI.WebControls.Panel();
            m_containerDiv.ID = "container";
            m_containerDiv.Attributes["class"] = "AnnotationListViewContainer";
            this.Controls.Add(m_containerDiv);

            m_scriptLoader = new System.Web.UI.LiteralControl();
            this.Controls.Add(m_scriptLoader);
        }

        #endregion

        #region methods

        /// <summary>
        /// Defines Initialize_&lt;ClientID&gt; and schedules it with dojo.addOnLoad. When it runs,
        /// it builds the view from the container element and a per-instance callback wrapper,
        /// stores the view as waWindow.&lt;ClientID&gt;, then runs ClientOnInitialize. ClientID
        /// keeps these names distinct when several instances share a page.
        /// </summary>
        public string GetInitializeScript()
        {
            LoadCallbackFunc();
            System.Text.StringBuilder script = new System.Text.StringBuilder();

            script.Append("function Initialize_" + this.ClientID + "() {");
            script.Append("var " + this.ClientID + "_callbackFunc = function(args, callbackReturn, context, callbackError) { " + m_callbackFunc + " };");
            script.AppendFormat("waWindow.{0} = new Obnevio.AnnotationListView(dojo.byId('{1}'), {0}_callbackFunc);", this.ClientID, m_containerDiv.ClientID);
            if (ClientOnInitialize.Length > 0)
            {
                script.Append(ClientOnInitialize);
            }

            script.Append("}");
            script.Append("dojo.addOnLoad(Initialize_" + this.ClientID + ");");

            return script.ToString();

        }

        protected void LoadCallbackFunc()
        {
            // format is designed so each control in page gets called back to use separate js_instance w/ non-colliding ctx
            if (m_callbackFunc == null)
            {
                // The default bridge forwards the wrapper's this and arguments to
                // Obnevio.AnnotationListView.prototype.callback_bridgeFunc.
                m_callbackFunc = "Obnevio.AnnotationListView.prototype.callback_bridgeFunc.apply(this, arguments);";
            }

        }

        #endregion


        #region renders, load, init
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Callback requests stop here, with the loader emptied and no initialize script built
            // or registered, so only full page requests create the client view.
            if (this.Page.IsCallback)
            {
                m_scriptLoader.Text = "";
                return;
            }

            // Register WA client script block
            string scriptText = GetInitializeScript();

            if (AutoLoadJavascript)
            {
                System.Text.StringBuilder tmp = new System.Text.StringBuilder();
                
                tmp.AppendFormat("<script type='text/javascript' src='{0}dojo/dojo.js' djConfig='parseOnLoad: true'></script>", JavascriptSource);
                tmp.AppendFormat("<script type='text/javascript' src='{0}comp/wa90.js'></script>", JavascriptSource);
                this.m_scriptLoader.Text = tmp.ToString();
            }
            else
            {
                this.m_scriptLoader.Text = "";
            }

            System.Web.UI.ClientScriptManager cs = Page.ClientScript;
            // The script is keyed by ClientID plus "Initialize", so each instance registers its
            // own block and a repeat registration is ignored; passing true wraps it in script
            // tags.
            cs.RegisterStartupScript(this.GetType(), this.ClientID + "Initialize", scriptText, true);
        }

        /// <summary>
        /// Sizes the container panel to the control's Height and Width, then renders the children
        /// in Controls order.
        /// </summary>
        protected override void RenderContents(System.Web.UI.HtmlTextWriter output)
        {
            this.m_containerDiv.Height = this.Height;
            this.m_containerDiv.Width = this.Width;

            foreach (System.Web.UI.Control c in this.Controls)
            {
                c.RenderControl(output);
            }

        }
        #endregion
    }
}
