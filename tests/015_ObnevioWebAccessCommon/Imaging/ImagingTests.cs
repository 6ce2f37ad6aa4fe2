using Obnevio.Tests.Support;
using Xunit;

namespace Obnevio.Tests.Imaging
{
    [Collection("Web app session")]
    public class ImagingTests
    {
        private const string Repo = WebAccessSite<ImagingDomain>.Repository;

        private static SignedIn SignedInSite(string repositoryAttributes = "")
        {
            var site = new SignedIn(repositoryAttributes);
            site.Site.UseTempFolder(site.Install);
            site.Site.SignInBehindLicence(Repo, "admin", WebAccessSite<ImagingDomain>.Password);
            return site;
        }

        /// <summary>The site signed in behind the licence; its web app is stopped as at shutdown before its domain goes.</summary>
        private sealed class SignedIn : System.IDisposable
        {
            private readonly WebAccessSite<ImagingDomain> m_site;
            public SignedIn(string repositoryAttributes) { m_site = new WebAccessSite<ImagingDomain>(repositoryAttributes); }
            public ImagingDomain Site { get { return m_site.Site; } }
            public string Install { get { return m_site.Install; } }

            public void Dispose()
            {
                m_site.Site.Stop();
                m_site.Dispose();
            }
        }

        [Fact]
        public void PageThumbnailIsThePageImageScaledIntoTheThumbnailBox()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 2, 850, 1100, 100);
                Assert.Equal("200 image/png 77x100", site.Site.Get("Obnevio.WebAccess.Common.Imaging.ThumbnailImageHandler",
                    "Thumbnail.aspx?repoName=" + Repo + "&documentId=" + doc + "&pageNum=2&versionNum=0"));
            }
        }

        [Fact]
        public void ThumbnailOfAPageTheDocumentDoesNotHaveIsTheErrorPicture()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 2, 850, 1100, 100);
                // The handler answers with its 100 by 120 "general error" picture, not an exception.
                Assert.Equal("200 image/png 100x120", site.Site.Get("Obnevio.WebAccess.Common.Imaging.ThumbnailImageHandler",
                    "Thumbnail.aspx?repoName=" + Repo + "&documentId=" + doc + "&pageNum=3&versionNum=0"));
            }
        }
        [Fact]
        public void GridImageTheBrowserHoldsByItsETagIsAnsweredNotModifiedWithNoBody()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 1, 850, 1100, 100);
                Assert.Equal("304, 0 bytes", site.Site.GetAgainWithETag("Obnevio.WebAccess.Common.Imaging.GridViewImageHandler", "GridView.aspx?repo=" + Repo + "&id=" + doc));
            }
        }

        [Fact]
        public void AnnotationAddedToAPageIsReadBackWithItsValues()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 2, 850, 1100, 100);
                site.Site.AddAnnotation(doc, 2, "ann_1", "Create", ((int)LFSO91Lib.Annotation_Type.RECTANGLEANN).ToString(),
                    "Top", "100", "Left", "50", "Bottom", "300", "Right", "400", "LineColor", "255", "Comment", "Signed copy");
                string[] rects = site.Site.Annotations(doc, 2, LFSO91Lib.Annotation_Type.RECTANGLEANN);
                Assert.Equal(new[] { "1 admin " + (int)LFSO91Lib.Annotation_Type.RECTANGLEANN + " Signed copy {\"BoxStyle\":1,\"FillColor\":16777215,\"LineColor\":255," +
                    "\"LineStyle\":0,\"Thickness\":1,\"Opacity\":100,\"Rectangle\":{\"Top\":100,\"Bottom\":300,\"Left\":50,\"Right\":400}}" }, rects);

                // A later change of the saved annotation (its id now) replaces the value; Remove deletes it.
                site.Site.AddAnnotation(doc, 2, "1", "Comment", "Void");
                Assert.Contains(" Void {", site.Site.Annotations(doc, 2, LFSO91Lib.Annotation_Type.RECTANGLEANN)[0]);
                site.Site.AddAnnotation(doc, 2, "1", "Remove", "1");
                Assert.Empty(site.Site.Annotations(doc, 2, LFSO91Lib.Annotation_Type.RECTANGLEANN));
            }
        }

        [Fact]
        public void ChangesOfAnAnnotationThePageDoesNotHaveFailTheSaveAndStayPending()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 1, 850, 1100, 100);
                Assert.Equal("Exception: APPLYANNOTATIONCHANGES_PROMPT_ANNOTATION_NOT_FOUND", site.Site.TryAddAnnotation(doc, 1, "42", "Comment", "Lost"));
                Assert.Equal(new[] { "1_42" }, site.Site.PendingAnnotationChanges(doc));
            }
        }

        [Fact]
        public void WopiClientGetsTheFileInfoAndContentsOfADocument()
        {
            using (var site = SignedInSite())
            {
                byte[] content = System.Text.Encoding.UTF8.GetBytes("Quarterly figures");
                int doc = site.Site.AddElectronicDocument("Figures", content, "application/vnd.openxmlformats-officedocument.wordprocessingml.document");
                string info = site.Site.Wopi(doc, 0, "CheckFileInfo");
                Assert.StartsWith("200 {", info);
                var fileInfo = Newtonsoft.Json.Linq.JObject.Parse(info.Substring(4));
                Assert.Equal("Figures.docx", (string)fileInfo["BaseFileName"]);
                Assert.Equal(content.Length, (int)fileInfo["Size"]);
                Assert.Equal("admin", (string)fileInfo["UserFriendlyName"]);
                Assert.True((bool)fileInfo["UserCanWrite"]);
                // GetFile sends the contents with the version CheckFileInfo reported.
                Assert.Equal("200 " + fileInfo["Version"] + " Quarterly figures", site.Site.Wopi(doc, 0, "GetFile"));
            }
        }

        [Fact]
        public void WopiClientGetsTheFileInfoOfAnEarlierVersionOfADocumentWhoseNameHasBraces()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddElectronicDocument("Figures {Q1}", new byte[] { 1, 2, 3 }, "application/vnd.openxmlformats-officedocument.wordprocessingml.document");
                site.Site.PutUnderVersionControl(doc);
                string info = site.Site.Wopi(doc, 1, "CheckFileInfo");
                Assert.StartsWith("200 {", info);
                Assert.Equal(string.Format(Obnevio.WebAccess.Resources.StringTable.GetString("DOC_NAME_AND_REV_FORMATTER"), "Figures {Q1}", 1) + ".docx",
                    (string)Newtonsoft.Json.Linq.JObject.Parse(info.Substring(4))["BaseFileName"]);
            }
        }

        [Fact]
        public void WopiClientRequestSignedWithItsProofKeyReachesTheAccessTokenWhereTheLicenceRefuses()
        {
            using (var client = new WopiClient())
            using (var site = SignedInSite("AllowConnectionSharing=\"true\""))
            {
                site.Site.UseWopiClient(site.Install, client.BaseUrl);
                int doc = site.Site.AddElectronicDocument("Figures", new byte[] { 1, 2, 3 }, "application/vnd.openxmlformats-officedocument.wordprocessingml.document");
                string clientUrl = site.Site.WopiClientUrl(doc, "docx");
                Assert.StartsWith(client.BaseUrl + "/wv/wordviewerframe.aspx?WOPISrc=", clientUrl);
                var query = System.Web.HttpUtility.ParseQueryString(new System.Uri(clientUrl).Query);
                string wopiUrl = query["WOPISrc"] + "?access_token=" + System.Uri.EscapeDataString(query["access_token"]);
                Assert.EndsWith("/wopi/files/r_Repo_" + doc + "_0?access_token=" + System.Uri.EscapeDataString(query["access_token"]), wopiUrl);

                // Signed by another key: refused at the proof, before the access token is looked at.
                Assert.Equal("500 ", site.Site.WopiClientRequest(wopiUrl, client.ProofHeaders(wopiUrl, query["access_token"], false)));
                // Signed by the client: the access token joins the shared connection, which the licence refuses.
                Assert.StartsWith("500 LICENSE_READER_EXCEPTION The licence file ", site.Site.WopiClientRequest(wopiUrl, client.ProofHeaders(wopiUrl, query["access_token"], true)));
            }
        }

        [Fact]
        public void PageListOfADocumentGivesEachPageWithTheSizesOfItsImageAndText()
        {
            using (var site = SignedInSite())
            {
                int doc = site.Site.AddDocument("Scan", 2, 850, 1100, 100);
                int image = site.Site.PageImageSize(850, 1100, 100);
                Assert.Equal(new[] { "1 " + image + " 14 True", "2 " + image + " 14 True" }, site.Site.PageInfos(doc));
            }
        }

        [Fact]
        public void BitmapSavedToBytesIsAPngImage()
        {
            byte[] bmp;
            using (var image = new System.Drawing.Bitmap(4, 3))
            using (var stream = new System.IO.MemoryStream())
            {
                image.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                bmp = stream.ToArray();
            }
            byte[] saved = Obnevio.WebAccess.Common.ImageAdjustment.BitmapUtility.SaveBitmapToByteArray(new Obnevio.Imaging.Core.LfWriteableBitmap(bmp));
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, System.Linq.Enumerable.Take(saved, 4));
        }
    }
}
