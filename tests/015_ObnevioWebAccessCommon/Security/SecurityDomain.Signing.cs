using System;
using System.Collections.Generic;
using System.Linq;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.Tests.Support;
using WebAccessServices.HttpHandlers;

namespace Obnevio.Tests.Security
{
    /// <summary>The signing job's side of the security domain: documents signed and validated through SigningService.</summary>
    public sealed partial class SecurityDomain
    {
        /// <summary>Makes a document under the root folder with a page of that text; returns its id.</summary>
        public int CreatePagedDocument(string name, string text)
        {
            var doc = new DocumentInfo(Repo.Session);
            doc.Create(Folder.GetRootFolder(Repo.Session), name, "DEFAULT", EntryNameOption.AutoRename);
            doc.AppendPage().WriteTextData(text);
            return doc.Id;
        }

        /// <summary>Changes the text of a document's first page, as the text editor saves it.</summary>
        public void ChangePageText(int docId, string text)
        {
            var doc = (DocumentInfo)Entry.GetEntryInfo(docId, Repo.Session);
            doc.GetPageInfos().First().WriteTextData(text);
        }

        /// <summary>
        /// Signs a document as the signing dialog does through SigningService: reads its manifest
        /// (GetManifestByIdVersion), signs it with the certificate's key (RSA with SHA-1, as the
        /// signing component in the browser does) and hands the signature over
        /// (SignDocManifestByIdVersion): the service's answer, or the error.
        /// </summary>
        public string SignDocument(int docId, string pfxBase64, string password, string comment)
        {
            return Try(() =>
            {
                EnterRequest();
                var service = new SigningService();
                byte[] manifest = Convert.FromBase64String(service.GetManifestByIdVersion(WebAccessSite<SecurityDomain>.Repository, docId, 0));
                var certificate = new System.Security.Cryptography.X509Certificates.X509Certificate2(Convert.FromBase64String(pfxBase64), password,
                    System.Security.Cryptography.X509Certificates.X509KeyStorageFlags.Exportable);
                byte[] value = System.Security.Cryptography.X509Certificates.RSACertificateExtensions.GetRSAPrivateKey(certificate)
                    .SignData(manifest, System.Security.Cryptography.HashAlgorithmName.SHA1, System.Security.Cryptography.RSASignaturePadding.Pkcs1);
                return service.SignDocManifestByIdVersion(WebAccessSite<SecurityDomain>.Repository, docId, 0,
                    Convert.ToBase64String(certificate.Export(System.Security.Cryptography.X509Certificates.X509ContentType.Cert)), Convert.ToBase64String(value),
                    comment, null, null, false, null).ToString();
            });
        }

        /// <summary>
        /// The signed document search of the signatures dialog on a folder (BeginSignedDocumentSearch,
        /// then GetSignedDocumentSearchResults until it ends): "name signed|unsigned" each.
        /// </summary>
        public string SignedDocumentSearch(int folderId)
        {
            return Try(() =>
            {
                EnterRequest();
                var service = new SigningService();
                string token = service.BeginSignedDocumentSearch(WebAccessSite<SecurityDomain>.Repository, new[] { folderId });
                DateTime until = DateTime.Now.AddSeconds(30);
                FindSignedDocumentsProgress result;
                while ((result = service.GetSignedDocumentSearchResults(WebAccessSite<SecurityDomain>.Repository, token)) == null || result.documentList == null)
                {
                    if (DateTime.Now > until)
                        return "no result";
                    System.Threading.Thread.Sleep(100);
                }
                return string.Join(", ", result.documentList.Select(d => d.DisplayName + (d.HasNoSignature ? " unsigned" : " signed")));
            });
        }

        /// <summary>
        /// A document's signatures as the signatures pane lists (GetSignaturesById) and validates
        /// (VerifySignaturesById) them: "signer comment valid certificate status: message" each.
        /// </summary>
        public string Signatures(int docId)
        {
            return Try(() =>
            {
                EnterRequest();
                var service = new SigningService();
                Dictionary<string, object> verified = service.VerifySignaturesById(WebAccessSite<SecurityDomain>.Repository, docId);
                return string.Join("; ", service.GetSignaturesById(WebAccessSite<SecurityDomain>.Repository, docId).Select(d => string.Format("{0} {1} valid={2} certificate={3} {4}: {5}",
                    d["SignerName"], d["Comments"], d["IsSignatureValid"], d["IsCertificateVerified"],
                    ((SignatureValidityClass)verified[d["SignatureID"].ToString()]).Status, ((SignatureValidityClass)verified[d["SignatureID"].ToString()]).ValidationMessage)));
            });
        }
    }
}
