/*
 * Code-behind for a progress bar user control. It holds the bar's size, colours and display mode
 * as settable properties with defaults. On load it picks the horizontal side the bar starts from,
 * based on the localized text direction. The two direction fields are protected so the control's
 * markup can read them. OnLoad does not touch the properties, so values the hosting page assigns
 * keep their effect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.Common;

public class ProgressBar : System.Web.UI.UserControl
{
    protected string hDirection;
    protected string opposite_hDirection;

    #region Fields
    private int m_width = 300;
    private int m_height = 16;
    private int m_textheight = 15;
    /// <summary>
    /// The colour fields hold CSS colour strings, either a named colour or an rgb() triple as in
    /// the text colour default.
    /// </summary>
    private string m_backgroundColor = "grey";
    private string m_foregroundColor = "blue";
    private string m_textColor = "rgb(240, 255, 255)";
    private string m_displayMode = "";
    #endregion

    #region Properties
    public string DisplayMode 
    {
        get { return m_displayMode; }
        set { m_displayMode = value; }
    }
    public int Width
    {
        get { return m_width; }
        set { m_width = value; }
    }
    public int Height
    {
        get { return m_height; }
        set { m_height = value; }
    }
    public int TextHeight
    {
        get { return m_textheight; }
        set { m_textheight = value; }
    }
    public string BackgroundColor
    {
        get { return m_backgroundColor; }
        set { m_backgroundColor = value; }
    }
    public string ForegroundColor
    {
        set { m_foregroundColor = value; }
        get { return m_foregroundColor; }
    }
    public string TextColor
    {
        get { return m_textColor; }
        set { m_textColor = value; }
    }
    #endregion

    #region Event handlers
    protected override void OnLoad(EventArgs e)
    {
        try
        {
            base.OnLoad(e);

            // The string table's "_DIRECTION" entry decides the layout. Exactly "rtl" makes the
            // bar start from the right with the opposite side on the left. Any other value gives
            // the left-to-right pair.
            if (Obnevio.WebAccess.Resources.StringTable.GetString("_DIRECTION") == "rtl")
            {
                this.hDirection = "right";
                this.opposite_hDirection = "left";
            }
            else
            {
                this.hDirection = "left";
                this.opposite_hDirection = "right";
            }
        }
        catch (Exception ex)
        {
            Logger.LogImportantException(ex);
            throw;
        }
    }
    #endregion
}
