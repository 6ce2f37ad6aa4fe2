/*
 * Shows the date ranges of audit data that the selected repository can query. The control looks up
 * the repository's configuration by name and renders each range as "start - end". ToGregorian
 * formats each endpoint. GetQuerableItemsAsString builds the same text as one comma-separated
 * string for the printable pages, and both paths fall back to the localized "nothing loaded" text
 * when no configuration matches.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Resources;
using AuditRemoting;
using System.Globalization;

namespace WebAuditReport.QueryableDataCtrl
{
    public class QueryableDataCtrl : UserControl
    {
        protected HtmlGenericControl ListOfItems;
        protected HtmlGenericControl extendedInfo;
        protected ComponentArt.Web.UI.Dialog DateRangeDlg;
        protected System.Web.UI.WebControls.Literal Literal1;
        protected HtmlButton OkButton;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            LoadDateRanges();
        }

        private void LoadDateRanges()
        {
            var param = ((AuditPage)Page).param;

            IConfig configuration = Client.GetConfiguration();
            // The repository is matched by name against SelAuditRepository, and only the first
            // match is used.
            ConfigInfo configInfo = configuration.GetRepositories().Where(info => info.LfInfo.RepositoryName == param.SelAuditRepository).FirstOrDefault();

            if (configInfo == null)
            {
                ListOfItems.Controls.Add(new LiteralControl(lString.localize("NOTHINGLOADED")));
                return;
            }

            foreach (var range in configInfo.GetDateRanges())
            {
                // Each range becomes its own literal followed by a space.
                ListOfItems.Controls.Add(new LiteralControl(RangeToHtml(range) + " "));
            }
        }

        private static string RangeToHtml(DateRange range)
        {
            string start = ToGregorian(range.Start);
            string end = ToGregorian(range.End);

            return string.Format("{0} - {1}", start, end);
        }

        /// <summary>
        /// Relative endpoints are shown as "now" or as a number of days ago. Absolute endpoints are
        /// converted to local time and shown as short dates.
        /// </summary>
        private static String ToGregorian(DateEndPoint endpoint)
        {
            var value = endpoint.Value;
            if (endpoint is RelativeDate)
            {
                if (endpoint.CompareToNow() == 0)
                {
                    return lString.localize("NOW");
                }

                var result = lString.localize("DAYS_AGO");
                var offset = ((RelativeDate)endpoint).Offset;
                // The offset's absolute total days fills the DAYS_AGO format. An offset of -7 days
                // gives 7, and a fractional offset such as 1.5 days shows the fraction.
                return string.Format(result, Math.Abs(offset.TotalDays));
            }

            //Added to convert to local time 
            value = value.ToLocalTime();

            var cult = CultureInfo.CurrentUICulture;
            // Cultures whose calendar is Hijri or Umm al-Qura are formatted with the ar-EG culture
            // instead. That culture's default calendar is Gregorian, so the dates stay Gregorian
            // while the text remains Arabic.
            if (cult.Calendar is HijriCalendar || cult.Calendar is UmAlQuraCalendar)
            {
                cult = CultureInfo.GetCultureInfoByIetfLanguageTag("ar-EG");
                return value.ToString(cult.DateTimeFormat.ShortDatePattern, cult);
            }
            return value.ToShortDateString();
        }

        internal static string GetQuerableItemsAsString(AuditPage page)
        {
            return GetQuerableItemsAsString(page.param);
        }

        internal static string GetQuerableItemsAsString(OverallReportParams param)
        {
            IConfig configuration = Client.GetConfiguration();
            ConfigInfo configInfo = configuration.GetRepositories().Where(info => info.LfInfo.RepositoryName == param.SelAuditRepository).FirstOrDefault();

            if (configInfo == null)
            {
                return lString.localize("NOTHINGLOADED");
            }

            // Uses the same lookup and formatting as the on-page list, but joins the ranges with
            // ", " into one string.
            return string.Join(", ", configInfo.GetDateRanges().Select(range => string.Format("{0} - {1}", ToGregorian(range.Start), ToGregorian(range.End))).ToArray());
        }
    }
}
