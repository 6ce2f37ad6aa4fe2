/*
 * Progress bar user control whose server side only holds display settings: width, height, text
 * height, background, foreground and text colours, and a display mode. Page_Load does nothing; the
 * properties are plain stored values that the control's markup or script can read. Defaults are
 * 300 by 30 with text height 15, a grey background, a blue foreground and the colour string
 * "rgb(240, 255, 255)" for text.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebAuditConfig
{
	public class ProgressBar: System.Web.UI.UserControl
	{
        private int m_width = 300;
        public int Width
        {
            set { m_width = value; }
            get { return m_width; }
        }
        private int m_height = 30;
        public int Height
        {
            set { m_height = value; }
            get { return m_height; }
        }
        private int m_textheight = 15;
        public int TextHeight
        {
            set { m_textheight = value; }
            get { return m_textheight; }
        }
        private string m_backgroundColor = "grey";
        public string BackgroundColor
        {
            set { m_backgroundColor = value; }
            get { return m_backgroundColor; }
        }
        private string m_foregroundColor = "blue";
        public string ForegroundColor
        {
            set { m_foregroundColor = value; }
            get { return m_foregroundColor; }
        }
        private string m_textColor = "rgb(240, 255, 255)";
        public string TextColor
        {
            set { m_textColor = value; }
            get { return m_textColor; }
        }
        /// <summary>
        /// DisplayMode defaults to an empty string, and no value has a meaning in this code.
        /// </summary>
        private string m_displayMode = "";
        public string DisplayMode
        {
            set { m_displayMode = value; }
            get { return m_displayMode; }
        }
    
		protected void Page_Load(object sender, System.EventArgs e)
		{

		}
	}
}
