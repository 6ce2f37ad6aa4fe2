/*
 * Builds the shared header text for the printable chart and report pages. PrintablePage turns the
 * selected events and the in-use query criteria from the AuditPage parameters into readable
 * strings. PrintableChart renders chart images passed in the query string and fills labels with
 * generation time, time zone, available data ranges, events and criteria. PrintableReport in the
 * next file reuses the same two helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using WebAuditReport;
using ComponentArt.Web.UI;
using AuditRemoting;
using WebAuditReport.TimezoneConverter;
using WebAuditReport.ChartControl;

namespace WebAuditReport
{
    public class PrintablePage : AuditPage
    {

        /// <summary>
        /// Returns the selected event names joined by commas with no spaces, or the localized "all
        /// events" text when none are selected.
        /// </summary>
        protected String GetEventList()
        {
            StringBuilder sb = new StringBuilder();
            AuditPage page = this.Page as AuditPage;

            // Build the list of events that are selected
            foreach (EventTypeInfo ti in page.param.options.GetAllSelectedEvents())
            {
                if (sb.Length == 0)
                    sb.Append(ti.name);
                else
                    sb.Append("," + ti.name);
            }

            // Add All when nothing is selected
            if (sb.Length == 0)
                sb.Append(lString.localize("ALL_EVENTS"));
            return sb.ToString();
        }


        /// <summary>
        /// Produces one line of plain text, despite the name. Each in-use criterion set contributes
        /// its field name. Each in-use criterion then adds its localized name and its operands
        /// joined by " , ". Sets are separated by ", ", so a result could read "Date is 1/1/2020 to
        /// 1/2/2020, Event type equals 5".
        /// </summary>
        protected string GetCriteriaHTMLTable()
        {

            AuditPage page = (AuditPage)Page;

            StringBuilder sb = new StringBuilder();
            
            List<User> allSelectedUsers = page.param.selectedUsers;
            List<User> allFilteredUsers = page.param.filteredUsers;

            foreach (CriterionSet cset in page.param.criteria.csets)
            {
                if (cset.isInUse())
                {
                    if (sb.Length > 0)
                        sb.Append(", ");
                    var visualName = cset.FieldName;
                    sb.Append(visualName);
                    foreach (Criterion crit in cset)
                    {
                        if (crit.InUse)
                        {
                            var critName = lString.localize(crit.Name);
                            sb.Append(" " + critName + " ");

                            // For a trustee LIKE criterion, the selected user names are appended
                            // directly after each other with no separator. The UNLIKE case below
                            // does the same with the filtered users.
                            if (cset.FieldID == Global.TrusteeCol && crit.CriterionType == CriterionType.LIKE_TRUSTEE)
                            {
                                if (page.param.selectedUsers.Count != 0)
                                {
                                    var visualUsers = string.Empty;
                                    foreach (var user in allSelectedUsers)
                                    {
                                        visualUsers += user.name;
                                    }
                                    sb.Append(visualUsers);
                                }
                            }

                            if (cset.FieldID == Global.TrusteeCol && crit.CriterionType == CriterionType.UNLIKE_TRUSTEE)
                            {
                                if(page.param.filteredUsers.Count != 0)
                                {
                                    var visualUsers = string.Empty;
                                    foreach (var user in allFilteredUsers)
                                    {
                                        visualUsers += user.name;
                                    }
                                    sb.Append(visualUsers);
                                }
                            }

                            var visualResult = string.Empty;
                            foreach (Operand op in crit.Operands)
                            {
                                String toPrint = op.val;
                                if (cset.FieldType == DataFieldType.DATETIME)
                                {
                                    // Date operands hold a serialized interval. Both ends are
                                    // converted from UTC to the report's display time zone.
                                    Interval i = Interval.Deserialize(op.val);
                                    toPrint = string.Format("{0} to {1}", TimeZoneHelper.ConvertUTCToDisplay(page.param.TimezoneSettings, i.start), TimeZoneHelper.ConvertUTCToDisplay(page.param.TimezoneSettings, i.end));
                                }
                                else if (cset.FieldID == "annot_type")
                                {
                                    // Annotation type operands are stored as integers and shown by
                                    // their type name. A non-numeric value would throw here.
                                    toPrint = AnnotationTypeUtil.AnnotationTypeToString(Convert.ToInt32(toPrint));
                                }
                                if (string.IsNullOrEmpty(visualResult))
                                {
                                    visualResult = toPrint;
                                }
                                else
                                {
                                    visualResult = visualResult + " , " + toPrint;
                                }
                            }
                            sb.Append(visualResult);
                        }
                    }
                }
            }            

            // The whole text is HTML-encoded once here, so field names, user names and values are
            // shown literally in the Literal and on the printed page.
            return Server.HtmlEncode(sb.ToString());
        }
    }
}

namespace WebAuditReport
{   
    /// <summary>
    /// Printable view of the chart plus the report header information.
    /// </summary>
    public class PrintableChart : PrintablePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Label ReportHeadingLabel;
        protected System.Web.UI.WebControls.Label IncludedDataLabel;
        protected System.Web.UI.WebControls.Literal EventList;
        protected System.Web.UI.WebControls.Literal CriteriaTable;
        protected WebAuditReport.ChartControl.ChartControl Chart;

        protected void Page_Load(object sender, EventArgs e)
        {            
            List<String> pngs = new List<string>();
            // Reads p0, p1 and so on, one for each query-string key. A key count that is higher
            // than the number of "p" entries adds null entries to the array.
            for (int i = 0; i < Request.QueryString.Keys.Count; i++)
            {
                pngs.Add(Request.QueryString["p" + i]);
            }
            
            Chart.RenderChart(pngs.ToArray());

            // The generation time is the current UTC time, converted to the report's time zone and
            // shown as a short time only.
            ReportHeadingLabel.Text = string.Format(Resources.LocalizeStrings.REPORT_GEN_TIME, TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, System.DateTime.UtcNow).ToShortTimeString()) +
                "  " + string.Format(Resources.LocalizeStrings.REPORT_TIMEZONE, TimeZoneHelper.GetTZDisplayString(param.TimezoneSettings)) + "<br/>";

            // The data summary may contain &nbsp;, which is turned into plain spaces for print.
            IncludedDataLabel.Text = string.Format(Resources.LocalizeStrings.AVAILABLE_AUDIT_DATA, QueryableDataCtrl.QueryableDataCtrl.GetQuerableItemsAsString((AuditPage)Page).Replace("&nbsp;", " ")) + "<br/>";

            EventList.Text = GetEventList();
            CriteriaTable.Text = GetCriteriaHTMLTable();
        } 
    }
}
