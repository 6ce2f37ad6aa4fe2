using System.Text;
using System.IO;
using System.Web.UI;
using ComponentArt.Web.UI;

namespace Obnevio
{
    /// <summary>
    /// This subclass allows the ClientTemplate to be defined by an ASCX template file (stored as ITemplate)
    /// </summary>
    public class DynClientTemplate : ComponentArt.Web.UI.ClientTemplate
    {


        /// <summary>
        /// The template whose rendered output becomes the text of this client template
        /// </summary>
        public ITemplate Template
        {
            get { return m_Template; }
            set
            {
                m_Template = value;
                // Clearing first stops the output of an earlier template from mixing in when
                // Template is assigned again.
                ctrl.Controls.Clear();
                this.Template.InstantiateIn(ctrl);

                StringBuilder ContentStringBuffer = new StringBuilder();
                string content;
                HtmlTextWriter tw = new HtmlTextWriter(new StringWriter(ContentStringBuffer));
                // The template is rendered once, at assignment. Text does not follow later
                // changes.
                ctrl.RenderControl(tw);
                content = ContentStringBuffer.ToString();
                this.Text = content;
            }
        }
        private ITemplate m_Template;
        private Control ctrl = new Control();


        /// <summary>
        /// Add this object to the given dialog object
        /// </summary>
        /// <param name="parent"></param>
        public void AttachToDialog(DialogEx parent)
        {
            // Variables are resolved in the rendered text, so Template must be set before this
            // call.
            this.Text = parent.ResolveVariables(this.Text);
            parent.ClientTemplates.Add(this);
        }
    }
}
