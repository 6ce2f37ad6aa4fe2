using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Text;
using System.Web;
using System.Web.SessionState;
using Newtonsoft.Json.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Export;
using Obnevio.WebAccess.Common.Security;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Resources;
using WebAccessServices.HttpHandlers;
using Xunit;

namespace Obnevio.Tests.Reports
{
    [Collection("Web app session")]
    public class ReportTests
    {
        private static WebAccessSite<ReportDomain> SignedInSite()
        {
            var site = new WebAccessSite<ReportDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<ReportDomain>.Repository, "admin", WebAccessSite<ReportDomain>.Password);
            return site;
        }

        [Fact]
        public void SecurityReportServiceReportsTheTrusteesRightsOnAFolderAsCsv()
        {
            using (var site = SignedInSite())
            {
                int folder = site.Site.CreateFolder(1, "Contracts");
                string admin = site.Site.UserSid();
                string report = site.Site.EntryRightsReportThroughService(new[] { folder }, new[] { admin }, new[] { "Brs", "Del" });
                string[] parts = report.Split('|');
                Assert.True(parts.Length == 3, report);
                Assert.Equal("text/csv", parts[1]);
                string[] lines = parts[2].Split('\n');
                string yes = StringTable.GetString("YES");
                Assert.Equal(folder + " (\\Contracts)", lines[1]);
                Assert.Equal("admin,," + yes + "," + yes, lines[3]);
            }
        }

        [Fact]
        public void SecurityReportOnTheDocumentsInUseViewCoversTheLockedDocuments()
        {
            using (var site = SignedInSite())
            {
                int folder = site.Site.CreateFolder(1, "Drafts");
                int locked = site.Site.CreateDocument(folder, "Plan", "text/plain", "plan");
                site.Site.CreateDocument(folder, "Memo", "text/plain", "memo");
                site.Site.Lock(locked);
                string report = site.Site.EntryRightsReportThroughService(new[] { (int)SpecialEntry.RecentlyLockedDocs }, new[] { site.Site.UserSid() }, new[] { "Rea" });
                Assert.Contains(locked + " (\\Drafts\\Plan)", report);
                Assert.DoesNotContain("Memo", report);
            }
        }

        [Fact]
        public void BriefcaseExportOfAFolderHoldsItsDocumentsAndIsDownloadedFromTheExportStore()
        {
            using (var site = SignedInSite())
            {
                int folder = site.Site.CreateFolder(1, "Projects");
                site.Site.CreateDocument(folder, "Budget", "text/plain", "budget 2027");
                int sub = site.Site.CreateFolder(folder, "Old");
                site.Site.CreateDocument(sub, "Minutes", "text/plain", "minutes");
                string result = site.Site.ExportBriefcase(folder);
                string[] parts = result.Split(new[] { '|' }, 3);
                Assert.True(parts.Length == 3, result);
                Assert.Equal("application/briefcase", parts[0]);
                Assert.Contains("Projects.lfb", parts[1]);
                using (var zip = new ZipArchive(new MemoryStream(Encoding.GetEncoding("ISO-8859-1").GetBytes(parts[2]))))
                {
                    JObject manifest = JObject.Parse(new StreamReader(zip.GetEntry("briefcase.json").Open()).ReadToEnd());
                    Assert.Equal("Projects", (string)manifest["name"] ?? (string)manifest["Name"]);
                    string names = manifest.ToString();
                    Assert.Contains("Budget", names);
                    Assert.Contains("Minutes", names);
                }
            }
        }

