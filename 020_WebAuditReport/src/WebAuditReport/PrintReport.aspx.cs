/*
 * Writes the whole printable audit report as HTML straight to the response, bypassing the page's
 * normal markup. Page_Load raises the load priority of the selected repository and hooks
 * ResultTable's DataBinding event. CreateChildControls then binds ResultTable, which runs the
 * handler. The handler clears the response, fetches the report rows, orders the columns, writes
 * the header text and the table row by row, and ends the response.
 */
using System;
using System.Collections.Generic;
using System.Data;
using WebAuditReport;
using ComponentArt.Web.UI;
using AuditRemoting;
using WebAuditReport.TimezoneConverter;


namespace WebAuditReport
{
    public class PrintableReport : PrintablePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.WebControls.Table ResultTable;

        protected void Page_Load(object sender, EventArgs e)
        {
            Client.GetLoadPriority().PrioritizeLoad(param.SelAuditRepository);
            // The handler must be attached before ResultTable.DataBind runs, otherwise binding
            // writes nothing and the report does not appear.
            ResultTable.DataBinding += new EventHandler(ResultTable_DataBinding);
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            // Binding here is what triggers the report output, since ResultTable_DataBinding
            // replaces the response.
            ResultTable.DataBind();
        }

        private void ResultTable_DataBinding(object sender, EventArgs e)
        {
            // Clearing discards anything buffered so far, so the response holds only the HTML
            // written below.
            Response.Clear();

            DataTable dtReport = Client.GetPrintableReportObject().GetPrintableReport(param.getRemotableOverallReportParams());
            // A null table stands for an expired session. Response.End stops the request after the
            // timeout message, so the code below does not run.
            if (dtReport == null)
            {
                Response.Write(Resources.LocalizeStrings.SESSION_TIMEOUT);
                Response.End();
            }

            // With a saved column order, fields are added in that order, and selected columns that
            // are missing from the order are left out. Without an order, all selected columns are
            // used as returned.
            List<string> columnOrder = param.columnDisplayState.GetColumnOrder();
            List<DataField> allFields = new List<DataField>();
            if (columnOrder != null)
            {
                foreach (string columnName in columnOrder)
                {
                    foreach (DataField df in param.options.GetAllSelectedColumns(param.columnDisplayState))
                    {
                        if (df.FieldID == columnName)
                        {
                            allFields.Add(df);
                        }
                    }
                }
            }
            else
            {
                allFields = param.options.GetAllSelectedColumns(param.columnDisplayState);
            }                

            Response.Write("<html dir=\"" + lString.htmlDir + "\"><head><title>" + Resources.LocalizeStrings.PRINTABLE_TITLE + "</title>\r\n" +
                                "                            <style type=\"text/css\">\r\n\r\n" +
                                "                            body{\r\n" + 
                                "                                font-family: Arial, Sans-Serif;\r\n" + 
                                "                            }\r\n\r\n" + 
                                "                            td {\r\n" +
                                "\t                            border-top: 1px solid #eee;\r\n" +
                                "\t                            border-bottom: 1px solid #eee;\r\n" + 
                                "                            }\r\n\r\n" + 
                                "                            td:first-of-type {\r\n" + 
                                "\t                            border-left: 1px solid #eee;\r\n" +
                                "                            }\r\n\r\n" + 
                                "                            td:last-of-type {\r\n" + 
                                "\t                            border-right: 1px solid #eee;\r\n" +
                                "                            }\r\n\r\n" +
                                "                            td {\r\n" +
                                "                                padding: 4px 5px;\r\n" +
                                "                            }\r\n\r\n" +
                                "                            tr:first-of-type td {\r\n" +
                                "                                text-align: center;\r\n" +
                                "                                border-right: none;\r\n" +
                                "                                border-top: none;\r\n" +
                                "                                border-left: none;\r\n" +
                                "                            }\r\n\r\n" +
                                "                            </style>\r\n" +
                                "                            </head><body>");

            


            // The localized templates get a trailing space or a line break appended before
            // formatting, and the time zone and data-range lines mirror the labels on the
            // printable chart.
            Response.Write(string.Format(Resources.LocalizeStrings.REPORT_GEN_TIME + " ", TimeZoneHelper.ConvertUTCToDisplay(param.TimezoneSettings, System.DateTime.UtcNow).ToShortTimeString()));
            Response.Write(string.Format(Resources.LocalizeStrings.REPORT_TIMEZONE + "<br/>", TimeZoneHelper.GetTZDisplayString(param.TimezoneSettings)));
            // QueryableDataCtrl's data-range summary may contain &nbsp;, which is replaced with
            // plain spaces here as on the chart page.
            Response.Write(string.Format("<b>"+ Resources.LocalizeStrings.AVAILABLE_AUDIT_DATA + "</b> {0}.<br/>", QueryableDataCtrl.QueryableDataCtrl.GetQuerableItemsAsString((AuditPage)Page).Replace("&nbsp;", " ")));
            Response.Write("<b>" + Resources.LocalizeStrings.SELECTED_EVENTS + ": </b>");            
            Response.Write(GetEventList() +"<br/><br/>");
            Response.Write("<b>" + Resources.LocalizeStrings.QUERY_CRITERIA + ": </b>");
            Response.Write(GetCriteriaHTMLTable());
            Response.Write("<p/><table cellpadding=2 cellspacing=0>");

            /* Generate the header */
            Response.Write("<tr>");
            foreach (var field in allFields)
            {
                // The header and every data row apply the same ContainsColumn check, so header
                // cells and data cells stay aligned.
                if (param.columnDisplayState.ContainsColumn(field.FieldID))
                {                                        
                    // Column titles come from the localization key
                    // "column_property_<FieldID>_name".
                    string visualName = lString.localize("column_property_" + field.FieldID + "_name");
                    Response.Write(string.Format("<td>{0}</td>", Server.HtmlEncode(visualName)));
                }
            }
            Response.Write("</tr>");
             
            /* Loop over the report data and build the table */
            foreach (DataRow row in dtReport.Rows)
            {
                Response.Write("<tr>");
                foreach (DataField field in allFields)
                {
                    if (param.columnDisplayState.ContainsColumn(field.FieldID))
                    {
                        try
                        {
                            string value;
                            if (field != null && field.DisplayFilter != null)
                            {
                                // Authentication sub-type values are formatted with the row's
                                // event_type as well, because the same sub-type number means
                                // different things for different event types.
                                if (field.DisplayFilter.type == DisplayFilterType.AUTH_EVENT_SUBTYPE)
                                {
                                    value = ((AuthenticationEventSubTypeFilter)field.DisplayFilter).FormatForCSVForAuthSubType(param, row[field.FieldID], row["event_type"].ToString()).ToString();
                                }
                                else
                                {
                                    value = field.DisplayFilter.FormatForCSV(param, row[field.FieldID]).ToString();
                                }
                             }
                             else
                             {
                                value = row[field.FieldID].ToString();
                             }
                             // Every cell value is HTML-encoded before it is written.
                             Response.Write(string.Format("<td>{0}</td>", Server.HtmlEncode(value)));
                        }
                        catch (Exception)
                        {
                            // Invalid Column and no Filter
                            Response.Write("<td></td>");
                        }
                    }
                }
                Response.Write("</tr>");
                // Each row is flushed as soon as it is written, so large reports stream to the
                // browser instead of building up in the buffer.
                Response.Flush();
            }

            Response.Write("</table></body></html>");
            Response.End();
        }        
    }
}
