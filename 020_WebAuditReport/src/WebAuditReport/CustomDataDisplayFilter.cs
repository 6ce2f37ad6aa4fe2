/*
 * Turns a serialized custom-data string into display text for audit reports. It parses the string
 * with CustomDataExtractor into name/value pairs. It then renders them either as an HTML link
 * whose click handler passes every pair to ShowCustomDataDlg, or as a brace-wrapped list for CSV.
 * Both paths return an empty string for DBNull or when parsing throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace WebAuditReport
{
    public class CustomDataDisplayFilter : DisplayFilter
    {
        public CustomDataDisplayFilter(DisplayFilterType type)
            : base(type)
        {
        }

        #region DisplayFilter

        public override object FormatForReport(OverallReportParams param, object data)
        {
            if (!(data is DBNull))
            {
                try
                {
                    StringBuilder ret = new StringBuilder();
                    String toPrint = (String)data;
                    // A null or empty string produces no link and falls through to the empty
                    // result.
                    if (toPrint != null && toPrint.Length > 0)
                    {
                        CustomDataExtractor extractor = new CustomDataExtractor(toPrint, param);
                        ret.Append("<a href='#' onclick=\"return ShowCustomDataDlg('");
                        foreach (KeyValuePair<String, String> pair in extractor.Dictionary)
                        {
                            // Escapes for a JavaScript single-quoted string first, then for the
                            // HTML attribute. Backslashes are doubled before anything else so that
                            // backslashes added later stay single. Each pair ends in a literal
                            // backslash-n that the script reads as a line break; for example key a
                            // with value x'y becomes a = x\'y\n after the steps below.
                            String newPair = (pair.Key + " = " + pair.Value).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\u2028", "\\u2028").Replace("\u2029", "\\u2029") + "\\n";
                            // The ampersand is replaced before the other entities so that their
                            // own ampersands are not escaped a second time.
                            newPair = newPair.Replace("&", "&amp;");
                            newPair = newPair.Replace("<", "&lt;");
                            newPair = newPair.Replace(">", "&gt;");
                            newPair = newPair.Replace("\"", "&quot;");
                            newPair = newPair.Replace("'", "\\'");
                            ret.Append(newPair);
                        }
                        ret.Append("');");
                        ret.Append("\">");
                        ret.Append(Resources.LocalizeStrings.DISPLAYFILTER_CLICK_TO_VIEW + "</a>");
                        return ret.ToString();
                    }
                }
                catch (System.Exception)
                {
                }
            }

            return "";
        }

        public override String FormatForCSV(OverallReportParams param, object data)
        {
            if (!(data is DBNull))
            {
                try
                {
                    StringBuilder ret = new StringBuilder();
                    String toPrint = (String)data;
                    CustomDataExtractor extractor = new CustomDataExtractor(toPrint, param);
                    ret.Append("{");
                    foreach (KeyValuePair<String, String> pair in extractor.Dictionary)
                    {
                        ret.Append(pair.Key + ": " + pair.Value + ", ");
                    }
                    // Drops the trailing comma and space of the last pair. With no pairs the
                    // builder holds only the brace, the removal throws, and the catch yields an
                    // empty string.
                    ret.Remove(ret.Length - 2, 2);
                    ret.Append("}");
                    return ret.ToString();
                }
                catch (System.Exception)
                {
                }
            }

            return "";
        }

        #endregion

    }
}
