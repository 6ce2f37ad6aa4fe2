// Stand-in for the ComponentArt web controls: a dialog's title, width, content and client templates.
using System.Collections.Generic;
using System.Web.UI.WebControls;

namespace ComponentArt.Web.UI
{
    public partial class Dialog
    {
        private DialogContent m_content;
        private readonly DialogClientEvents m_clientEvents = new DialogClientEvents();

        public DialogClientEvents ClientEvents
        {
            get { return m_clientEvents; }
        }
        private readonly List<ClientTemplate> m_clientTemplates = new List<ClientTemplate>();

        public string Title { get; set; }
        public Unit Width { get; set; }
        public string HeaderClientTemplateId { get; set; }
        public string FooterClientTemplateId { get; set; }

        public List<ClientTemplate> ClientTemplates
        {
            get { return m_clientTemplates; }
        }

        /// <summary>Setting the content shows it in the dialog.</summary>
        public DialogContent Content
        {
            get { return m_content; }
            set
            {
                if (m_content != null) Controls.Remove(m_content);
                m_content = value;
                if (value != null) Controls.Add(value);
            }
        }
    }
}
