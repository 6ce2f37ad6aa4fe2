using System;
using System.Web.UI;
using ComponentArt.Web.UI;


namespace Obnevio
{
    /// <summary>
    /// A subclass of ComponentArt's Dialog class. It allows the use of
    /// customized templates for the Header, Content, and Footers.
    /// </summary>
    public class DialogEx : ComponentArt.Web.UI.Dialog
    {
        // The path to use for locating the templates
        private string m_TemplatePath = "~/Dlg_Templates";

        /// <summary>
        /// Null or empty means no skin, and OnLoad then loads no templates at all.
        /// </summary>
        private string m_Skin;
        private string m_ContentTemplateId;

        // The Content portion of the Dialog (if exists)
        private DialogExContent ContentEx;

        /// <summary>
        /// Gets or sets the path to where the templates are (without a trailing /)
        /// </summary>
        public string TemplatePath
        {
            get { return m_TemplatePath; }
            set { m_TemplatePath = value; }
        }

        /// <summary>
        /// The name of the skin to use for retrieving templates. (the corresponding directory in the TemplatePath).
        /// The skin is applied when the dialog loads.
        /// </summary>
        public string Skin
        {
            get { return m_Skin; }
            set { m_Skin = value; }
        }

        /// <summary>
        /// the id of the contentTemplate to use
        /// </summary>
        public string ContentTemplateId
        {
            get { return m_ContentTemplateId; }
            set { m_ContentTemplateId = value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (m_Skin != null && m_Skin.Length > 0)
            {
                if (ContentEx == null)  // this should be true only on the FIRST request (ie after server load but before viewstate takes over)
                {
                    // This runs before base.OnLoad, so the base dialog already has the added
                    // templates and content during its own load.
                    ApplySkin(Skin);
                }
            }
            base.OnLoad(e);
        }

        /// <summary>
        /// Load all the relevant templates based on the skin and template names
        /// </summary>
        /// <param name="skin">name of the subdirectory contatining the templates</param>
        /// <returns>always true</returns>
        private bool ApplySkin(string skin)
        {
            // set defaults, if these property isn't set (ie when setting Skin before setting names)
            if (ContentTemplateId == null || ContentTemplateId.Length == 0)
                ContentTemplateId = "DlgContent";
            if (HeaderClientTemplateId == null || HeaderClientTemplateId.Length == 0)
                HeaderClientTemplateId = "DlgHeader";
            if (FooterClientTemplateId == null || FooterClientTemplateId.Length == 0)
                FooterClientTemplateId = "DlgFooter";

            // only attempt setting the ContentTemplateId if it has been defined, AND hasn't already been set
            if (ContentTemplateId != null && ContentTemplateId.Length > 0 && this.FindTemplate(ContentTemplateId) == -1)
            {
                ContentEx = new DialogExContent();
                // With the defaults and Skin "Gray" this gives
                // "~/Dlg_Templates/Gray/DlgContent.ascx". A TemplatePath ending in "/" would
                // produce "//" in the path.
                string path = m_TemplatePath + "/" + Skin + "/" + ContentTemplateId + ".ascx";
                // AttachDialog reads this dialog's ContentTemplateId and its current Content, so
                // it must run before Content is replaced on the next line.
                ContentEx.AttachDialog(this, Page.LoadTemplate(path));
                this.Content = ContentEx;
            }

            // only attempt setting the HeaderTemplate if it has been defined, AND hasn't already been set
            if (HeaderClientTemplateId != null && HeaderClientTemplateId.Length > 0 && this.FindTemplate(HeaderClientTemplateId) == -1)
            {
                string path = m_TemplatePath + "/" + Skin + "/" + HeaderClientTemplateId + ".ascx";
                DynClientTemplate headerTemplate = new DynClientTemplate();
                // Setting Template renders the .ascx into Text right away, so AttachToDialog then
                // resolves variables in the rendered markup.
                headerTemplate.Template = Page.LoadTemplate(path);
                headerTemplate.ID = HeaderClientTemplateId;
                // This adds the template to ClientTemplates, where FindTemplate sees it, so the
                // same id is not attached twice.
                headerTemplate.AttachToDialog(this);
            }

            // only attempt setting the FooterTemplate if it has been defined, AND hasn't already been set
            if (FooterClientTemplateId != null && FooterClientTemplateId.Length > 0 && this.FindTemplate(FooterClientTemplateId) == -1)
            {
                string path = m_TemplatePath + "/" + Skin + "/" + FooterClientTemplateId + ".ascx";
                DynClientTemplate footerTemplate = new DynClientTemplate();
                footerTemplate.Template = Page.LoadTemplate(path);
                footerTemplate.ID = FooterClientTemplateId;
                footerTemplate.AttachToDialog(this);
            }

            return true;
        }


        /// <summary>
        /// Find the template with a given id
        /// </summary>
        /// <param name="id">the template to find </param>
        /// <returns>the index of the template, or -1 if not found</returns>
        private int FindTemplate(string id)
        {
            for (int i = 0; i < this.ClientTemplates.Count; i++)
            {
                ClientTemplate template = this.ClientTemplates[i];
                // This is a case-sensitive ordinal match. A template whose ID is null throws here.
                if (template.ID.Equals(id))
                    return i;
            }
            return -1;
        }


        /// <summary>
        /// Resolve all the variables to the their value
        /// </summary>
        public string ResolveVariables(string TextWithVars)
        {
            // Tokens are replaced as plain text. For example, "#TITLE# (#WIDTH#)" with Title
            // "Report" and a width of 300px becomes "Report (300px)". A null Title or ID removes
            // its token.
            string ret = TextWithVars.Replace("#TITLE#", this.Title);
            ret = ret.Replace("#WIDTH#", this.Width.ToString());
            ret = ret.Replace("#DIALOG_ID#", this.ID);
            return ret;
        }
    }

