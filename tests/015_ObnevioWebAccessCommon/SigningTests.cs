using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Web;
using System.Xml;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using WebAccessServices.HttpHandlers;
using Xunit;

namespace Obnevio.Tests.Signing
{
    [Collection("Web app session")]
    public class SigningTests
    {
        private static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        private static WebAccessSite<SigningDomain> SignedInSite()
        {
            var site = new WebAccessSite<SigningDomain>();
            site.Site.SignInBehindLicence(WebAccessSite<SigningDomain>.Repository, "admin", WebAccessSite<SigningDomain>.Password);
            return site;
        }

        [Fact]
        public void AnUploadedSignedBriefcaseListsItsSignaturesUntilItChanges()
        {
            using (var site = SignedInSite())
            {
                byte[] briefcase = site.Site.ExportBriefcase("Contract", "The parties agree.");
                Assert.Equal("signed=False", site.Site.UploadedSignatures("plain.lfb", briefcase));

                byte[] signed = site.Site.Sign(briefcase, Security.SecurityTests.SignerPfx, "test", "approved", Png);
                // the certificate is self-signed: the signature holds, its chain reaches no trusted root
                Assert.Equal("signed=True; Signer Test approved image/png valid=True certificate=False 3: " + StringTable.GetString("UNTRUSTED_CERT_CHAIN_MSG"),
                    site.Site.UploadedSignatures("box.lfb", signed));

                Assert.Equal("signed=True; Signer Test approved image/png valid=False certificate=False 2: " + StringTable.GetString("DOCUMENT_MODIFIED_MSG"),
                    site.Site.UploadedSignatures("box.lfb", SigningDomain.ChangeEntry(signed, "briefcase.json")));
            }
        }

        [Fact]
        public void TheSignatureImagePageSendsTheSignersImageOrTheNoImagePicture()
        {
            using (var site = SignedInSite())
            {
                byte[] signed = site.Site.Sign(site.Site.ExportBriefcase("Contract", "The parties agree."), Security.SecurityTests.SignerPfx, "test", "approved", Png);
                string token = site.Site.Upload("box.lfb", signed);
                Assert.Equal(Convert.ToBase64String(Png), Convert.ToBase64String(site.Site.SignatureImage(token, 0)));
                // past the last signature: the no-image picture (a PNG)
                Assert.Equal("89504E47", BitConverter.ToString(site.Site.SignatureImage(token, 1), 0, 4).Replace("-", ""));
            }
        }
        [Fact]
        public void AnExternalImportListsTheFilesTheAddInSentToItInNameOrder()
        {
            using (var site = SignedInSite())
            {
                Assert.Equal("folder=1 shared=True files=a.txt:1,b.txt:22", site.Site.ExternalImport("b.txt", "a.txt"));
            }
        }

        [Fact]
        public void AScannedPageIsKeptAsAPngOfItsGroupUntilRemoved()
        {
            using (var site = SignedInSite())
            {
                Assert.Equal("page1.bmp image/bmp g1/2 image/png 89504E47 removed", site.Site.UploadScannedPage("page1.bmp", "g1", 2));
            }
        }
    }

    /// <summary>The briefcase signing side of the web app in a signed-in session.</summary>
    public sealed class SigningDomain : WebAccessDomain
    {
        private WARepository Repo { get { return Repository(WebAccessSite<SigningDomain>.Repository); } }

        /// <summary>A briefcase of a new document with a page of that text, as the repository's briefcase exporter writes it.</summary>
        public byte[] ExportBriefcase(string name, string text)
        {
            var doc = new DocumentInfo(Repo.Session);
            doc.Create(Folder.GetRootFolder(Repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            doc.AppendPage().WriteTextData(text);
            string path = Path.GetTempFileName();
            try
            {
                using (var exporter = new BriefcaseExporter(Repo.Session) { BriefcaseName = name })
                {
                    exporter.AddEntry(doc);
                    exporter.EndExport(exporter.BeginExport(path, null, null));
                }
                return File.ReadAllBytes(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Signs a briefcase as the signing client and SigningService.SignBriefcase do: an XML
        /// signature over the briefcase's hash (GetBriefcaseHash) with the certificate's key and the
        /// certificate, added with the comment and image.
        /// </summary>
        public byte[] Sign(byte[] briefcase, string pfxBase64, string password, string comment, byte[] image)
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllBytes(path, briefcase);
                using (var reader = new BriefcaseReader())
                {
                    reader.Open(path);
                    var certificate = new X509Certificate2(Convert.FromBase64String(pfxBase64), password, X509KeyStorageFlags.Exportable);
                    var signed = new SignedXml(new XmlDocument()) { SigningKey = certificate.PrivateKey };
                    var content = new XmlDocument();
                    content.AppendChild(content.CreateElement("BriefcaseHash")).InnerText = Convert.ToBase64String(reader.CalculatedHash);
                    signed.AddObject(new DataObject { Id = "briefcase", Data = content.ChildNodes });
                    signed.AddReference(new Reference("#briefcase"));
                    signed.KeyInfo = new KeyInfo();
                    signed.KeyInfo.AddClause(new KeyInfoX509Data(certificate));
                    signed.ComputeSignature();
                    reader.AddRawSignature(new BriefcaseSignature
                    {
                        Value = System.Text.Encoding.UTF8.GetBytes(signed.GetXml().OuterXml), Comments = comment, Image = image, ImageMimeType = "image/png",
                    });
                }
                return File.ReadAllBytes(path);
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>The briefcase with one of its entries changed (a byte added).</summary>
        public static byte[] ChangeEntry(byte[] briefcase, string entryName)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(briefcase, 0, briefcase.Length);
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Update, true))
                using (Stream entry = zip.GetEntry(entryName).Open())
                {
                    entry.Seek(0, SeekOrigin.End);
                    entry.WriteByte((byte)' ');
                }
                return stream.ToArray();
            }
        }

        /// <summary>Keeps a file as the upload page does; returns its token.</summary>
        public string Upload(string fileName, byte[] content)
        {
            return UploadManager.Put(new MemoryStream(content), fileName, Session.SessionID, "").ToString();
        }

        /// <summary>
        /// An uploaded briefcase's signatures as the import asks for them (SigningService.IsSignedBriefcase)
        /// and the briefcase signature dialog shows them: "signed=...; signer comments image valid certificate status: message" each.
        /// </summary>
        public string UploadedSignatures(string fileName, byte[] briefcase)
        {
            string token = Upload(fileName, briefcase);
            string text = "signed=" + new SigningService().IsSignedBriefcase(token);
            foreach (WABriefcaseSignature sig in UploadManager.GetBriefcaseSignatures(Token.Parse(token)))
            {
                SignatureStatus status = WACertificateInfo.GetBriefcaseSignatureStatus(sig, Repo);
                text += string.Format("; {0} {1} {2} valid={3} certificate={4} {5}: {6}", new WACertificateInfo(sig).IssuedToName, sig.Comments, sig.ImageMimeType,
                    status.IsSignatureValid, status.IsCertificateVerified, status.Status, status.ValidationMessage);
            }
            return text;
        }

        private T Call<T>(Func<UploadService, T> method)
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            HttpContext.Current = Context;
            try
            {
                return method(new UploadService());
            }
            finally
            {
                HttpContext.Current = null;
            }
        }

