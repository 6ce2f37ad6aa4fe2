/*
 * Exposes a dialog's client object id to hosting pages and holds the names of client-side handlers
 * to run on select and on cancel.
 */
using System;

namespace WebAuditConfig
{
  public partial class ServerFolderDialog : System.Web.UI.UserControl
  {
    private string m_clientOnCancel;
    private string m_clientOnSelect;

    public string DialogClientObjectId
    {
      get { return Dialog1.ClientObjectId; }
    }

    public string clientOnSelect
    {
      get { return m_clientOnSelect; }
      set { m_clientOnSelect = value; }
    }

    public string clientOnCancel
    {
      get { return m_clientOnCancel; }
      set { m_clientOnCancel = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    { }
  }
}