    /// <summary>
    /// A customized DialogContent with preprocessing of dynamic content in the template
    /// </summary>
    public class DialogExContent : ComponentArt.Web.UI.DialogContent
    {

        /// <summary>
        /// The html BEFORE the #CONTENT# placeholder.
        ///  DO NOT MODIFY THIS! Otherwise changes will be overwritten by the content of the template.
        /// </summary>
        public string Prelude
        {
            // Set only by InitPreludeCoda. It stays null when the template has no #CONTENT# tag.
            get { return m_Prelude; }
            set { m_Prelude = value; }
        }
        private string m_Prelude;

        /// <summary>
        /// The html AFTER the #CONTENT# placeholder.
        /// DO NOT MODIFY THIS! Otherwise changes will be overwritten by the content of the template.
        /// </summary>
        public string Coda
        {
            get { return m_Coda; }
            set { m_Coda = value; }
        }
        private string m_Coda;

        /// <summary>
        /// The original Dialog Content
        /// </summary>
        private ComponentArt.Web.UI.DialogContent KernelContent;


        /// <summary>
        /// Attach this content object to the given template and dialog object.
        /// This will setup the Template object correctly with variables resolved,
        /// attach the Template object to this object and split the Template into
        /// Prelude, Content, and Coda sections.
        /// </summary>
        public void AttachDialog(DialogEx dlg, ITemplate t)
        {
            // Setting Template renders the .ascx immediately, so Text below already holds the
            // markup to resolve and split.
            contentTemplate.Template = t;
            contentTemplate.ID = dlg.ContentTemplateId;
            // Variables are resolved before splitting, so Prelude and Coda both carry the resolved
            // values.
            contentTemplate.Text = dlg.ResolveVariables(contentTemplate.Text);
            InitPreludeCoda();
            // The previous content is kept as a child and rendered between Prelude and Coda.
            this.KernelContent = dlg.Content; // this should still be null but just in case we back up the existing content
            if (KernelContent != null)
                this.Controls.Add(KernelContent); // attach the original content as is to this container
        }

        /// <summary>
        /// Split the content of the template so that we have a Prelude and Coda section
        /// </summary>
        private void InitPreludeCoda()
        {
            string ContentTag = "#CONTENT#";
            // Only the first #CONTENT# counts, and any later one stays in Coda as text. For
            // example, "<div>#CONTENT#</div>" gives Prelude "<div>" and Coda "</div>". Without the
            // tag, nothing from the template is rendered.
            int i = contentTemplate.Text.IndexOf(ContentTag);
            if (i != -1)
            {
                this.Prelude = contentTemplate.Text.Substring(0, i);
                this.Coda = contentTemplate.Text.Substring(i + ContentTag.Length);
            }
        }

        /// <summary>
        /// Overriden render method to place the kernel content sandwiched between Prelude and Coda
        /// </summary>
        public override void RenderControl(HtmlTextWriter writer)
        {
            // Only Prelude, KernelContent and Coda are written. Other child controls are not
            // rendered by this override.
            writer.Write(Prelude);
            if (KernelContent != null)
            {
                KernelContent.RenderControl(writer);
            }
            writer.Write(Coda);
        }

        private DynClientTemplate contentTemplate = new DynClientTemplate();

    }
}
