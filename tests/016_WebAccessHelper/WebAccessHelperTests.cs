using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Obnevio.RepositoryAccess;
using Xunit;

namespace Obnevio.Tests.WebAccessHelperJobs
{
    [Collection("WebAccessHelper process")]
    public sealed class WebAccessHelperTests : IDisposable
    {
        readonly HelperProcess m_helper = new HelperProcess();

        public void Dispose()
        {
            m_helper.Dispose();
        }

        static int PdfPageCount(string path)
        {
            var reader = new PdfReader(path);
            try { return reader.NumberOfPages; } finally { reader.Close(); }
        }

        /// <summary>The page's content stream, where the text the exporter draws stands in plain strings.</summary>
        static string PdfPageText(string path, int pageIndex)
        {
            var reader = new PdfReader(path);
            try { return System.Text.Encoding.ASCII.GetString(reader.GetPageContent(pageIndex + 1)); } finally { reader.Close(); }
        }

        /// <summary>A PDF of the given number of pages, each with the text "Line N".</summary>
        string MakePdf(int pages)
        {
            string path = Path.Combine(m_helper.Folder, "in" + pages + ".pdf");
            var document = new iTextSharp.text.Document(PageSize.Letter);
            using (FileStream fs = File.Create(path))
            {
                PdfWriter.GetInstance(document, fs);
                document.Open();
                for (int i = 1; i <= pages; i++)
                {
                    if (i > 1)
                        document.NewPage();
                    document.Add(new Paragraph("Line " + i));
                }
                document.Close();
            }
            return path;
        }

        [Fact]
        public void GetHelperStatusAnswersOkAndListsOperations()
        {
            Dictionary<string, string> status = m_helper.Proxy.GetHelperStatus();
            Assert.Equal("ok", status["Status"]);
            Assert.Equal("", status["Operations"]);

            DocumentInfo doc = m_helper.CreateDocument("one", "only page");
            Dictionary<string, string> options = m_helper.ExportOptions(Path.Combine(m_helper.Folder, "one.pdf"));
            options["DocumentID"] = doc.Id.ToString();
            string id = m_helper.Begin("ExportPdf", options);
            m_helper.WaitForEnd(id);
            Assert.Equal(id, m_helper.Proxy.GetHelperStatus()["Operations"]);
        }

        [Fact]
        public void ExportPdfWritesEveryPageOfTheDocument()
        {
            DocumentInfo doc = m_helper.CreateDocument("two pages", "first page text", "second page text");
            string output = Path.Combine(m_helper.Folder, "out.pdf");
            Dictionary<string, string> options = m_helper.ExportOptions(output);
            options["DocumentID"] = doc.Id.ToString();

            Dictionary<string, string> status = m_helper.WaitForEnd(m_helper.Begin("ExportPdf", options));

            Assert.Equal("Done", status["State"]);
            Assert.Equal(2, PdfPageCount(output));
            Assert.Contains("second page text", PdfPageText(output, 1));
        }

        [Fact]
        public void ExportPdfHonoursThePageSelectionAndWatermark()
        {
            DocumentInfo doc = m_helper.CreateDocument("three pages", "page one", "page two", "page three");
            string output = Path.Combine(m_helper.Folder, "out.pdf");
            Dictionary<string, string> options = m_helper.ExportOptions(output);
            options["DocumentID"] = doc.Id.ToString();
            options["Pages"] = "3,1";
            options["Watermark"] = "CONFIDENTIAL";

            Dictionary<string, string> status = m_helper.WaitForEnd(m_helper.Begin("ExportPdf", options));

            Assert.Equal("Done", status["State"]);
            Assert.Equal(2, PdfPageCount(output));
            Assert.Contains("page one", PdfPageText(output, 0));
            Assert.Contains("CONFIDENTIAL", PdfPageText(output, 1));
            Assert.Contains("page three", PdfPageText(output, 1));
        }

        [Fact]
        public void ExportPdfRefusesASessionOfAnotherType()
        {
            DocumentInfo doc = m_helper.CreateDocument("doc", "text");
            Dictionary<string, string> options = m_helper.ExportOptions(Path.Combine(m_helper.Folder, "out.pdf"));
            options["DocumentID"] = doc.Id.ToString();
            options["Session"] = HelperProcess.Serialize(new System.Data.DataSet());

            Dictionary<string, string> status = m_helper.WaitForEnd(m_helper.Begin("ExportPdf", options));

            Assert.Contains("may not be deserialized", status["ErrorMessage"]);
            Assert.False(File.Exists(Path.Combine(m_helper.Folder, "out.pdf")));
        }

