using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Net;
using Xunit;

namespace Obnevio.Tests.WebAuditReport
{
    public class WebAuditReportTests : IClassFixture<AuditReportSite>
    {
        private readonly AuditReportSite m_site;
        private const string Grid = "Cart_ReportCtrl1_ReportGrid_Callback";

        public WebAuditReportTests(AuditReportSite site)
        {
            m_site = site;
        }

        private static int RecordCount(string page)
        {
            return int.Parse(Regex.Match(page, "data-record-count=\"(\\d+)\"").Groups[1].Value);
        }

        /// <summary>The grid's data rows, cells as text.</summary>
        private static string[][] Rows(string page)
        {
            string grid = Regex.Match(page, "<table id=\"ReportCtrl1_ReportGrid\".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(grid, "<tr>(.*?)</tr>", RegexOptions.Singleline).Cast<Match>().Skip(1)
                .Select(r => Regex.Matches(r.Groups[1].Value, "<td>(.*?)</td>").Cast<Match>().Select(c => WebUtility.HtmlDecode(c.Groups[1].Value)).ToArray()).ToArray();
        }

        private static string[] Headings(string page)
        {
            string grid = Regex.Match(page, "<table id=\"ReportCtrl1_ReportGrid\".*?</table>", RegexOptions.Singleline).Value;
            return Regex.Matches(grid, "<th>(.*?)</th>").Cast<Match>().Select(c => c.Groups[1].Value).ToArray();
        }

        /// <summary>Deletions by a trustee named like "ali" from 2026-01-01 10:00 to 2026-01-02 12:00, with the event id column shown.</summary>
        private string DeletionsByAlice()
        {
            string report = m_site.NewReport();
            Assert.Contains("true", m_site.Ws("SetSelectedEventByEventName", "{\"reportGuid\":\"" + report + "\",\"IsChecked\":true,\"curName\":\"event_property_AUDITEVT_DELETE_ENTRY_name\"}"));
            m_site.Ws("ModifyConstraints", "{\"reportGuid\":\"" + report + "\",\"cmd\":\"add\",\"column\":\"trustee\",\"predicate\":\"LIKE_NAME\",\"nodeID\":1,\"val\":\"ali\",\"escape\":false}");
            m_site.Ws("ModifyDateRangeConstraints", "{\"reportGuid\":\"" + report + "\",\"cmd\":\"add\",\"column\":\"event_time\",\"predicate\":\"IN_DATE_RANGE\",\"nodeID\":7,\"dateRangeObj\":{\"rangeType\":\"RANGE\"," +
                "\"startTimeObj\":{\"isDateValid\":true,\"isTimeValid\":true,\"datetime\":\"2026-01-01T10:00:00\",\"date\":\"2026-01-01T00:00:00\",\"time\":\"2026-01-01T10:00:00\"}," +
                "\"endTimeObj\":{\"isDateValid\":true,\"isTimeValid\":true,\"datetime\":\"2026-01-02T12:00:00\",\"date\":\"2026-01-02T00:00:00\",\"time\":\"2026-01-02T12:00:00\"},\"ageInDays\":0}}");
            m_site.Ws("StoreSelectedColumns", "{\"reportGuid\":\"" + report + "\",\"ids\":[\"event_id\"],\"display\":true}");
            return report;
        }

        [Fact]
        public void StartPageListsTheRepositoryAndNewReportOpensIt()
        {
            string start = m_site.Get("Default.aspx").Body;
            Assert.Contains("<option value=\"Main\">Main</option>", start);
            Assert.Contains("<td>FAILED_LOGONS</td>", start);   // the saved reports shipped with the site
            string report = m_site.NewReport();
            AuditReportSite.Reply page = m_site.Get("ReportMain.aspx?searchId=" + report);
            Assert.Contains("<h1>Main</h1>", page.Body);
            Assert.Equal(60, RecordCount(page.Body));   // no event type chosen: all of them
            Assert.Equal(25, Rows(page.Body).Length);
        }

        [Fact]
        public void ReportRunsWithTheChosenEventsColumnsDatesAndFilter()
        {
            string page = m_site.Get("ReportMain.aspx?searchId=" + DeletionsByAlice()).Body;
            Assert.Contains("column_property_event_id_name", Headings(page));
            int id = Array.IndexOf(Headings(page), "column_property_event_id_name");
            int trustee = Array.IndexOf(Headings(page), "column_property_trustee_name");
            string[][] rows = Rows(page);
            Assert.Equal(new[] { "12", "18", "24", "6" }, rows.Select(r => r[id]).OrderBy(v => v).ToArray());
            Assert.All(rows, r => Assert.Equal("alice", r[trustee]));
        }

        [Fact]
        public void SavedReportOpensWithItsEventsAndFilter()
        {
            string start = m_site.Get("Default.aspx").Body;
            string path = Regex.Match(start, "\"name\":\"FAILED_LOGONS\",\"reportPath\":\"([^\"]+)\"").Groups[1].Value;
            AuditReportSite.Reply loaded = m_site.PostBack("Default.aspx", start, "SourceList", "Main", "__CALLBACKID", "__Page",
                "__CALLBACKPARAM", "{\"shared\":true,\"reportPath\":\"" + path + "\",\"repoName\":\"Main\"}");
            string report = loaded.Body.Substring(loaded.Body.IndexOf('|') + 1);
            string page = m_site.Get("ReportMain.aspx?searchId=" + report).Body;
            Assert.Equal(4, RecordCount(page));   // logons 5, 20, 35 and 50 failed
            Assert.Equal(new[] { "doc20", "doc35", "doc5", "doc50" }, Rows(page).Select(r => r.Last()).OrderBy(v => v).ToArray());

            AuditReportSite.Reply missing = m_site.PostBack("Default.aspx", start, "SourceList", "Main", "__CALLBACKID", "__Page",
                "__CALLBACKPARAM", "{\"shared\":true,\"reportPath\":\"/etc/passwd\",\"repoName\":\"Main\"}");
            Assert.DoesNotContain("-", missing.Body.Substring(missing.Body.IndexOf('|') + 1));   // outside the report folders: not loaded
        }

        [Fact]
        public void GridCallbacksSortAndPage()
        {
            string report = m_site.NewReport();
            m_site.Ws("StoreSelectedColumns", "{\"reportGuid\":\"" + report + "\",\"ids\":[\"event_id\"],\"display\":true}");
            string page = m_site.Get("ReportMain.aspx?searchId=" + report).Body;
            int id = Array.IndexOf(Headings(page), "column_property_event_id_name");
            string sorted = m_site.Get("ReportMain.aspx?searchId=" + report + "&" + Grid + "=yes&" + Grid + "_Param=sort&" + Grid + "_Param=event_id+DESC").Body;
            Assert.Equal("60", Rows(sorted)[0][id]);
            string last = m_site.Get("ReportMain.aspx?searchId=" + report + "&" + Grid + "=yes&" + Grid + "_Param=page&" + Grid + "_Param=2").Body;
            Assert.Contains("data-page-index=\"2\"", last);
            Assert.Equal(Enumerable.Range(1, 10).Select(i => (11 - i).ToString()), Rows(last).Select(r => r[id]));
            string beyond = m_site.Get("ReportMain.aspx?searchId=" + report + "&" + Grid + "=yes&" + Grid + "_Param=page&" + Grid + "_Param=7").Body;
            Assert.Equal("60", Rows(beyond)[0][id]);   // past the last page: back to the first
        }

        [Fact]
        public void ExportIsAZipOfTheWholeReportAsCsv()
        {
            string report = DeletionsByAlice();
            string page = m_site.Get("ReportMain.aspx?searchId=" + report).Body;
            AuditReportSite.Reply export = m_site.PostBack("ReportMain.aspx?searchId=" + report, page, "ReportCtrl1$PostBackEvent", "Download");
            Assert.StartsWith("application/zip", export.ContentType);
            using (var zip = new ZipArchive(new MemoryStream(export.Bytes)))
            {
                ZipArchiveEntry entry = zip.Entries.Single();
                Assert.Equal("DEFAULT_REPORT_EXPORT_FILENAME.csv", entry.Name);
                string[] lines;
                using (var reader = new StreamReader(entry.Open(), Encoding.Unicode)) lines = reader.ReadToEnd().TrimEnd('\n').Split('\n');
                Assert.Contains("\"column_property_trustee_name\"", lines[0]);
                Assert.Contains("EVENT_TIMEZONE", lines[0]);   // the time zone column after the event time
                Assert.Equal(5, lines.Length);
                Assert.All(lines.Skip(1), l => Assert.Contains("\"alice\"", l));
            }
        }

        [Fact]
        public void ChartDataCountsByColumnAndByDay()
        {
            string report = m_site.NewReport();
            Assert.Equal("{\"d\":{\"style\":0,\"labels\":[\"alice\",\"bob\"],\"datasets\":[{\"data\":[30,30],\"label\":\"EVENT_COUNT\"}]}}",
                m_site.Ws("GetChartData", "{\"reportGuid\":\"" + report + "\",\"colName\":\"trustee\",\"seriesCol\":\"\",\"unit\":\"Day\",\"style\":\"Rectangle\"}"));
            // by day (SQL Server's convert/DATEADD/DATEPART in the database), one series a trustee
            string byDay = m_site.Ws("GetChartData", "{\"reportGuid\":\"" + report + "\",\"colName\":\"event_time\",\"seriesCol\":\"trustee\",\"unit\":\"Day\",\"style\":\"Line\"}");
            Assert.Contains("{\"data\":[7,12,11],\"label\":\"alice\"},{\"data\":[8,12,10],\"label\":\"bob\"}", byDay);
            Assert.Equal(3, Regex.Match(byDay, "\"labels\":\\[([^\\]]*)\\]").Groups[1].Value.Split(',').Length);
            string byHour = m_site.Ws("GetChartData", "{\"reportGuid\":\"" + report + "\",\"colName\":\"event_time\",\"seriesCol\":\"\",\"unit\":\"Hour\",\"style\":\"Rectangle\"}");
            Assert.Equal(60, Regex.Matches(Regex.Match(byHour, "\"data\":\\[([^\\]]*)\\]").Groups[1].Value, "1").Count);
        }

        [Fact]
        public void ChartDataCountsByTheYesNoColumn()
        {
            string report = m_site.NewReport();
            Assert.Equal("{\"d\":{\"style\":0,\"labels\":[\"0\",\"1\"],\"datasets\":[{\"data\":[12,48],\"label\":\"EVENT_COUNT\"}]}}",
                m_site.Ws("GetChartData", "{\"reportGuid\":\"" + report + "\",\"colName\":\"succeeded\",\"seriesCol\":\"\",\"unit\":\"Day\",\"style\":\"Rectangle\"}"));
            Assert.Contains("\"datasets\":[{\"data\":[6,6],\"label\":\"0\"},{\"data\":[24,24],\"label\":\"1\"}]",
                m_site.Ws("GetChartData", "{\"reportGuid\":\"" + report + "\",\"colName\":\"trustee\",\"seriesCol\":\"succeeded\",\"unit\":\"Day\",\"style\":\"Rectangle\"}"));
        }

        [Fact]
        public void ReportPageShowsNoRepositoryTheUserIsDenied()
        {
            string report = m_site.NewReport();
            string file = Path.Combine(m_site.Store, "auditservice.xml"), store = File.ReadAllText(file);
            File.WriteAllText(file, store.Replace("Allowed>", "Denied>"));   // root denied Main, as 019's permissions page keeps it
            try
            {
                Assert.Contains("NO_PERMISSION", m_site.Get("Default.aspx").Body);
                foreach (string link in new[] { "ReportMain.aspx?searchId=" + Guid.NewGuid() + "&repo=Main", "ReportMain.aspx?searchId=" + report })
                {
                    string page = m_site.Get(link).Body;
                    Assert.Contains("NO_PERMISSION", page);
                    Assert.DoesNotContain("ReportCtrl1_ReportGrid", page);
                }
            }
            finally
            {
                File.WriteAllText(file, store);
            }
        }

        [Fact]
        public void PrintViewListsEveryRow()
        {
            string report = DeletionsByAlice();
            AuditReportSite.Reply print = m_site.Get("PrintReport.aspx?searchId=" + report);
            Assert.Contains("<title>PRINTABLE_TITLE</title>", print.Body);
            Assert.Equal(5, Regex.Matches(print.Body, "<tr>").Count);
            Assert.Contains("<td>doc24</td>", print.Body);
        }

        [Fact]
        public void PrintViewKeepsTheGridsColumnsTheirOrderAndTheChosenTimeOffset()
        {
            string report = m_site.NewReport();
            Func<string[][]> print = () => Regex.Matches(Regex.Match(m_site.Get("PrintReport.aspx?searchId=" + report).Body, "<table cellpadding=2.*?</table>", RegexOptions.Singleline).Value, "<tr>(.*?)</tr>")
                .Cast<Match>().Select(r => Regex.Matches(r.Groups[1].Value, "<td>(.*?)</td>").Cast<Match>().Select(c => WebUtility.HtmlDecode(c.Groups[1].Value)).ToArray()).ToArray();
            m_site.Get("ReportMain.aspx?searchId=" + report);   // the grid's columns become the report's
            Assert.Equal(new[] { "event_type", "event_time", "trustee", "succeeded", "name" }.Select(c => "column_property_" + c + "_name"), print()[0]);
            Assert.Equal("{\"d\":true}", m_site.Ws("MoveColumn", "{\"reportGuid\":\"" + report + "\",\"colName\":\"event_type\",\"tgtColName\":\"trustee\"}"));
            Assert.Equal(new[] { "event_time", "event_type", "trustee", "succeeded", "name" }.Select(c => "column_property_" + c + "_name"), print()[0]);

            // a browser at UTC+2:30, a zone the server does not know, and the custom time chosen: event 6 (14:00 UTC) at 16:30
            m_site.Ws("SetBrowserTimezoneOffset", "{\"reportGuid\":\"" + report + "\",\"offset\":{\"summerOffset\":150,\"winterOffset\":150},\"currentOffset\":2.5}");
            m_site.Ws("SetSelectedTimeChoice", "{\"reportGuid\":\"" + report + "\",\"choice\":3}");
            Assert.Equal(new DateTime(2026, 1, 1, 16, 30, 0), DateTime.Parse(print().Single(r => r.Last() == "doc6")[0], System.Globalization.CultureInfo.InvariantCulture));
        }

        [Fact]
        public void ReportLinkAndGeneratedQueryDescribeTheReport()
        {
            string report = DeletionsByAlice();
            string link = WebUtility.HtmlDecode(Regex.Match(m_site.Get("makeReportLink.aspx?searchId=" + report).Body, "<textarea[^>]*>\\s*(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);
            Assert.StartsWith(m_site.Url + "ReportLink.aspx?repo=Main&timeOffset=", link);
            Assert.Contains("&dispEvts=AUDITEVT_DELETE_ENTRY&", link);
            Assert.Contains("cr_trustee=LIKE_NAME%40ali", link);
            Assert.Matches("dispCols=[a-z_%0-9]*event_id", link);

            string query = WebUtility.HtmlDecode(Regex.Match(m_site.Get("ViewGeneratedQuery.aspx?searchId=" + report).Body, "<textarea[^>]*>(.*?)</textarea>", RegexOptions.Singleline).Groups[1].Value);
            Assert.StartsWith("SELECT ", query);
            Assert.Contains(" FROM all_events WHERE audit_event.event_type IN (" + AuditReportSite.DeleteEntry + ", " + (int)global::WebAuditReport.EventType.AUDITEVT_MODIFY_DACL + ")", query);
            Assert.Contains("(event_time >= ? AND event_time <= ? )", query);
            Assert.Contains("(trustee LIKE '%' + ? + '%')", query);
        }

        [Fact]
        public void SavedReportIsRenamedSharedAndDeleted()
        {
            string report = DeletionsByAlice();
            Assert.Equal("{\"d\":true}", m_site.Ws("SaveReport", "{\"reportGuid\":\"" + report + "\",\"reportName\":\"Mine\",\"shared\":false}"));
            Assert.Equal("{\"d\":\"EXISTS\"}", m_site.Ws("CheckReportName", "{\"reportName\":\"Mine\",\"shared\":false}"));
            string path = Regex.Match(m_site.Get("Default.aspx").Body, "\"shared\":false,\"name\":\"Mine\",\"reportPath\":\"([^\"]+)\"").Groups[1].Value;
            Assert.EndsWith("/Mine.xml", path);

            Assert.Equal("{\"d\":\"INVALID\"}", m_site.Ws("RenameReport", "{\"reportPath\":\"" + path + "\",\"oldName\":\"Mine\",\"newName\":\"a/b\",\"shared\":false}"));
            Assert.Equal("{\"d\":\"EXISTS\"}", m_site.Ws("RenameReport", "{\"reportPath\":\"" + path + "\",\"oldName\":\"Mine\",\"newName\":\"Mine\",\"shared\":false}"));
            Assert.Equal("{\"d\":null}", m_site.Ws("RenameReport", "{\"reportPath\":\"" + path + "\",\"oldName\":\"Mine\",\"newName\":\"Alice deletions\",\"shared\":false}"));
            Assert.Equal("{\"d\":null}", m_site.Ws("ShareReport", "{\"reportName\":\"Alice deletions\"}"));
            string start = m_site.Get("Default.aspx").Body;
            Assert.Contains("\"shared\":true,\"name\":\"Alice deletions\"", start);
            Assert.DoesNotContain("\"name\":\"Mine\"", start);

            Assert.Equal("{\"d\":true}", m_site.Ws("DeleteReport", "{\"reportName\":\"Alice deletions\",\"shared\":true,\"reportPath\":\"Alice deletions.xml\"}"));
            Assert.DoesNotContain("Alice deletions", m_site.Get("Default.aspx").Body);
            Assert.Equal("{\"d\":false}", m_site.Ws("DeleteReport", "{\"reportName\":\"Alice deletions\",\"shared\":true,\"reportPath\":\"Alice deletions.xml\"}"));
        }

        [Fact]
        public void SavedReportKeepsItsDateRangesWhenOneIsRemoved()
        {
            string report = DeletionsByAlice();
            m_site.Ws("ModifyDateRangeConstraints", "{\"reportGuid\":\"" + report + "\",\"cmd\":\"add\",\"column\":\"event_time\",\"predicate\":\"IN_DATE_RANGE\",\"nodeID\":8,\"dateRangeObj\":{\"rangeType\":\"RANGE\"," +
                "\"startTimeObj\":{\"isDateValid\":true,\"isTimeValid\":true,\"datetime\":\"2026-01-03T00:00:00\",\"date\":\"2026-01-03T00:00:00\",\"time\":\"2026-01-03T00:00:00\"}," +
                "\"endTimeObj\":{\"isDateValid\":true,\"isTimeValid\":true,\"datetime\":\"2026-01-03T12:00:00\",\"date\":\"2026-01-03T00:00:00\",\"time\":\"2026-01-03T12:00:00\"},\"ageInDays\":0}}");
            Assert.Equal("{\"d\":true}", m_site.Ws("SaveReport", "{\"reportGuid\":\"" + report + "\",\"reportName\":\"Two ranges\",\"shared\":false}"));
            string start = m_site.Get("Default.aspx").Body;
            string path = Regex.Match(start, "\"shared\":false,\"name\":\"Two ranges\",\"reportPath\":\"([^\"]+)\"").Groups[1].Value;
            AuditReportSite.Reply loaded = m_site.PostBack("Default.aspx", start, "SourceList", "Main", "__CALLBACKID", "__Page",
                "__CALLBACKPARAM", "{\"shared\":false,\"reportPath\":\"" + path + "\",\"repoName\":\"Main\"}");
            string saved = loaded.Body.Substring(loaded.Body.IndexOf('|') + 1);

            m_site.Ws("ModifyDateRangeConstraints", "{\"reportGuid\":\"" + saved + "\",\"cmd\":\"remove\",\"column\":\"event_time\",\"predicate\":\"IN_DATE_RANGE\",\"nodeID\":8,\"dateRangeObj\":null}");

            string page = m_site.Get("ReportMain.aspx?searchId=" + saved).Body;
            int id = Array.IndexOf(Headings(page), "column_property_event_id_name");
            Assert.Equal(new[] { "12", "18", "24", "6" }, Rows(page).Select(r => r[id]).OrderBy(v => v).ToArray());   // the first range is still in force
        }

        [Fact]
        public void CriterionWithAnEmptyValueIsRejected()
        {
            string report = m_site.NewReport();
            m_site.Ws("ModifyConstraints", "{\"reportGuid\":\"" + report + "\",\"cmd\":\"add\",\"column\":\"event_id\",\"predicate\":\"GREATER_EQUAL\",\"nodeID\":1,\"val\":\"\",\"escape\":false}");
            string page = m_site.Get("ReportMain.aspx?searchId=" + report).Body;
            Assert.Contains("class=\"ErrorMessage\">22P02: invalid input syntax for type bigint", page);
            Assert.DoesNotContain("ReportCtrl1_ReportGrid", page);
        }
    }
}
