// Stand-in for the ComponentArt web controls: a dialog's header and footer (shown around its content) and its layout settings (kept for the client script).
namespace ComponentArt.Web.UI
{
    public partial class Dialog
    {
        private DialogContent m_header;
        private DialogContent m_footer;

        public DialogAlignType Alignment { get; set; }
        public bool AllowDrag { get; set; }
        public bool AllowResize { get; set; }
        public string ContentCssClass { get; set; }

        /// <summary>Shown before the content.</summary>
        public DialogContent Header
        {
            get { return m_header; }
            set
            {
                if (m_header != null) Controls.Remove(m_header);
                m_header = value;
                if (value != null) Controls.AddAt(0, value);
            }
        }

        /// <summary>Shown after the content.</summary>
        public DialogContent Footer
        {
            get { return m_footer; }
            set
            {
                if (m_footer != null) Controls.Remove(m_footer);
                m_footer = value;
                if (value != null) Controls.Add(value);
            }
        }
    }
}