        /// <summary>
        /// An import from outside the browser: the browser begins it (UploadService.BeginExternalImport
        /// into the root folder), the add-in sends each file (OfficeIntegrationService.ImportFile,
        /// the i-th file i*21+1 bytes) and the browser asks for what came (GetExternalImportInfo).
        /// </summary>
        public string ExternalImport(params string[] names)
        {
            return Call(service =>
            {
                ExternalImportInitInfo init = service.BeginExternalImport(WebAccessSite<SigningDomain>.Repository, 1, "file");
                for (int i = 0; i < names.Length; i++)
                {
                    var result = new Obnevio.WebAccess.App_Services.OfficeIntegrationService().ImportFile(WebAccessSite<SigningDomain>.Repository,
                        new Obnevio.WebAccess.App_Services.OfficeIntegrationService.OPFileImportData
                        {
                            ImportToken = init.ImportToken, FileName = names[i], MimeType = "text/plain", Data = new byte[21 * names.Length + 1], DataLength = 21 * (names.Length - 1 - i) + 1,
                        });
                    if (!result.Success)
                        return "failed: " + result.Error.Message;
                }
                ExternalImportCompletionInfo info = service.GetExternalImportInfo(WebAccessSite<SigningDomain>.Repository, init.ImportToken);
                return string.Format("folder={0} shared={1} files={2}", info.FolderId, !string.IsNullOrEmpty(init.SharingKey),
                    string.Join(",", info.Files.Select(f => f.name + ":" + UploadManager.GetFileSize(Token.Parse(f.token)))));
            });
        }

        /// <summary>
        /// A scanned page (a bitmap) sent as the scanning page does (UploadService.UploadScannedImage), then
        /// removed (RemoveUploadedFile): "name mime group/rank kept-type first-bytes removed".
        /// </summary>
        public string UploadScannedPage(string name, string group, int rank)
        {
            return Call(service =>
            {
                byte[] bmp;
                using (var bitmap = new System.Drawing.Bitmap(2, 2))
                using (var stream = new MemoryStream())
                {
                    bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Bmp);
                    bmp = stream.ToArray();
                }
                var info = service.UploadScannedImage(WebAccessSite<SigningDomain>.Repository, group, rank, name, "image/bmp", Convert.ToBase64String(bmp));
                Token token = Token.Parse(info.token);
                string text = string.Format("{0} {1} {2}/{3} {4} {5}", info.name, info.mime, info.multiPageGroupID, info.multiPageGroupRank, UploadManager.GetMimeType(token),
                    BitConverter.ToString(File.ReadAllBytes(UploadManager.GetReadOnlyFilePath(token)), 0, 4).Replace("-", ""));
                service.RemoveUploadedFile(info.token);
                return text + (UploadManager.GetReadOnlyFilePath(token) == "" ? " removed" : " kept");
            });
        }

        /// <summary>The answer of the signature image page (BriefcaseSignatureImage.aspx) for the upload's signature.</summary>
        public byte[] SignatureImage(string token, int index)
        {
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            var worker = new CapturingWorkerRequest("/BriefcaseSignatureImage.aspx", "token=" + token + "&sigIdx=" + index);
            var context = new HttpContext(worker);
            HttpContext.Current = context;
            try
            {
                ((IHttpHandler)new Obnevio.WebAccess.BriefcaseSignatureImage()).ProcessRequest(context);
                context.Response.Flush();
                return worker.Body.ToArray();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