        [Fact]
        public void ListingReportOfAFolderListsItsEntriesWithSubfoldersAsCsvAndJson()
        {
            using (var site = SignedInSite())
            {
                int folder = site.Site.CreateFolder(1, "Projects");
                int budget = site.Site.CreateDocument(folder, "Budget", "text/plain", "budget 2027");
                int sub = site.Site.CreateFolder(folder, "Old");
                int minutes = site.Site.CreateDocument(sub, "Minutes", "text/plain", "minutes");

                // the listing's columns as the report dialog gets them: id, name and type
                string csv = site.Site.ListingReport(folder, "I,N,T", GenerateReportListingType.CSV, true);
                string[] parts = csv.Split('|');
                Assert.True(parts.Length == 3, csv);
                Assert.Equal("text/csv", parts[0]);
                Assert.Contains(StringTable.GetString("DEFAULT_PRINTABLE_LIST_FILENAME") + ".csv", parts[1]);
                string[] lines = parts[2].Split('\n');
                string id = StringTable.Localize(SystemColumn.Id), type = StringTable.Localize(SystemColumn.EntryType);
                Assert.Equal(id + "\t" + StringTable.Localize(SystemColumn.Name) + "\t" + type + "\t", lines[0]);
                // the folder's children (its subfolder first), then what is in the subfolder
                Assert.Equal(new[] { sub + " Old", budget + " Budget", minutes + " Minutes" }, lines.Skip(1).Where(l => l.Length > 0).Select(l => l.Split('\t')[0] + " " + l.Split('\t')[1]));

                string json = site.Site.ListingReport(folder, "I,T", GenerateReportListingType.JSON, false).Split('|')[2];
                var rows = JArray.Parse(json);
                Assert.Equal(new[] { sub, budget }.Select(n => n.ToString()), rows.Select(r => (string)r[id]));

                // the listing's filter (a search condition) keeps the rows it finds, below the folder too
                string filtered = site.Site.ListingReport(folder, "I,T", GenerateReportListingType.CSV, true, "{LF:Name=\"M*\"}").Split('|')[2];
                Assert.Equal(new[] { minutes.ToString() }, filtered.Split('\n').Skip(1).Where(l => l.Length > 0).Select(l => l.Split('\t')[0]));
            }
        }

        [Fact]
        public void ListingReportOfARecordsViewListsTheRecordsInItsState()
        {
            using (var site = SignedInSite())
            {
                int record = site.Site.RecordInUse();
                string csv = site.Site.ListingReport((int)SpecialEntry.RecordsView, "I,N", GenerateReportListingType.CSV, false, "", Listings.RecordsSubview.RecordsInUse);
                Assert.Equal(new[] { record + "\tContract\t" }, csv.Split('|')[2].Split('\n').Skip(1).Where(l => l.Length > 0));
            }
        }

        [Fact]
        public void FilePlanExportWritesARowPerRecordSeriesAndFolderWithItsSchedule()
        {
            using (var site = SignedInSite())
            {
                string plan = site.Site.FilePlan();
                string[] parts = plan.Split('|');
                Assert.True(parts.Length == 3, plan);
                Assert.Contains("100 Contracts", parts[2]);
                Assert.Contains("Case A", parts[2]);
                Assert.Contains("One year", parts[2]);
            }
        }

        [Fact]
        public void FilePlanExportQuotesASeriesDescriptionOfSeveralLinesWithQuotesInIt()
        {
            using (var site = SignedInSite())
            {
                string plan = site.Site.FilePlan("Signed contracts\nkept \"as is\"");
                string[] parts = plan.Split(new[] { '|' }, 3);
                Assert.True(parts.Length == 3, plan);
                Assert.Contains(",100,\"Signed contracts\nkept \"\"as is\"\"\",", parts[2]);
            }
        }

        [Fact]
        public void SignatureValidationReportTellsAModifiedDocumentsSignatureFromAnIntactOne()
        {
            using (var site = SignedInSite())
            {
                int folder = site.Site.CreateFolder(1, "Signed");
                int intact = site.Site.CreateDocument(folder, "Contract", "text/plain", "terms");
                int changed = site.Site.CreateDocument(folder, "Offer", "text/plain", "price 10");
                site.Site.Sign(intact);
                site.Site.Sign(changed);
                site.Site.CreateDocument(folder, "Notes", "text/plain", "unsigned");
                site.Site.Rewrite(changed, "price 12");

                string report = site.Site.SignatureReport(new[] { folder });
                string[] parts = report.Split('|');
                Assert.True(parts.Length == 3, report);
                Assert.Equal("text/csv", parts[1]);
                string[] rows = parts[2].Split('\n').Skip(1).Where(l => l.Length > 0).ToArray();
                Assert.Equal(2, rows.Length);
                string modified = StringTable.GetString("DOCUMENT_MODIFIED_MSG");
                Assert.Contains(modified, rows.Single(r => r.Split('\t')[1] == changed.ToString()));
                Assert.DoesNotContain(modified, rows.Single(r => r.Split('\t')[1] == intact.ToString()));
            }
        }

