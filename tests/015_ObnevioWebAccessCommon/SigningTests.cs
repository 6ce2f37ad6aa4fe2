using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Web;
using System.Xml;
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
