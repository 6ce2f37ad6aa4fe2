/*
 * Builds a shareable ReportLink.aspx URL that encodes the current report settings and shows it in
 * txtUrl. Page_Load builds six query segments: repository, browser time offset, displayed columns,
 * selected events, trustees and criteria. A segment other than the first two stays empty when it
 * has nothing to add; otherwise it starts with "&". List separators are URL-encoded, so the commas
 * and "@" markers inside a value do not split the query string.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using WebAuditReport;


namespace WebAuditReport
{
    public class makeReportLink : AuditPage
    {
        protected System.Web.UI.WebControls.TextBox txtUrl;

        protected void Page_Load(object sender, EventArgs e)
        {            
            string repo = "repo=" + param.SelAuditRepository;
            // The browser's offset from UTC, in hours.
            double timeOffSet = 0.0;
            
            timeOffSet = param.TimezoneSettings.BrowserTimezoneOffset;
            
            string timezoneOffSet = "&timeOffset=" + timeOffSet;

            string dispCols = "";
            var bFirstCol = true;
            List<string> colsList = new List<string>();
            // A column selected in several event groups is added only once, and colsList tracks
            // the ids already written.
            foreach (EventGroupOption evgroupopt in param.options)
            {
                foreach (ColumnOption copt in evgroupopt.options)
                {
                    if (copt.selected && copt.display && !colsList.Contains(copt.FieldID))
                    {
                        if (bFirstCol)
                        { 
                            dispCols = "dispCols=" + copt.FieldID;
                            colsList.Add(copt.FieldID);
                            bFirstCol = false;
                        }
                        else
                        {
                            // The comma is URL-encoded to "%2C", so the list reads like
                            // "dispCols=a%2Cb".
                            dispCols = dispCols + Server.UrlEncode(",") + copt.FieldID ;
                            colsList.Add(copt.FieldID);
                        }
                    }
                }
            }

            if (!bFirstCol)
                dispCols = "&" + dispCols;

            string dispEvts = "";
            var bFirstEvt = true;
            foreach (EventGroupOption evgroupopt in param.options)
            {
                foreach (EventOption evtopt in evgroupopt.events)
                {
                    if (evtopt.selected)
                    {
                        if (bFirstEvt)
                        {
                            dispEvts = "dispEvts=" + evtopt.et.type;
                            bFirstEvt = false;
                        }
                        else
                        {
                            dispEvts = dispEvts + Server.UrlEncode(",") + evtopt.et.type;
                        }
                    }
                }
            }
                        
            if (!bFirstEvt)
                dispEvts = "&" + dispEvts;


            string trustees = "";
            var bFirstUser = true;
            if (param.selectedUsers.Count > 0)
            {
                foreach (User user in param.selectedUsers)
                {
                    if (bFirstUser)
                    {
                        // Each user becomes "LIKE@type@name", and users are separated by "@LIKE@",
                        // with the "@" characters and the name URL-encoded. For two users the
                        // value reads like "LIKE%40type%40alice%40LIKE%40type%40bob".
                        trustees = "trustees=LIKE" + Server.UrlEncode("@") + user.type + Server.UrlEncode("@" + user.name);
                        bFirstUser = false;
                    }
                    else
                    {
                        trustees = trustees + Server.UrlEncode("@LIKE@") + user.type + Server.UrlEncode("@" + user.name);
                    }                    
                }
            }
            
            if (!bFirstUser)
                trustees = "&" + trustees;

            string criteria = "";
            bool bHasCriteria = false;
            bool bFirstSet = true;
            bool bFirstOperand = true;
            foreach (CriterionSet cset in param.criteria.csets)
            {
                if (cset.isInUse())
                {
                    // The first in-use set begins the segment without "&", because the single
                    // leading "&" is added after the loop. Later sets are joined with "&".
                    if (bFirstSet)
                    {
                        criteria = criteria + Server.UrlEncode("cr_") + cset.FieldID + "=";
                        bFirstSet = false;
                    }
                    else
                        criteria = criteria + "&" + Server.UrlEncode("cr_") + cset.FieldID + "=";

                    // Reset for each set, so every set's operand list starts without a leading
                    // "@".
                    bFirstOperand = true;
                    foreach (Criterion crit in cset)
                    {
                        if (crit.InUse)
                        {
                            foreach (Operand op in crit.Operands)
                            {
                                if (bFirstOperand)
                                {
                                    // Each operand is written as "CriterionType@value", and
                                    // operands are joined by "@". For example, operands "a@b" and
                                    // "c" of an EQUALS criterion give "EQUALS@a\@b@EQUALS@c"
                                    // before URL encoding.
                                    criteria = criteria + Server.UrlEncode(crit.CriterionType + "@" + urlReplace(op.val));
                                    bFirstOperand = false;
                                }
                                else
                                {
                                    criteria = criteria + Server.UrlEncode("@" + crit.CriterionType + "@" + urlReplace(op.val));
                                }
                            }
                        }
                    }

                    bHasCriteria = true;
                }
            }

            if (bHasCriteria)
                criteria = "&" + criteria;
                       
            // The current URL's query string is dropped, and the page name is swapped so the link
            // targets ReportLink.aspx in the same folder.
            string[] splitUrl = Request.Url.AbsoluteUri.Split('?');
            string output = splitUrl[0];
            output = output.Replace("makeReportLink.aspx", "ReportLink.aspx");
            output = output + "?" + repo + timezoneOffSet + dispCols + dispEvts + trustees + criteria;
            output = output.Replace("makeReportLink.aspx", "ReportLink.aspx");
            txtUrl.Text = output;
        }

        /// <summary>
        /// Escapes "@" in operand values with a backslash, so a value's own "@" can be told apart
        /// from the "@" separators in the criteria segment.
        /// </summary>
        private string urlReplace(String p)
        {
            return p.Replace("@", "\\@");
        }
    }
}