        [Fact]
        public void BatchExportPdfMergesTheDocumentsIntoOnePdf()
        {
            DocumentInfo a = m_helper.CreateDocument("a", "a1", "a2");
            DocumentInfo b = m_helper.CreateDocument("b", "b1");
            string output = Path.Combine(m_helper.Folder, "batch.pdf");
            Dictionary<string, string> options = m_helper.ExportOptions(output);
            options["DocumentIds"] = a.Id + "," + b.Id;

            Dictionary<string, string> status = m_helper.WaitForEnd(m_helper.Begin("BatchExportPdf", options));

            Assert.Equal("Done", status["State"]);
            Assert.Equal("2", status["EntriesExported"]);
            Assert.Equal(3, PdfPageCount(output));
            Assert.Contains("b1", PdfPageText(output, 2));
        }

        [Fact]
        public void BatchExportPdfStopsAtTheSizeLimit()
        {
            DocumentInfo a = m_helper.CreateDocument("a", "a1");
            DocumentInfo b = m_helper.CreateDocument("b", "b1");
            DocumentInfo c = m_helper.CreateDocument("c", "c1");
            string output = Path.Combine(m_helper.Folder, "batch.pdf");
            Dictionary<string, string> options = m_helper.ExportOptions(output);
            options["DocumentIds"] = a.Id + "," + b.Id + "," + c.Id;
            options["WebAccessHelperBatchExportLimit"] = "1";

            Dictionary<string, string> status = m_helper.WaitForEnd(m_helper.Begin("BatchExportPdf", options));

            Assert.Equal("ExceededResourceLimit", status["State"]);
            Assert.Equal("1", status["EntriesExported"]);
            Assert.Equal(1, PdfPageCount(output));
        }

        [Fact]
        public void GeneratePagesImportsThePdfIntoTheDocument()
        {
            var doc = new DocumentInfo(m_helper.Session);
            doc.Create(Folder.GetRootFolder(m_helper.Session), "imported", "", EntryNameOption.AutoRename);
            var options = new Dictionary<string, string>
            {
                { "DocInfo", HelperProcess.Serialize(doc) }, { "Path", MakePdf(2) }, { "Mode", "ImportPDFFile" }, { "ImageResolution", "72" },
            };

            Dictionary<string, string> status = m_helper.WaitForEnd(m_helper.Begin("GeneratePages", options));

            Assert.Equal("Done", status["State"]);
            Assert.Equal("2", status["TotalPagesProcessed"]);
            Assert.Equal(2, HelperProcess.Deserialize<DocumentInfo>(status["DocInfo"]).PageCount);
            DocumentInfo stored = Obnevio.RepositoryAccess.Document.GetDocumentInfo(doc.Id, m_helper.Session);
            Assert.Equal(2, stored.GetStatistics().ImagePageCount);
            Assert.Contains("Line 2", stored.GetPageInfo(2).ReadTextData());
            Assert.Equal("pdf", stored.Extension);
        }

        [Fact]
        public void CancelOperationStopsGeneratePagesPartWay()
        {
            var doc = new DocumentInfo(m_helper.Session);
            doc.Create(Folder.GetRootFolder(m_helper.Session), "imported", "", EntryNameOption.AutoRename);
            var options = new Dictionary<string, string>
            {
                { "DocInfo", HelperProcess.Serialize(doc) }, { "Path", MakePdf(30) }, { "Mode", "ImportPDFPages" }, { "ImageResolution", "300" },
            };
            string id = m_helper.Begin("GeneratePages", options);
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!m_helper.Proxy.GetOperationStatus(id).ContainsKey("PagesProcessed") && DateTime.Now < end)
                System.Threading.Thread.Sleep(50);

            m_helper.Proxy.CancelOperation(id);
            Dictionary<string, string> status = m_helper.WaitForEnd(id);

            Assert.Equal("Done", status["State"]);
            int imported = Obnevio.RepositoryAccess.Document.GetDocumentInfo(doc.Id, m_helper.Session).PageCount;
            Assert.InRange(imported, 1, 29);
        }

        [Fact]
        public void AnUnknownOperationIsRefused()
        {
            Dictionary<string, string> ret = m_helper.Proxy.BeginOperation("Defragment", new Dictionary<string, string>());

            Assert.False(ret.ContainsKey("OperationID"));
            Assert.Contains("Unrecognized operation type 'Defragment'", ret["ErrorMessage"]);
            Assert.Equal("Unknown operation ID", m_helper.Proxy.GetOperationStatus("no-such-id")["ErrorMessage"]);
        }

        [Fact]
        public void ExitEndsTheProcess()
        {
            m_helper.Proxy.Exit();

            Assert.True(m_helper.Process.WaitForExit(30000));
        }
    }
}