        [Fact]
        public void SignatureValidationReportQuotesASigningCommentOfSeveralLines()
        {
            using (var site = SignedInSite())
            {
                int folder = site.Site.CreateFolder(1, "Approved");
                site.Site.Sign(site.Site.CreateDocument(folder, "Contract", "text/plain", "terms"), "Approved\nby \"legal\"");

                string[] parts = site.Site.SignatureReport(new[] { folder }).Split(new[] { '|' }, 3);
                Assert.True(parts.Length == 3, parts[0]);
                Assert.Contains("\t\"Approved\nby \"\"legal\"\"\"\t", parts[2]);
            }
        }

        [Fact]
        public void TheSessionsTraceIsDownloadedOnceWithTheMessagesLoggedWhileItWasOn()
        {
            using (var site = SignedInSite())
            {
                string[] first = site.Site.TraceSessionAndDownload().Split(new[] { '|' }, 3);
                Assert.True(first.Length == 3, first[0]);
                Assert.Equal("text/plain", first[0]);
                Assert.Contains("WebAccessSessionTrace-", first[1]);
                Assert.Contains("Enabled session logging for session", first[2]);
                // the trace is deleted once downloaded
                Assert.DoesNotContain("Enabled session logging", site.Site.DownloadSessionTrace());
            }
        }
    }

    /// <summary>The web app's report and export jobs as its services and dialogs start them, signed in behind the licence check.</summary>
    public sealed class ReportDomain : WebAccessDomain
    {
        private WARepository Repo { get { return Repository(WebAccessSite<ReportDomain>.Repository); } }

        public string UserSid()
        {
            return Repo.Session.UserIdentity.Value;
        }

        public int CreateFolder(int parentId, string name)
        {
            var folder = new FolderInfo(Repo.Session);
            folder.Create(Folder.GetFolderInfo(parentId, Repo.Session), name, EntryNameOption.None);
            return folder.Id;
        }

        public int CreateDocument(int folderId, string name, string mimeType, string text)
        {
            byte[] content = Encoding.UTF8.GetBytes(text);
            var doc = new DocumentInfo(Repo.Session);
            doc.Create(Folder.GetFolderInfo(folderId, Repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            using (Stream s = doc.WriteEdoc(mimeType, content.Length))
            {
                s.Write(content, 0, content.Length);
            }
            return doc.Id;
        }

        /// <summary>Checks the document out, as the check-out dialog does: it is then in use.</summary>
        public void Lock(int documentId)
        {
            DocumentInfo doc = (DocumentInfo)Entry.GetEntryInfo(documentId, Repo.Session);
            doc.CheckOut();
        }

        /// <summary>
        /// Runs SecurityReportService's entry rights audit report (as the report dialog calls it) on
        /// the ids with the trustees and right columns, waits for the job and reads its file from
        /// the export store: "file name|mime type|text", or how it ended.
        /// </summary>
        public string EntryRightsReportThroughService(int[] ids, string[] sids, string[] columnCodes)
        {
            return Try(() =>
            {
                EnterRequest();
                TrusteeListItem[] trustees = sids.Select(sid => (TrusteeListItem)new GroupedTrusteeListItem(new AccountReference(new SecurityIdentifier(sid), Repo.Session))).ToArray();
                string token = new SecurityReportService().RunEntryRightsAuditReport(WebAccessSite<ReportDomain>.Repository, GenerateReportListingType.CSV, ids, null, null, trustees, columnCodes);
                ExportEntry entry = Wait(Token.Parse(token));
                if (entry.Status.State != ExportState.EXPORTED)
                {
                    return entry.Status.State + ": " + entry.Status.FailMsg;
                }
                return entry.Name + "|" + entry.MimeType + "|" + File.ReadAllText(ExportServiceManager.Instance.DataStore.GetLocalFile(entry));
            });
        }

        /// <summary>
        /// Exports the folder as a briefcase as the briefcase dialog starts it, waits for the job and
        /// downloads it through GetExportFile.aspx: "content type|content disposition|zip (Latin-1 text)", or how it ended.
        /// </summary>
        public string ExportBriefcase(int folderId)
        {
            return Try(() =>
            {
                EnterRequest();
                Token token = ExportServiceManager.Instance.StartExport(WebAccessSite<ReportDomain>.Repository, ExportType.Briefcase, new[] { folderId.ToString() },
                    null, null, null, null, null, -1, true);
                ExportEntry entry = Wait(token);
                if (entry.Status.State != ExportState.EXPORTED)
                {
                    return entry.Status.State + ": " + entry.Status.FailMsg;
                }
                return RequestPage(new Obnevio.WebAccess.Dialogs.Export.GetExportFile(), "/Dialogs/Export/GetExportFile.aspx",
                    "token=" + token + "&repo=" + WebAccessSite<ReportDomain>.Repository, Encoding.GetEncoding("ISO-8859-1"));
            });
        }

        /// <summary>
        /// Starts the listing report of the folder (or of a records view: -7 and the view) with the
        /// listing's columns (their codes) as the report dialog (GenerateReportDialog) fills its
        /// options for a folder without chosen entries,
        /// waits for it and downloads it through PrintableListings.aspx (token, repository, format)
        /// from the export store: "content type|content disposition|text", or how it ended.
        /// </summary>
        public string ListingReport(int folderId, string columnCodes, GenerateReportListingType type, bool subfolders, string listingFilter = "",
            Listings.RecordsSubview subview = Listings.RecordsSubview.None)
        {
            return Try(() =>
            {
                EnterRequest();
                var options = new ExportReportOptions
                {
                    m_listingType = type,
                    m_parentFolderId = folderId,
                    m_ids = new[] { folderId },
                    m_searchHandle = "",
                    m_searchString = "",
                    m_sortColumn = "",
                    m_listingFilter = listingFilter,
                    m_includeSubfolders = subfolders,
                    m_subview = subview,
                    m_listingRowFormatter = "<span class=\"CHClass\">{0}:</span><span class=\"CDClass\"> {1}</span><br />\n",
                    m_tableCellFormatter = "<td {1}>{0}</td>",
                    m_sepChar = ",",
                    m_columns = columnCodes.Split(',').Select(code => NewColumnDisplayManager.ParseColumn(Repo, code, 0)).ToList(),
                };
                Token token = ExportServiceManager.Instance.StartExportReport(WebAccessSite<ReportDomain>.Repository, options);
                ExportEntry entry = Wait(token);
                if (entry.Status.State != ExportState.EXPORTED)
                {
                    return entry.Status.State + ": " + entry.Status.FailMsg;
                }
                return RequestPage(new Obnevio.WebAccess.PrintableListings(), "/PrintableListings.aspx",
                    "token=" + token + "&r=" + WebAccessSite<ReportDomain>.Repository + "&t=" + type, Encoding.Unicode);
            });
        }

        /// <summary>The document "Contract" of the record folder "Case A" in the record series "100 Contracts" (a record), checked out: in use. Its id.</summary>
        public int RecordInUse()
        {
            ISession session = Repo.Session;
            var folder = new FolderInfo(session);
            folder.Create(Folder.GetRecordSeriesInfo(Folder.CreateRecordSeries(Folder.GetRootFolder(session), "100 Contracts", "100", EntryNameOption.None, session), session), "Case A", EntryNameOption.None);
            int record = CreateDocument(folder.Id, "Contract", "text/plain", "signed");
            folder.SetRecordFolder();
            Lock(record);
            return record;
        }

        /// <summary>
        /// Makes a record series (with the description, if given) with a record folder under a retention schedule and exports the
        /// file plan of the repository as the export file plan dialog starts it (CSV): "name|mime type|text".
        /// </summary>
        public string FilePlan(string seriesDescription = null)
        {
            return Try(() =>
            {
                ISession session = Repo.Session;
                var schedule = new Obnevio.RepositoryAccess.Records.DispositionScheduleInfo(session) { Name = "One year", RetentionMonths = 12 };
                schedule.SetFinalDisposition(Obnevio.RepositoryAccess.Records.DispositionType.Destroy, Obnevio.RepositoryAccess.Records.RetentionInstructions.Destroy);
                schedule.Save();
                int seriesId = Folder.CreateRecordSeries(Folder.GetRootFolder(session), "100 Contracts", "100", EntryNameOption.None, session);
                if (seriesDescription != null)
                {
                    EntryInfo series = Entry.GetEntryInfo(seriesId, session);
                    series.Comment = seriesDescription;
                    series.Save();
                }
                var folder = new FolderInfo(session);
                folder.Create(Folder.GetRecordSeriesInfo(seriesId, session), "Case A", EntryNameOption.None);
                folder.SetRecordFolder();
                var rfp = folder.GetRFProperties();
                rfp.DispositionScheduleId = schedule.Id;
                rfp.Save();

                EnterRequest();
                ExportEntry entry = Wait(ExportServiceManager.Instance.StartExportRmFilePlan(WebAccessSite<ReportDomain>.Repository, new[] { "1" }, "CSV", true));
                if (entry.Status.State != ExportState.EXPORTED)
                {
                    return entry.Status.State + ": " + entry.Status.FailMsg;
                }
                return entry.Name + "|" + entry.MimeType + "|" + File.ReadAllText(ExportServiceManager.Instance.DataStore.GetLocalFile(entry));
            });
        }

        /// <summary>Replaces the document's electronic file (the document changes after it was signed).</summary>
        public void Rewrite(int documentId, string text)
        {
            byte[] content = Encoding.UTF8.GetBytes(text);
            DocumentInfo doc = (DocumentInfo)Entry.GetEntryInfo(documentId, Repo.Session);
            using (Stream s = doc.WriteEdoc("text/plain", content.Length))
            {
                s.Write(content, 0, content.Length);
            }
        }

        /// <summary>A signer's certificate with its key (password "test"), self-signed.</summary>
        private const string SignerPfx = "MIIGMQIBAzCCBfcGCSqGSIb3DQEHAaCCBegEggXkMIIF4DCCAt8GCSqGSIb3DQEHBqCCAtAwggLMAgEAMIICxQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQI210F+XMh93wCAggAgIICmOsMWyva9rEzi4FdvCW2+qDzYrY7AVjEeu8zpu9V45SKJPUIGOm0dIYPqzsUxwpxIm5dqMBmW3WK+mdbAkeiek8SvMDXkSECuQ9qIVRoT0Bhd2G+5LD6bLCGsin6yxSfrMX+yQi3ko3p+El//2PJpz1ZMzXcxi6cXYFp2fm+ZsIynOmBWU/OoTCymsuYgEpgCw7/1jVSCUp17CKkok5GC0cfr7a7L1KIBm9hqz0XYKAl9vhhKJWeJNtedSW2kqvXHxkDtiCV2XoDTtwV42vo7VY1ymWbAGPU+m78YJxgsVrTA5+uCsv89gE4eWJiQczzGxtsva46lZCmd1khg+cJ9ILtS4eVQuAmBHXCetsP2/9THAa6je7R9Pp2JF5S/W76jZ6oO3MjMFXaDXaclj/wDMWUC5VkcKU6AwH61jFfkJYzF2UVT9P25hRn8h7QmAZSmr7tjFzX1ePjwMs/azjeRJr1bzGxKJsr7pfyXnV/D4bz9OFo9bYnh/TT/0h0IlhK/mG7aaFU1PQBzZo02x+9PdUMT25Hh4H+mpyVUGM8IupWIjQRHHhJT1H7+pCeaQfqYwlXojbEAaiJ/NEEj2VQ+RaS82X6LZAP2yWutzajgD8vDQODk3IqKIQ6nlVhuyZVfCGZSXI1S2jIO6oNtlWCXXOOYn+s02Xo8xOpm4Ye9Fi1kV9eXplYdkdazbVud4XChMgghpjDV7s3UoCep7VSTixEU2w8iDIRPpiPhcdI1WjimY3Y+luRnL5B/HfPSsgPBvqVmi2LDEoSA7+c02vMSlmZn7iY6LwaMI0a6EBz7m+ZR8z4JFITXG8nLNnsaHrrnmZgw8zo6zItss4MuIXM2rQSyzg4ahUnBGXQ4gcUQ/i0Kkek+USizV4wggL5BgkqhkiG9w0BBwGgggLqBIIC5jCCAuIwggLeBgsqhkiG9w0BDAoBAqCCAqYwggKiMBwGCiqGSIb3DQEMAQMwDgQIN2ebx2UvmOgCAggABIICgDDf66I4jsZ18V856z+EKHqv+jWr2qCaMiADPselAbqFqcZ8ZlOiZNWJFVnD0yM6NZQvmyH4H7dAvLvmr8hTUd/Tu0iGb5s662aEgNn4F/l76QUQ/3tVPe53ZLB14vqfZ3grMSeWcjn9VcTSFj0A2Eeyc9iFwejGYB/XTxSez/ljbg3DQt2HYw6VPwuEyxaO4tiRN/RO7Ilqnm0GfbzD24tqwwYM+21WSrNdCLyHV6NUT7aFUIuerNchmY2kwq3KCA/sA14/UYgIH24LRtop13X8/YLydO/duoj/Suu9j+mJypqv7+9w8hSPuki6ENhMq7KxUB1u+2G89tKtE/RbGDDwP9XvHhSXUCq6ixhodeXFfyH4tqQpo7WW2b0a1B0MyFy/ZA4osrT/azhswfADJu+Ekr0yg+jyYkyh+IEuyMzApfN3WijAMMq7eCz8GZmlrPHZlOFwtpqEwDrTVA7Ropr4gD2Va7c+gndZohoSJb06XWS29Q/gRfSdLgh8n7YxXJFZdoApnDwa6zfV+dcMcx/OOeYtx55ehrtxGVSRW+LGP+CuGgMGkJNANJtpW7WEmQWtOiD7jJLeoayTpFgwS/sKXYsuynhHGSRIUpzC41NJx8/8gVzhSqiRoT5KmtP4RaQbf5o3IgFAuSjsR8VFLUFKAjuIP0V18Vx2TxDYoBCrtHp8yq6iyRHD14L+dA9nmwhOmDZXpm0/JgAVYKkxncLCZrj6WgsmR/EOagijQpKTwtetJfpbqB7T67T8IPEiFOmLLbfR+qqkl7HIm/dTkwerYIAtM6sHwploG/P9UsbbAaKuTUs6daY2u02hqLWE23PODCvjpiNslt2EqFf2oH8xJTAjBgkqhkiG9w0BCRUxFgQU7ZpubhwKogCeTIZx8FJNhXEqEqkwMTAhMAkGBSsOAwIaBQAEFN1gd1qY0UWklymUxiD8qEQAx5brBAhRPe79vnvmDwICCAA=";

        /// <summary>Signs the document's manifest as the signing service saves a signature: the signer's key, RSA with SHA-1.</summary>
        public void Sign(int documentId, string comments = null)
        {
            var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(SignerPfx), "test",
                System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
            byte[] manifest = DocumentSignature.GetManifest(documentId, null, Repo.Session);
            try
            {
                new LfCertificateStore(Repo.Session).AddCertificate(new System.Security.Cryptography.X509Certificates.X509Certificate2(certificate.RawData), Repo.SessionAdapter.UserIdentity, false);
            }
            catch (ObnevioRepositoryException ex) when (ex.ErrorCode == 9002)
            {
                // the certificate is in the store already
            }
            var signature = new DocumentSignatureInfo(documentId, Repo.Session)
            {
                Certificate = certificate,
                Value = System.Security.Cryptography.X509Certificates.RSACertificateExtensions.GetRSAPrivateKey(certificate)
                    .SignData(manifest, System.Security.Cryptography.HashAlgorithmName.SHA1, System.Security.Cryptography.RSASignaturePadding.Pkcs1),
                Method = "RSA-SHA1",
                Comments = comments,
            };
            signature.Save();
        }

        /// <summary>The signature validation report (CSV) of the entries, as the export dialog starts it: "name|mime type|text".</summary>
        public string SignatureReport(int[] ids)
        {
            return Try(() =>
            {
                EnterRequest();
                ExportEntry entry = Wait(ExportServiceManager.Instance.StartExportDigSignValidationReport(WebAccessSite<ReportDomain>.Repository,
                    ids.Select(id => id.ToString()).ToArray(), "CSV", true));
                if (entry.Status.State != ExportState.EXPORTED)
                {
                    return entry.Status.State + ": " + entry.Status.FailMsg;
                }
                return entry.Name + "|" + entry.MimeType + "|" + File.ReadAllText(ExportServiceManager.Instance.DataStore.GetLocalFile(entry));
            });
        }

        /// <summary>
        /// Turns on the tracing of the session as the options page does (UserSettingsService), then
        /// downloads the trace: "content type|content disposition|text".
        /// </summary>
        public string TraceSessionAndDownload()
        {
            string traceId = Try(() =>
            {
                EnterRequest();
                return new UserSettingsService().EnableSessionTracing(WebAccessSite<ReportDomain>.Repository, (int)Logger.LogLevel.Important, null);
            });
            return DownloadSessionTrace();
        }

        /// <summary>Requests Dialogs/Export/DownloadSessionTraceLog.aspx in this session (the page's own code): "content type|content disposition|text".</summary>
        public string DownloadSessionTrace()
        {
            return RequestPage(new Obnevio.WebAccess.Dialogs.Export.DownloadSessionTraceLog(), "/Dialogs/Export/DownloadSessionTraceLog.aspx", "", Encoding.UTF8);
        }

        /// <summary>Runs the page's own code on a request of this session: "content type|content disposition|body as text".</summary>
        private string RequestPage(IHttpHandler page, string path, string query, Encoding encoding)
        {
            BeginRequest();
            var worker = new CapturingWorkerRequest(path, query);
            HttpContext context = new HttpContext(worker);
            SessionStateUtility.AddHttpSessionStateToContext(context, SessionContainer);
            HttpContext.Current = context;
            try
            {
                page.ProcessRequest(context);
                context.Response.Flush();
                string disposition;
                worker.Headers.TryGetValue("Content-Disposition", out disposition);
                return context.Response.ContentType + "|" + disposition + "|" + encoding.GetString(worker.Body.ToArray()).TrimStart('\uFEFF');
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        private ExportEntry Wait(Token token)
        {
            DateTime until = DateTime.Now.AddSeconds(60);
            ExportEntry entry;
            while ((entry = ExportServiceManager.Instance.GetExportEntry(token, Repo, true)).Status.State != ExportState.EXPORTED
                && entry.Status.State != ExportState.FAILED && DateTime.Now < until)
            {
                System.Threading.Thread.Sleep(100);
            }
            return entry;
        }

        /// <summary>The call's result, or the exception's type and message; the request ends with the call.</summary>
        private static new string Try(Func<string> action)
        {
            try
            {
                return action();
            }
            catch (Exception ex)
            {
                return ex.GetType().Name + ": " + ex.Message;
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
