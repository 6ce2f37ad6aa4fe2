/*
 * Fills the dialog's ReplaceReportList select with the reports the current user can write to. It
 * also binds the dialog's client show and close events to handlers named after this control's
 * client ID.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using ComponentArt.Web.UI;
using System.Data.SqlClient;
using System.Web.Script.Serialization;

namespace WebAuditReport
{
    public partial class ReportInfoDlg : System.Web.UI.UserControl
    {
        protected ComponentArt.Web.UI.Dialog DialogReportInfo;
        protected HtmlSelect ReplaceReportList;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The handlers are resolved as members of an object named by this control's ClientID,
            // so each instance of the control binds to its own onShow and onClose.
            DialogReportInfo.ClientEvents.OnShow = new ClientEvent(this.ClientID + "." + "onShow");
            DialogReportInfo.ClientEvents.OnClose = new ClientEvent(this.ClientID + "." + "onClose");

            // Filling is skipped when the list already has items, so a repeated load does not add
            // every report a second time.
            if (ReplaceReportList.Items.Count == 0)
            {
                string username = AuditCommon.Authentication.Identity.GetUserName(HttpContext.Current);
                var dbreports = ReportManager.GetWriteableReports(username);

                var serializer = new JavaScriptSerializer();
                foreach (var dbreport in dbreports)
                {
                    String name = dbreport.name;
                    bool shared = dbreport.shared;
                    // Each option shows the report name, and its value is a JSON object with name
                    // and shared, for example {"name":"Q1","shared":true}, for client script to
                    // read.
                    ListItem item = new ListItem(name, serializer.Serialize(new ReportInfo{
                        name = name, shared = shared
                    }));
                    ReplaceReportList.Items.Add(item);
                }
            }
        }
        
        [Serializable()]
        class ReportInfo {
            public String name { get; set; }
            public bool shared { get; set; }
        }
    }
}
