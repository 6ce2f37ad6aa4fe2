using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using ClientHelperParent;
using ClosedXML.Excel;
using Ionic.Zip;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.ClientHelper
{
    /// <summary>
    /// The helper program through its pipe, started as its parent would (stubs/ClientHelperParent),
    /// each on a fresh copy of a small repository store, with the directory and ADFS stand-ins.
    /// </summary>
    public class ClientHelperTests : IClassFixture<ClientHelperTests.DomainServers>
    {
        public class DomainServers : IDisposable
        {
            public ServerProcess Directory { get; } = new ServerProcess("mono", port => string.Format("\"{0}\" -port {1} -data \"{2}\"",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DirectoryServer.exe"), port, Path.Combine(DataFolder(), "directory.json")));
            public ServerProcess Adfs { get; } = new ServerProcess("mono", port => string.Format("\"{0}\" -port {1} -user cdiaz@corp.example",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdfsServer.exe"), port));

            public void Dispose()
            {
                Directory.Dispose();
                Adfs.Dispose();
            }
        }

        readonly DomainServers m_servers;
        readonly string m_temp = Path.Combine(Path.GetTempPath(), "clienthelper-" + Guid.NewGuid().ToString("N"));

        public ClientHelperTests(DomainServers servers)
        {
            m_servers = servers;
            Directory.CreateDirectory(Path.Combine(m_temp, "store", "Repo"));
            File.Copy(Path.Combine(DataFolder(), "repository.json"), Path.Combine(m_temp, "store", "Repo", "repository.json"));
            Directory.CreateDirectory(Path.Combine(m_temp, "store", "Repo", "content", "4"));
            foreach (string page in Directory.GetFiles(Path.Combine(DataFolder(), "content", "4")))
                File.Copy(page, Path.Combine(m_temp, "store", "Repo", "content", "4", Path.GetFileName(page)));
        }

        /// <summary>Changes this test's copy of the repository as its users would have left it.</summary>
        void EditRepository(string oldText, string newText)
        {
            string file = Path.Combine(m_temp, "store", "Repo", "repository.json");
            File.WriteAllText(file, File.ReadAllText(file).Replace(oldText, newText));
        }

        static string DataFolder([CallerFilePath] string thisFile = "")
        {
            return Path.GetDirectoryName(thisFile);
        }

        HelperConnection StartHelper()
        {
            return new HelperConnection(ServerProcess.Program("002_ObnevioClientClientHelper", "ClientHelper.exe"), new Dictionary<string, string>
            {
                { "OBNEVIO_REPOSITORY_STORE", Path.Combine(m_temp, "store") },
                { "OBNEVIO_DIRECTORY_SERVER", m_servers.Directory.Url },
            });
        }

        static Dictionary<string, string> Run(HelperConnection helper, Dictionary<string, string> options)
        {
            var begun = helper.Send("BeginOperation", options);
            Assert.True(begun.ContainsKey("OperationID"), string.Join(", ", begun));
            return helper.Wait(begun["OperationID"]);
        }

        Dictionary<string, string> Report(string mode, string format, params string[] keysAndValues)
        {
            var options = new Dictionary<string, string>
            {
                { "OperationName", "GenerateReport" }, { "SerializedConnection", "Repository=Repo;Server=localhost;Session=test-session" },
                { "TempFolder", m_temp }, { "ReportMode", mode }, { "ReportFormat", format }, { "rtl", "0" }, { "IncludeSubfolders", "0" },
            };
            for (int i = 0; i < keysAndValues.Length; i += 2)
                options[keysAndValues[i]] = keysAndValues[i + 1];
            return options;
        }

        /// <summary>Trustee options as the client sends them: SID, user flag, name, type.</summary>
        static string[] Trustees(params string[] sidUserNameType)
        {
            var options = new List<string> { "TrusteeCount", (sidUserNameType.Length / 4).ToString() };
            for (int i = 0; i < sidUserNameType.Length / 4; i++)
                options.AddRange(new[] { "TrusteeSID" + i, sidUserNameType[4 * i], "TrusteeIsUser" + i, sidUserNameType[4 * i + 1],
                    "TrusteeName" + i, sidUserNameType[4 * i + 2], "TrusteeType" + i, sidUserNameType[4 * i + 3] });
            return options.ToArray();
        }

        static string[] With(string[] a, params string[] b)
        {
            return a.Concat(b).ToArray();
        }

        static string Done(Dictionary<string, string> status)
        {
            Assert.False(status.ContainsKey("ErrorMessage"), status.ContainsKey("ExtendedErrorInfo") ? status["ExtendedErrorInfo"] : null);
            Assert.Equal("Done", status["State"]);
            return status.ContainsKey("ResultFilePath") ? status["ResultFilePath"] : null;
        }

        [Fact]
        public void GetHelperStatusAnswersOkAndListsTheOperationsItStarted()
        {
            using (var helper = StartHelper())
            {
                var status = helper.Send("GetHelperStatus");
                Assert.Equal("ok", status["Status"]);
                Assert.Equal("", status["Operations"]);

                string id = helper.Send("BeginOperation", Report("Metadata", "text", "ReportSource", "Entries", "ColumnCount", "0"))["OperationID"];
                Assert.Equal(id, helper.Send("GetHelperStatus")["Operations"]);
                Assert.Equal("Unknown operation type 'Frobnicate'", helper.Send("BeginOperation", new Dictionary<string, string> { { "OperationName", "Frobnicate" } })["ErrorMessage"]);
            }
        }

        [Fact]
        public void GenerateExcelReportWritesTheListedRowsBatchByBatch()
        {
            string file = Path.Combine(m_temp, "entries.xlsx");
            using (var helper = StartHelper())
            {
                Done(Run(helper, new Dictionary<string, string>
                {
                    { "OperationName", "GenerateExcelReport" }, { "FilePath", file }, { "WorksheetName", "Entries" },
                    { "ColCount", "3" }, { "RowCount", "2" }, { "StartIndex", "0" },
                    { "Header0", "Name" }, { "Header1", "Pages" }, { "Header2", "Created" },
                    { "0_0s", "Lease 2024" }, { "0_1i", "3" }, { "0_2dt", "2024-05-06-07-08-09" },
                    { "1_0s", "0042" }, { "1_1i", "12" },
                }));
                Done(Run(helper, new Dictionary<string, string>
                {
                    { "OperationName", "GenerateExcelReport" }, { "FilePath", file }, { "WorksheetName", "Entries" },
                    { "ColCount", "3" }, { "RowCount", "1" }, { "StartIndex", "2" }, { "2_0s", "Invoice 7" },
                }));
                var bad = Run(helper, new Dictionary<string, string>
                {
                    { "OperationName", "GenerateExcelReport" }, { "FilePath", file }, { "WorksheetName", "Entries" },
                    { "ColCount", "1" }, { "RowCount", "1" }, { "StartIndex", "3" }, { "3_0dt", "2024-05-06" },
                });
                Assert.Equal("Invalid datetime 2024-05-06", bad["ErrorMessage"]);
            }

            using (var workbook = new XLWorkbook(file))
            {
                var sheet = workbook.Worksheet("Entries");
                Assert.Equal("Name", sheet.Cell(1, 1).GetString());
                Assert.True(sheet.Cell(1, 3).Style.Font.Bold);
                Assert.Equal("Lease 2024", sheet.Cell(2, 1).GetString());
                Assert.Equal(3.0, sheet.Cell(2, 2).GetDouble());
                Assert.Equal(new DateTime(2024, 5, 6, 7, 8, 9), sheet.Cell(2, 3).GetDateTime());
                Assert.Equal("0042", sheet.Cell(3, 1).GetString());
                Assert.Equal(XLDataType.Text, sheet.Cell(3, 1).DataType);
                Assert.Equal("Invoice 7", sheet.Cell(4, 1).GetString());
                Assert.Equal(4, sheet.LastRowUsed().RowNumber());
            }
        }

        [Fact]
        public void MetadataReportAsTextListsTheFolderWithPathsAndTypes()
        {
            using (var helper = StartHelper())
            {
                string file = Done(Run(helper, Report("Metadata", "text", "ReportSource", "Entries", "FolderID", "2", "ColumnCount", "3",
                    "Column0", "2", "ColumnDisplayName0", "Name", "ColumnIsNumeric0", "0", "ColumnType0", "System",
                    "Column1", "36", "ColumnDisplayName1", "Folder", "ColumnIsNumeric1", "0", "ColumnType1", "System",
                    "Column2", "39", "ColumnDisplayName2", "Type", "ColumnIsNumeric2", "0", "ColumnType2", "System")));

                var lines = File.ReadAllLines(file);
                Assert.Equal("Name\tFolder\tType", lines[0]);
                Assert.Contains("Lease 2024\t\\Contracts\tDocument", lines);
                Assert.Contains("Invoice 7\t\\Contracts\tDocument", lines);
                Assert.Equal(3, lines.Length);

                var bad = Run(helper, Report("Metadata", "text", "ReportSource", "Inbox", "ColumnCount", "0"));
                Assert.Equal("Invalid ReportSource", bad["ErrorMessage"]);
            }
        }

        [Fact]
        public void MetadataReportOfAChosenFolderWithSubfoldersListsEachEntryOnceAndQuotesTheDelimiter()
        {
            EditRepository("Lease 2024", "Lease; 2024");
            using (var helper = StartHelper())
            {
                string file = Done(Run(helper, Report("Metadata", "text", "ReportSource", "Entries", "Entries", "2", "IncludeSubfolders", "1", "Delimiter", ";",
                    "ColumnCount", "1", "Column0", "2", "ColumnDisplayName0", "Name", "ColumnIsNumeric0", "0", "ColumnType0", "System")));

                Assert.Equal(new[] { "\"Lease; 2024\"", "Contracts", "Invoice 7", "Name" }, File.ReadAllLines(file).OrderBy(l => l, StringComparer.Ordinal));
            }
        }

        [Fact]
        public void EntryRightsReportAsHtmlShowsEachUserOfTheGroupsAndTheDirectory()
        {
            using (var helper = StartHelper())
            {
                string file = Done(Run(helper, Report("EntryEffectiveRights", "table", With(Trustees(
                    "S-1-9-1-1003", "0", "Sales", "LF",
                    "S-1-5-21-7-8-9-1104", "1", "cdiaz", "DOMAIN"), "SelectedRights", "1,2,4", "Entries", "3"))));

                string html = File.ReadAllText(file);
                Assert.Contains("<h3>Effective rights for &#39;Lease 2024&#39;", html);
                Assert.Contains("<th align=left>Brs</th><th align=left>Rea</th><th align=left>MCn</th>", html);
                Assert.Contains("<td >ann [Sales]</td><td >REPOSITORY_USER</td><td >YES</td><td >YES</td><td >---</td>", html);
                Assert.Contains("<td >Carla Diaz (cdiaz)</td><td >DIRECTORY_USER</td><td >YES</td><td >---</td><td >---</td>", html);
                Assert.EndsWith("</table></body></html>", html);
            }
        }

        [Fact]
        public void EntryRightsReportAsTextOfTwoEntriesComesBackZipped()
        {
            using (var helper = StartHelper())
            {
                string file = Done(Run(helper, Report("EntryEffectiveRights", "text", With(Trustees("S-1-9-1-1002", "1", "bob", "LF"),
                    "SelectedRights", "1,2,4", "Entries", "3,4"))));

                Assert.EndsWith(".zip", file);
                using (var zip = ZipFile.Read(file))
                {
                    Assert.Equal(2, zip.Count);
                    var invoice = zip.Single(e => e.FileName.EndsWith("_Invoice_7.csv"));
                    // The report's name carries the time of the report, in a form a file name can hold.
                    Assert.Matches(@"^Entry_Effective_Rights_ReportSECURITY_REPORT_NAME_TIMESTAMP_FORMATTER \d{8}_\d{6}_Invoice_7\.csv$", invoice.FileName);
                    var stream = new MemoryStream();
                    invoice.Extract(stream);
                    var lines = System.Text.Encoding.Unicode.GetString(stream.ToArray()).TrimStart('\uFEFF').Split('\n');
                    Assert.Equal("Effective rights for 'Invoice 7'", lines[0].TrimEnd('\r'));
                    Assert.Equal("bob\tREPOSITORY_USER\tYES\tYES\tYES", lines[3]);
                    Assert.Contains(zip, e => e.FileName.EndsWith("_Lease_2024.csv"));
                }
            }
        }

        [Fact]
        public void EntryRightsReportOfAShortcutShowsTheRightsOnItsTarget()
        {
            EditRepository("\"NextId\": 7,", "\"NextId\": 8,");
            EditRepository("\"Entries\": {", "\"Entries\": {\n    \"7\": { \"Id\": 7, \"Name\": \"Invoice link\", \"ParentId\": 1, \"Type\": 2, \"TargetId\": 4, \"CreatorSid\": \"S-1-9-1-1000\" },");
            using (var helper = StartHelper())
            {
                string file = Done(Run(helper, Report("EntryEffectiveRights", "table", With(Trustees("S-1-9-1-1002", "1", "bob", "LF"),
                    "SelectedRights", "1,2,4", "Entries", "7"))));

                string html = File.ReadAllText(file);
                Assert.Contains("<h3>Effective rights for &#39;Invoice 7&#39;", html);
                Assert.Contains("<td >bob</td><td >REPOSITORY_USER</td><td >YES</td><td >YES</td><td >YES</td>", html);
            }
        }

        [Fact]
        public void UserRightsReportAsExcelHasASheetForEachUser()
        {
            using (var helper = StartHelper())
            {
                string file = Done(Run(helper, Report("UserEffectiveRights", "excel", With(Trustees(
                    "S-1-9-1-1003", "0", "Sales", "LF",
                    "S-1-9-1-1002", "1", "bob", "LF"), "SelectedRights", "1,2,4", "Entries", "2"))));

                using (var workbook = new XLWorkbook(file))
                {
                    Assert.Equal(new[] { "ann", "bob" }, workbook.Worksheets.Select(s => s.Name).OrderBy(n => n));
                    var ann = workbook.Worksheet("ann");
                    Assert.Equal("Effective rights for 'ann'", ann.Cell(1, 1).GetString());
                    Assert.Equal(new[] { "Contracts", "\\Contracts", "Folder", "YES", "YES", "---" }, Enumerable.Range(1, 6).Select(c => ann.Cell(4, c).GetString()));
                    var bob = workbook.Worksheet("bob");
                    var invoice = bob.RowsUsed().Single(r => r.Cell(1).GetString() == "Invoice 7");
                    Assert.Equal(new[] { "YES", "YES", "YES" }, Enumerable.Range(4, 3).Select(c => invoice.Cell(c).GetString()));
                    var lease = bob.RowsUsed().Single(r => r.Cell(1).GetString() == "Lease 2024");
                    Assert.Equal(new[] { "---", "---", "---" }, Enumerable.Range(4, 3).Select(c => lease.Cell(c).GetString()));
                }

                var none = Run(helper, Report("UserEffectiveRights", "excel", With(Trustees("S-1-9-1-1004", "0", "Nobody", "LF"),
                    "SelectedRights", "1", "Entries", "2")));
                Assert.Equal("NO_USERS_FOUND", none["ErrorMessage"]);
            }
        }

        Dictionary<string, string> Export(string output, string pages, string password)
        {
            return new Dictionary<string, string>
            {
                { "OperationName", "ExportPDF" }, { "SerializedConnection", "Repository=Repo;Server=localhost;Session=test-session" },
                { "DocumentID", "4" }, { "OutputPath", output }, { "Pages", pages }, { "Password", password }, { "Watermark", "" },
                { "SuperCompression", "1" }, { "PdfAnnotations", "0" }, { "ApplyRedactions", "0" }, { "IncludeAnnotations", "0" },
                { "IncludeText", "1" }, { "PdfA", "0" }, { "BlackoutCharacter", "X" }, { "DemoLicense", "0" },
            };
        }

        static string PageContent(PdfReader reader, int page)
        {
            return System.Text.Encoding.ASCII.GetString(reader.GetPageContent(page));
        }

        [Fact]
        public void ExportPdfWritesTheDocumentsPagesAndEncryptsWithThePassword()
        {
            string all = Path.Combine(m_temp, "all.pdf"), locked = Path.Combine(m_temp, "locked.pdf");
            using (var helper = StartHelper())
            {
                Done(Run(helper, Export(all, "", "")));
                Done(Run(helper, Export(locked, "2", "s3cret")));
            }

            var reader = new PdfReader(all);
            try
            {
                Assert.Equal(2, reader.NumberOfPages);
                Assert.Contains("Amount due: 120.00", PageContent(reader, 1));
                Assert.Contains("Terms: 30 days", PageContent(reader, 2));
            }
            finally { reader.Close(); }
            Assert.ThrowsAny<Exception>(() => new PdfReader(locked).Close());
            reader = new PdfReader(locked, System.Text.Encoding.UTF8.GetBytes("s3cret"));
            try
            {
                Assert.Equal(1, reader.NumberOfPages);
                Assert.Contains("Terms: 30 days", PageContent(reader, 1));
            }
            finally { reader.Close(); }
        }

        [Fact]
        public void GeneratePagesImportsEachPdfPageIntoTheDocument()
        {
            string pdf = Path.Combine(m_temp, "in.pdf");
            var document = new iTextSharp.text.Document(new Rectangle(216, 144));
            using (FileStream fs = File.Create(pdf))
            {
                PdfWriter.GetInstance(document, fs);
                document.Open();
                document.Add(new Paragraph("Line 1"));
                document.NewPage();
                document.Add(new Paragraph("Line 2"));
                document.Close();
            }
            var options = new Dictionary<string, string>
            {
                { "OperationName", "GeneratePages" }, { "SerializedConnection", "Repository=Repo;Server=localhost;Session=test-session" },
                { "DocumentID", "3" }, { "Mode", "ImportPDFFile" }, { "ImageResolution", "144" },
            };
            using (var helper = StartHelper())
            {
                var missing = Run(helper, options);
                Assert.Equal("Missing Path & FileContents parameters", missing["ErrorMessage"]);

                options["Path"] = pdf;
                var status = Run(helper, options);
                Done(status);
                Assert.Equal("2", status["TotalPagesProcessed"]);
            }

            string content = Path.Combine(m_temp, "store", "Repo", "content", "3");
            Assert.Equal(new[] { "Line 1", "Line 2" }, new[] { "p7.txt", "p8.txt" }.Select(f => File.ReadAllText(Path.Combine(content, f)).Trim()));
            using (var image = System.Drawing.Image.FromFile(Path.Combine(content, "p8.img")))
                Assert.Equal(new System.Drawing.Size(432, 288), image.Size);
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Path.Combine(content, "edoc.bin")));
        }

        [Fact]
        public void AdfsLoginTradesTheSignInPageForASessionKey()
        {
            using (var helper = StartHelper())
            {
                var status = Run(helper, new Dictionary<string, string>
                {
                    { "OperationName", "ADFSLogin" }, { "ClientVersion", "11.0" },
                    { "ADFSUrl", m_servers.Adfs.Url + "/adfs/ls/?wa=wsignin1.0&wtrealm=urn:obnevio:cloud" },
                });
                Done(status);
                Assert.Matches("^[0-9a-f]{32}$", status["CloudToken"]);
                Assert.Contains("\"SessionKey\":\"" + status["CloudToken"] + "\"", status["ResponseBody"]);
                Assert.Contains("\"UserName\":\"cdiaz@corp.example\"", status["ResponseBody"]);

                var refused = Run(helper, new Dictionary<string, string>
                {
                    { "OperationName", "ADFSLogin" }, { "ClientVersion", "11.0" },
                    { "ADFSUrl", m_servers.Adfs.Url + "/adfs/ls/?wa=wsignin1.0&wtrealm=urn:elsewhere" },
                });
                Assert.Contains("(400) Bad Request", refused["ErrorMessage"]);
                Assert.False(refused.ContainsKey("CloudToken"));
            }
        }

        [Fact]
        public void CancelStopsARunningOperationAndGetStatusTellsUnknownIds()
        {
            string file = Path.Combine(m_temp, "long.xlsx");
            var options = new Dictionary<string, string>
            {
                { "OperationName", "GenerateExcelReport" }, { "FilePath", file }, { "WorksheetName", "Long" },
                { "ColCount", "1" }, { "RowCount", "20000" }, { "StartIndex", "0" }, { "Header0", "N" },
            };
            for (int r = 0; r < 20000; r++)
                options[r + "_0i"] = r.ToString();
            using (var helper = StartHelper())
            {
                string id = helper.Send("BeginOperation", options)["OperationID"];
                Assert.Empty(helper.Send("Cancel", new Dictionary<string, string> { { "OperationID", id } }));
                Done(helper.Wait(id));
                Assert.Equal("Unknown operation ID", helper.Send("GetStatus", new Dictionary<string, string> { { "OperationID", "nope" } })["ErrorMessage"]);
            }
            using (var workbook = new XLWorkbook(file))
                Assert.InRange(workbook.Worksheet("Long").LastRowUsed().RowNumber(), 1, 20000);
        }

        [Fact]
        public void AMalformedFrameEndsTheHelperWithoutAnAnswer()
        {
            using (var helper = StartHelper())
            {
                byte[] frame = { 0x04, 0xDD, 0x71, 0x53, 0, 0, 0, 2, (byte)'E', 0, 0x04, 0xDA, 0x71, 0x52 };
                helper.Pipe.Write(frame, 0, frame.Length);
                helper.Pipe.Flush();
                Assert.True(helper.Process.WaitForExit(30000));
                int answer;
                try { answer = helper.Pipe.ReadByte(); }
                catch (IOException) { answer = -1; }
                Assert.Equal(-1, answer);
            }
        }

        [Fact]
        public void ExitAnswersWithNothingAndEndsTheHelper()
        {
            using (var helper = StartHelper())
            {
                Assert.Empty(helper.Send("Exit"));
                Assert.True(helper.Process.WaitForExit(30000));
                Assert.Equal(0, helper.Process.ExitCode);
            }
        }
    }
}
