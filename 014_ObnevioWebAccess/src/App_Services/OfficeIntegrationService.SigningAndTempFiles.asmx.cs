/*
 * Provides session-enabled web methods that read entry security, build signature manifests and
 * store new document signatures, plus private helpers that import an uploaded PDF into an existing
 * document and export a document, a document version or a single page image into temporary storage
 * addressed by a token. Each web method resolves the repository through the connection manager of
 * the current ASP.NET session and wraps its work in an OPDebug scope. Exceptions raised inside the
 * try block are turned into an error result object rather than thrown to the client. GetManifest
 * and SignDocument share one selection rule. First, they can delete the caller's own signatures
 * made with the same certificate that have no countersignatures. Then they collect verified
 * signatures by other signers or made with other certificates as targets. This way, the manifest
 * handed out and the signature stored later are built over the same target set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Principal;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Web.Services;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.Web.Script.Serialization;
using System.Web.SessionState;

using Obnevio.RepositoryAccess;
using Obnevio.RepositoryAccess.Audit;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;

using Obnevio.DocumentServices;
using LFStringTable = Obnevio.WebAccess.Resources.StringTable;

namespace Obnevio.WebAccess.App_Services
{
    /// <description>
    /// Web services for 3rd party integration.
    /// </description>
    public partial class OfficeIntegrationService : WebService
    {
        #region Security
        /// <summary>
        /// Returns the security information for one entry for the session's user. Failures in
        /// resolving the repository or building the security object come back inside
        /// OPSecurityResult instead of propagating to the SOAP caller.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPSecurityResult RetrieveEntrySecurity(string repositoryName, int docId)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            // Both the debug scope and the document manager are disposed when the block exits. The
            // return value is read from opdebug before that happens, because the return expression
            // is evaluated first.
            using (var opdebug = new OPDebug(repositoryName))
            using (var documentManager = OfficeIntegrationDocumentManager.GetDocumentManager(repositoryName))
            {
                try
                {
                    // The repository comes from the connection manager stored in the ASP.NET
                    // session, which is why the web method is declared with EnableSession = true.
                    var connectionManager = ConnectionManager.GetConnectionManager(Session);
                    WARepository repository = connectionManager.GetRepositoryByName(repositoryName, false);
                    opdebug.Result = new OPSecurityResult(OPEntrySecurity.Create(documentManager, repository, docId));
                }
                catch (Exception ex)
                {
                    opdebug.Result = new OPSecurityResult(ex);
                }

                // opdebug.Result is held as a base result type, so it is cast back. Both the
                // success path and the catch path store an OPSecurityResult, so the cast yields
                // the object that was set.
                return opdebug.Result as OPSecurityResult;
            }
        }
        #endregion

        #region PDF Signing

        /// <summary>
        /// Produces the manifest bytes for a document, or for the version in sigArgs.Version when
        /// it is above zero. It returns them in sigArgs.ManifestData together with the
        /// NoValidCounterSignatures flag, using the same removal and target rules as SignDocument.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPDocSigArguments> GetManifest(string repositoryName, OPDocSigArguments sigArgs)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            using (var opdebug = new OPDebug(repositoryName))
            {
                try
                {
                    var connectionManager = ConnectionManager.GetConnectionManager(Session);
                    WARepository repository = connectionManager.GetRepositoryByName(repositoryName, false);

                    var document = Document.GetDocumentInfo(sigArgs.DocumentId, repository.Session);
                    SecurityIdentifier userIdentity = repository.SessionAdapter.UserIdentity;

                    // Removal runs only when the client asks for it and supplies a thumbprint. An
                    // empty or null thumbprint skips the whole step even if
                    // RemoveExisingSignatures is true.
                    if (sigArgs.RemoveExisingSignatures && !string.IsNullOrEmpty(sigArgs.CertificateThumbprint))
                    {
                        foreach (var sig in document.GetSignatures())
                        {
                            // A version of zero or less matches every signature. For example,
                            // Version 3 only considers signatures on versions 1 through 3.
                            if (sigArgs.Version <= 0 || sig.Version <= sigArgs.Version)
                            {
                                // A signature is removed only if three things hold: it has no
                                // countersignatures, its certificate thumbprint matches
                                // case-insensitively, and its signer equals the caller's identity
                                // converted to the portable SID form.
                                if (sig.GetCounterSignatures().Count <= 0
                                    && String.Equals(sig.SigningCertificateThumbprint, sigArgs.CertificateThumbprint, StringComparison.InvariantCultureIgnoreCase)
                                    && sig.Signer == LfPortable.Security.Principal.LFSecurityIdentifier.ToLFSid(userIdentity))
                                {
                                    //Delete any of the user's original individually-signed signature that was signed with the same certificate.  The user shouldn't have two signatures with the same signing cert.  CounterSignatures can be signed with the same cert as the original sigature. 
                                    sig.Delete(true);
                                    // Here each deleted signature is saved on its own.
                                    // SignDocument only deletes in its loop and relies on the
                                    // single document save that follows.
                                    sig.Save();
                                }
                            }
                        }
                        document.Save(); //Not entirely necessary but if there is other pertinent code that uses the new data, the doc has already been saved.
                    }

                    // The signature list is read again after the removal step, so the target
                    // search works on the list as it stands after any deletions.
                    DocumentSignatureInfoCollection sigInfos = document.GetSignatures();
                    // The list starts empty rather than null so the Count checks below are valid
                    // even when SignExistingSignatures is false.
                    List<DocumentSignatureInfo> targetsCollection = new List<DocumentSignatureInfo>();
                    LfCertificateStore lfStore = new LfCertificateStore(repository.Session);

                    int entryId = sigArgs.DocumentId;
                    int version = sigArgs.Version;
                    string certThumbPrint = sigArgs.CertificateThumbprint;
                    // When countersigning is requested, the in-range signatures are scanned to
                    // pick the targets the new signature will cover.
                    if (sigArgs.SignExistingSignatures)
                    {
                        // This flag becomes true as soon as any in-range signature fails
                        // verification. It is only reported to the client when no target was found
                        // at all.
                        bool noValid = false;
                        SignatureVerificationFlags flags = SignatureVerificationFlags.VerifySignature;
                        bool underVC = document.IsUnderVersionControl;
                        if (underVC)
                        {
                            flags |= SignatureVerificationFlags.VerifyVersion;
                        }

                        foreach (var currSig in sigInfos)
                        {
                            if (version <= 0 || currSig.Version <= version)
                            {
                                // Each candidate is checked with VerifySignature against the
                                // repository certificate store. Only a status of Success lets a
                                // signature become a target.
                                OPVerificationStatus status = VerifySignature(lfStore, currSig, underVC, false, true);
                                if (status != OPVerificationStatus.Success)
                                {
                                    noValid = true;
                                    continue;
                                }
                                // A verified signature is a target unless it is the caller's own
                                // signature with the same certificate. For example, if user A
                                // signs with certificate X, then A's signature with certificate Y
                                // qualifies, B's signature with X qualifies, and A's signature
                                // with X is skipped.
                                if (
                                    (!String.Equals(currSig.SigningCertificateThumbprint, certThumbPrint, StringComparison.InvariantCultureIgnoreCase) || currSig.Signer != LfPortable.Security.Principal.LFSecurityIdentifier.ToLFSid(userIdentity))
                                    )
                                {
                                    //Note that we do equality comparison against the portable sid, that's what we store in the DB in this case.
                                    targetsCollection.Add(currSig);
                                }
                            }
                        }

                        // If two in-range signatures both fail verification and none qualifies,
                        // NoValidCounterSignatures is set to true. If at least one target is
                        // found, the flag keeps whatever value the client sent.
                        if (targetsCollection == null || targetsCollection.Count == 0)
                        {
                            sigArgs.NoValidCounterSignatures = noValid;
                        }
                    }

                    // An empty target list, including the case where countersigning was not
                    // requested, is passed on as null to the manifest calls.
                    if(targetsCollection.Count == 0)
                    {
                        targetsCollection = null;
                    }

                    byte[] manifest = null;
                    // For a positive version, the manifest is built from that entry in the version
                    // history. First throws if no such version exists, and the catch below turns
                    // that into an error result.
                    if(version > 0)
                    {
                        //find document version
                        var docVer = document.GetVersionHistory().Where(ver => ver.Version == version).First() as DocumentVersion;
                        manifest = docVer.GetManifest(targetsCollection);
                    }
                    else
                    {
                        manifest = document.GetManifest(targetsCollection);
                    }

                    // The manifest is written back into the same argument object the client sent,
                    // so all other fields are echoed back unchanged.
                    sigArgs.ManifestData = manifest;
                    opdebug.Result = new OPDataResult<OPDocSigArguments>(sigArgs);
                }
                catch (Exception ex)
                {
                    opdebug.Result = new OPDataResult<OPDocSigArguments>(ex);
                }

                return opdebug.Result as OPDataResult<OPDocSigArguments>;
            }
        }

        /// <summary>
        /// Returns the manifest for an entry without selecting any existing signatures as targets.
        /// It uses the current version when the document is versioned and has history.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<byte[]> GetManifestData(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            using (var opdebug = new OPDebug(repositoryName))
            {
                try
                {
                    var connectionManager = ConnectionManager.GetConnectionManager(Session);
                    WARepository repository = connectionManager.GetRepositoryByName(repositoryName, false);
                    var entryObj = Document.GetDocumentInfo(entryId, repository.Session);

                    byte[] manifest = null;
                    // This stays null, so neither GetManifest overload receives any target
                    // signatures.
                    List<DocumentSignatureInfo> targetsCollection = null;
                    // The version-specific overload is used only when the document is under
                    // version control and has at least one history entry. Otherwise the
                    // unversioned overload is called.
                    if (entryObj.IsUnderVersionControl && entryObj.GetVersionHistory().Count > 0)
                    {
                        manifest = DocumentSignature.GetManifest(entryId, entryObj.CurrentVersion, targetsCollection, repository.Session);
                    }
                    else
                    {
                        manifest = DocumentSignature.GetManifest(entryId, targetsCollection, repository.Session);
                    }

                    opdebug.Result = new OPDataResult<byte[]>(manifest);
                }
                catch (Exception ex)
                {
                    opdebug.Result = new OPDataResult<byte[]>(ex);
                }

                return opdebug.Result as OPDataResult<byte[]>;
            }
        }

        /// <summary>
        /// Stores a signature the client produced, together with its public certificate, optional
        /// image, comment and countersignature targets. It applies the same removal and target
        /// rules as GetManifest before saving.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult SignDocument(string repositoryName, OPDocSigArguments signature)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            using (var opdebug = new OPDebug(repositoryName))
            {
                try
                {
                    var connectionManager = ConnectionManager.GetConnectionManager(Session);
                    WARepository repository = connectionManager.GetRepositoryByName(repositoryName, false);

                    byte[] publicCert = signature.PublicCertData;
                    byte[] value = signature.SigData;
                    byte[] signImage = null;
                    // An empty image array is treated the same as no image, so signImage stays
                    // null.
                    if (signature.SigningImage != null && signature.SigningImage.Length > 0)
                    {
                        signImage = signature.SigningImage;
                    }
                    int version = signature.Version;
                    string comment = signature.Comment;
                    string signImageMime = signature.SigningImageMimeType;
                    bool removeExisting = signature.RemoveExisingSignatures;
                    string certThumbPrint = signature.CertificateThumbprint;

                    var document = Document.GetDocumentInfo(signature.DocumentId, repository.Session);
                    SecurityIdentifier userIdentity = repository.SessionAdapter.UserIdentity;


                    // Same removal rule as in GetManifest: no countersignatures, same thumbprint,
                    // same signer, and within the version limit.
                    if (signature.RemoveExisingSignatures && !string.IsNullOrEmpty(signature.CertificateThumbprint))
                    {
                        var docSignatures = document.GetSignatures();
                        // Walking from the last index down keeps each remaining index valid even
                        // if a deletion shrinks the collection.
                        for (var i = docSignatures.Count - 1; i >= 0; i--)
                        {
                            var sig = docSignatures[i];
                            if (signature.Version <= 0 || sig.Version <= signature.Version)
                            {
                                if (sig.GetCounterSignatures().Count <= 0
                                    && String.Equals(sig.SigningCertificateThumbprint, signature.CertificateThumbprint, StringComparison.InvariantCultureIgnoreCase)
                                    && sig.Signer == LfPortable.Security.Principal.LFSecurityIdentifier.ToLFSid(userIdentity))
                                {
                                    //Delete any of the user's original individually-signed signature that was signed with the same certificate.  The user shouldn't have two signatures with the same signing cert.  CounterSignatures can be signed with the same cert as the original sigature. 
                                    sig.Delete(true);
                                }
                            }
                        }
                        // The deletions in the loop are not saved one by one, so this document
                        // save follows them.
                        document.Save(); //Not entirely necessary but if there is other pertinent code that uses the new data, the doc has already been saved.
                    }

                    // This remains null unless countersigning is requested, which means no targets
                    // are attached.
                    List<DocumentSignatureInfo> targetsCollection = null;
                    if (signature.SignExistingSignatures)
                    {
                        DocumentSignatureInfoCollection sigInfos = document.GetSignatures();
                        targetsCollection = new List<DocumentSignatureInfo>();

                        SignatureVerificationFlags flags = SignatureVerificationFlags.VerifySignature;
                        bool underVC = document.IsUnderVersionControl;
                        if (underVC)
                        {
                            flags |= SignatureVerificationFlags.VerifyVersion;
                        }
                        LfCertificateStore lfStore = new LfCertificateStore(repository.Session);
                        foreach (var currSig in sigInfos)
                        {
                            // A version of zero or less admits every signature. A positive version
                            // admits signatures up to and including that version.
                            if (version <= 0 || currSig.Version <= version)
                            {
                                OPVerificationStatus status = VerifySignature(lfStore, currSig, underVC, false, true);
                                // Unlike GetManifest, a failed verification here is skipped
                                // without recording any flag.
                                if (status != OPVerificationStatus.Success)
                                {
                                    //Only allow signature counters for valid signatures because we shouldn't be generating a valid counter signature for an invalid signature
                                    continue;
                                }
                                if (
                                    (!String.Equals(currSig.SigningCertificateThumbprint, certThumbPrint, StringComparison.InvariantCultureIgnoreCase) || currSig.Signer != LfPortable.Security.Principal.LFSecurityIdentifier.ToLFSid(userIdentity))
                                    )
                                {
                                    //Note that we do equality comparison against the portable sid, that's what we store in the DB in this case.
                                    targetsCollection.Add(currSig);
                                }
                            }
                        }
                    }

                    // An empty list is collapsed to null so that TargetSignatures is left unset
                    // below.
                    if (targetsCollection == null || targetsCollection.Count == 0)
                    {
                        targetsCollection = null;
                    }

                    // For example, a 1000-character comment is cut to its first 800 characters,
                    // while a null comment is passed through as null.
                    if (comment != null && comment.Length > 800)
                    {
                        //Signature comments are limited to 800 characters, which the service will not truncate, so we do it here.
                        comment = comment.Substring(0, 800);
                    }

                    // If adding the public certificate to the repository store yields null, an
                    // X509Certificate2 is built directly from the same bytes. If those bytes are
                    // not a valid certificate, the constructor throws and the method returns an
                    // error result.
                    X509Certificate2 cert = AddCertificateToLFCertStore(repository, publicCert) ?? new X509Certificate2(publicCert);

                    // For a positive version, the lookup with First throws if that version does
                    // not exist. This happens before anything is saved, so no signature is stored
                    // for an unknown version.
                    if (version > 0)
                    {
                        //find document version
                        var docVer = document.GetVersionHistory().Where(ver => ver.Version == version).First() as DocumentVersion;
                        var newSigInfo = new DocumentSignatureInfo(document.Id, version, repository.Session);
                        newSigInfo.Image = signImage;
                        newSigInfo.ImageMimeType = signImageMime;
                        newSigInfo.Comments = comment;
                        newSigInfo.Value = value;
                        // The method string is a fixed value in both branches rather than one
                        // taken from the client arguments.
                        newSigInfo.Method = "RSA-SHA1";
                        if (targetsCollection != null)
                        {
                            newSigInfo.TargetSignatures = targetsCollection.ToArray();
                        }
                        newSigInfo.Certificate = cert;
                        newSigInfo.Save();
                    }
                    else
                    {
                        var newSigInfo = new DocumentSignatureInfo(document.Id, repository.Session);
                        newSigInfo.Image = signImage;
                        // In this branch the MIME type is blanked when there is no image. The
                        // versioned branch stores the client value unchanged.
                        newSigInfo.ImageMimeType = signImage == null ? "" : signImageMime;
                        newSigInfo.Comments = comment;
                        newSigInfo.Value = value;
                        newSigInfo.Method = "RSA-SHA1";
                        if (targetsCollection != null)
                        {
                            newSigInfo.TargetSignatures = targetsCollection.ToArray();
                        }
                        newSigInfo.Certificate = cert;
                        newSigInfo.Save();
                    }

                    // Success is reported only after Save has returned without an exception.
                    opdebug.Result = new OPResult(true);
                }
                catch (Exception ex)
                {
                    opdebug.Result = new OPResult(ex);
                }

                return opdebug.Result;
            }
        }
        #endregion

        #region PDF import
        /// <summary>
        /// Imports an uploaded PDF, found by token, into the pages of an existing document. It
        /// starts from the user's PDF importer options and overrides them with the flags in pdfDoc.
        /// Afterwards, any old pages beyond the number the import filled are removed.
        /// </summary>
        private void ImportPDFDocFromTemp(OfficeIntegrationDocumentManager documentManager, WebAccessSession WASession, string repositoryName, int docId, Token pdfToken, OPPDFImportData pdfDoc)
        {
            WARepository repository = ConnectionManager.GetRepositoryHelper(Session, repositoryName);
            DocumentInfo target = documentManager.GetDocument(repository, docId, false);

            // If the document cannot be obtained, the method returns quietly and nothing is
            // imported.
            if (target == null)
            {
                return;
            }

            // The user's stored importer options are loaded first. The keys set below override
            // them only for this call.
            Dictionary<string, string> pdfImportOptions = PdfImporterManager.GetUserPdfImporterOptions(repository);

            //set options
            pdfImportOptions["ImportPages"] = (pdfDoc.ImportText || pdfDoc.ImportPDFPages) ? "Yes" : "No";
            // The options follow from a few flags. With ImportPDFPages false and ImportText true,
            // the result is pages Yes, images No, electronic document Yes, annotations No and text
            // Yes. With ImportPDFPages true and ImportPDFEdoc false, the electronic document
            // option becomes No.
            pdfImportOptions["ImportImages"] = (pdfDoc.ImportPDFPages) ? "Yes" : "No";
            pdfImportOptions["ImportEdoc"] = (!pdfDoc.ImportPDFPages || pdfDoc.ImportPDFEdoc) ? "Yes" : "No";
            pdfImportOptions["ImportAnnotations"] = (pdfDoc.ImportPDFPages && pdfDoc.ConvertPDFAnnots) ? "Yes" : "No";
            pdfImportOptions["ImportText"] = pdfDoc.ImportText ? "Yes" : "No";
            pdfImportOptions["MonochromeImages"] = pdfDoc.Monochrome ? "Yes" : "No";
            pdfImportOptions["ImageResolution"] = pdfDoc.Resolution.ToString();

            //set password
            if (!string.IsNullOrEmpty(pdfDoc.Password))
            {
                // The same password is supplied as both the user password and the owner password.
                pdfImportOptions["UserPassword"] = pdfDoc.Password;
                pdfImportOptions["OwnerPassword"] = pdfDoc.Password;
            }

            // The page count is captured before the import, so it reflects the document's old
            // pages.
            int pageCount = target.PageCount;

            // The upload token is resolved to a read-only local path. A missing file raises an
            // exception with the localized message.
            string tmpPdfFile = UploadManager.GetReadOnlyFilePath(pdfToken);
            if (string.IsNullOrEmpty(tmpPdfFile))
            {
                throw new Exception(LFStringTable.GetString("UPLOADED_FILE_NOT_FOUND"));
            }
            bool cancel = false;
            int pagesPopulated = 0;
            // Progress reporting is a no-op lambda and cancel starts false. pagesPopulated
            // receives how many pages the importer filled.
            PdfImporterManager.GeneratePagesHelper(null, "ImportPDFFile", ref target, tmpPdfFile, pdfImportOptions, (a, b, c, d, e, f, g, h, i, j) => { }, null, ref cancel, ref pagesPopulated);

            // For example, if the old document had 10 pages and the PDF filled 6, pages 7 through
            // 10 are deleted. If the PDF filled 12 pages, nothing is deleted.
            if (pagesPopulated < pageCount)
            {
                // The UTC time taken just before the deletion is passed to PurgePages along with
                // the document's Uuid.
                DateTime now = DateTime.UtcNow;

                target.DeletePages(new PageRange(pagesPopulated + 1, pageCount));
                PurgePages(repository, now, target.Uuid);
            }
        }

        #endregion

        #region Export
        /// <summary>
        /// Exports a document into temporary upload storage and returns its token, extension and
        /// size. A document with an extension yields its electronic file, or an empty file if it
        /// has none. A document without an extension is rendered to PDF using the user's export
        /// settings. An audit event is written when a reason with a positive id is given.
        /// </summary>
        private Token ExportElectDocumentToTemp(string repositoryName, int docId, OPAuditReason reason, out string extension, out long size)
        {
            Token token = null;
            long tmpSize = 0;
            var connectionManager = ConnectionManager.GetConnectionManager(Session);
            WARepository repository = connectionManager.GetRepositoryByName(repositoryName, false);
            WAUserSettings settings = repository.SettingsCache.GetUserSettings(repository, true);
            // The entry is passed through EntryHelper.GetRealEntry before being cast to
            // DocumentInfo.
            var document = EntryHelper.GetRealEntry(Entry.GetEntryInfo(docId, repository.Session)) as DocumentInfo;
            // A non-empty extension selects the electronic-file path. An empty extension selects
            // PDF rendering.
            if (!string.IsNullOrEmpty(document.Extension))
            {
                //We want the actual document.
                if (document.IsElectronicDocument)
                {
                    string mimeType = null;
                    using (var edocStream = document.ReadEdoc(out mimeType))
                    {
                        // The size reported is the document's stored electronic size, not a count
                        // of bytes copied from the stream.
                        token = UploadManager.Put(edocStream, "", Session.SessionID, "");
                        tmpSize = document.ElecDocumentSize;
                    }
                }
                else
                {
                    //No electronic doc, but we still want to return an empty token to be consistent 
                    token = UploadManager.CreateFile(Session.SessionID, new byte[0]);
                    tmpSize = 0;
                }

                // A null reason or a reason id of zero or less skips auditing entirely.
                if (reason != null && reason.Id > 0)
                {
                    var auditEvent = new AuditEvent(AuditEventType.ExportCheckout, repository.Session);
                    auditEvent.AuditReasonId = reason.Id;
                    auditEvent.Format = document.Extension;
                    if (reason.Comment != null)
                    {
                        auditEvent.Comment = reason.Comment;
                    }
                    auditEvent.ReportAuditEvent(document);
                }
                extension = document.Extension;
            }
            else
            {
                //Export as pdf
                bool includeAnnotations = settings.ExportImageIncludeAnnotations;
                // Both includeRedactions and convRedactions read the same ExportIncludeRedacts
                // setting.
                bool includeRedactions = settings.ExportIncludeRedacts;
                bool includePDFAnnotations = settings.ExportImageConvertPdfAnnotations;
                bool pdfA = settings.ExportImagePdfA;
                bool highQuality = settings.ExportImagePdfLossless;
                bool convRedactions = settings.ExportIncludeRedacts;
                string redactChar = settings.ReplaceRedactedTextWith;
                // The replacement text is padded to at least two characters. An empty value
                // becomes "X ", "*" becomes "* ", and longer values are kept. Only the first
                // character is used later.
                if (string.IsNullOrEmpty(redactChar))
                {
                    redactChar = "X ";
                }
                else if (redactChar.Length < 2)
                {
                    redactChar = redactChar + " ";
                }

                DocumentExporter exporter = new DocumentExporter();

                PdfExportOptions pdfOptions = PdfExportOptions.Default;

                // If PDF annotations are not to be converted, the UseFullImagePages option is
                // added.
                if (!includePDFAnnotations)
                {
                    pdfOptions |= PdfExportOptions.UseFullImagePages;
                }

                if (pdfA)
                {
                    pdfOptions |= PdfExportOptions.PdfA2A;
                }
                // The lossless setting is applied as a compression quality of 100. Otherwise the
                // exporter keeps its own default.
                if (highQuality)
                {
                    exporter.CompressionQuality = 100;
                }

                exporter.BlackoutRedactions = includeRedactions;
                exporter.IncludeAnnotations = includeAnnotations;
                // When redaction conversion is off, the null character is passed instead of the
                // padded replacement text.
                exporter.RedactionCharacter = (convRedactions) ? redactChar[0] : '\0';

                // The whole PDF is held in memory, then copied out with ToArray into a
                // session-scoped temporary file.
                MemoryStream pdfStrm = new MemoryStream();

                exporter.ExportPdf(document, document.AllPages, pdfOptions, pdfStrm);

                token = UploadManager.CreateFile(Session.SessionID, pdfStrm.ToArray());
                tmpSize = pdfStrm.Length;
                extension = "pdf";

                //do audit
                if (reason != null && reason.Id > 0)
                {
                    var auditEvent = new AuditEvent(AuditEventType.ExportCheckout, repository.Session);
                    auditEvent.AuditReasonId = reason.Id;
                    auditEvent.Format = "pdf";
                    // A page range is recorded only for documents that have pages, running from 1
                    // to the page count.
                    if (document.PageCount > 0)
                    {
                        auditEvent.PageRange = new PageRange(1, document.PageCount);
                    }
                    if (reason.Comment != null)
                    {
                        auditEvent.Comment = reason.Comment;
                    }
                    auditEvent.ReportAuditEvent(document);
                }
            }
            // The entry is recorded as recently opened through the Office plugin in both branches.
            EntryHelper.RecordRecentEntry(repository, document, RecentOpenType.OfficePlugin); //We did not do an actual checkout.
            size = tmpSize;
            return token;
        }

        /// <summary>
        /// Exports the image of the first page at or after curPageId that has image data.
        /// </summary>
        /// <param name="pageLeft">Number of pages after the exported page</param>
        /// <param name="nextPageId">Id of the page after the exported page</param>
        /// <param name="size">Size of the exported tiff document</param>
        private Token ExportDocumentImageToTemp(string repositoryName, int docId, int curPageId, out int pageLeft, out int nextPageId, out long size)
        {
            // These defaults stand when the entry is not a document. In that case pageCount stays
            // 0, the token is null, and pageLeft works out to 0 minus curPageId.
            pageLeft = 0;
            nextPageId = (curPageId + 1);
            size = 0;
            Token retToken = null;
            long tmpSize = 0;
            int pageCount = 0;

            var connectionManager = ConnectionManager.GetConnectionManager(Session);
            WARepository repository = connectionManager.GetRepositoryByName(repositoryName, false);
            var entryObj = Entry.GetEntryInfo(docId, repository.Session);


            // Only document entries are searched. Any other entry type returns a null token and
            // zero size.
            if (entryObj.EntryType == EntryType.Document)
            {
                //go through all pages and find the first one with an image (not all pages might have images)
                var documentObj = entryObj as DocumentInfo;
                pageCount = documentObj.PageCount;

                // Pages are numbered from 1, so the search runs from curPageId up to and including
                // the last page.
                for (int i = curPageId; i <= pageCount; i++)
                {
                    var currPage = documentObj.GetPageInfo(i);
                    // Pages without image data are skipped, so the exported page can come later
                    // than the one requested.
                    if (currPage.ImageDataSize > 0)
                    {
                        //We want a temp file to store the image data.
                        string tmpFilePath = TempFileManager.GetLocalTempFilePath();
                        using (Stream stream = currPage.ReadPagePart(PagePart.Normal, LocationDataFormat.Txt))
                        {
                            using (FileStream fs = File.OpenWrite(tmpFilePath))
                            {
                                stream.CopyTo(fs);
                            }
                        }
                        tmpSize = new FileInfo(tmpFilePath).Length;

                        // A fresh token names the stored content, which is tagged as TIFF and tied
                        // to the current session id.
                        retToken = Token.NewToken();
                        IStoredContent content = new TempContent()
                        {
                            Token = retToken,
                            MimeType = "image/tiff",
                            SessionId = Session.SessionID,
                        };
                        ExportServiceManager.Instance.DataStore.SetFileContents(content, tmpFilePath);
                        // curPageId moves to the page actually exported. For example, with 10
                        // pages, a start of 2 and the first image on page 4, pageLeft is 6 and
                        // nextPageId is 5. If no image is found, curPageId stays at 2, so pageLeft
                        // is 8 and nextPageId is 3.
                        curPageId = i;
                        break;
                    }
                }
            }

            var settings = repository.SettingsCache.GetUserSettings(repository, true);

            // The entry is recorded as recently opened for pages regardless of whether an image
            // was found.
            EntryHelper.RecordRecentEntry(repository, entryObj, RecentOpenType.Pages);

            pageLeft = (pageCount - curPageId);
            nextPageId = (curPageId + 1);
            size = tmpSize;
            return retToken;
        }

        /// <summary>
        /// Exports one version of a document into the export data store and returns its token,
        /// extension and size. The version's own extension decides between copying its electronic
        /// file and rendering its pages to PDF.
        /// </summary>
        private Token ExportDocVerToTemp(OfficeIntegrationDocumentManager documentManager, string repositoryName, int docId, int version, OPAuditReason reason, out string extension, out long size)
        {
            var connectionManager = ConnectionManager.GetConnectionManager(Session);
            WARepository repository = connectionManager.GetRepositoryByName(repositoryName, false);

            var document = documentManager.GetDocument(repository, docId, true);

            Token token = null;
            long tmpSize = 0;

            DocumentVersion docVer = document.GetVersionHistory().Where(ver => ver.Version == version).FirstOrDefault() as DocumentVersion;
            extension = docVer.Extension;

            if (!string.IsNullOrEmpty(extension))
            {
                string tmpFilePath = TempFileManager.GetLocalTempFilePath();
                string mimeType = null;
                // Both the file stream and the electronic-document stream are disposed before the
                // file length is read. The MIME type reported by ReadEdoc becomes the stored
                // content type.
                using (FileStream fs = File.OpenWrite(tmpFilePath))
                using (Stream edocStream = docVer.ReadEdoc(out mimeType))
                {
                    edocStream.CopyTo(fs);
                }

                tmpSize = new FileInfo(tmpFilePath).Length;

                token = Token.NewToken();
                IStoredContent content = new TempContent()
                {
                    Token = token,
                    MimeType = mimeType,
                    SessionId = Session.SessionID
                };
                // The temporary file is registered with the export data store under the new token
                // and the current session id.
                ExportServiceManager.Instance.DataStore.SetFileContents(content, tmpFilePath);

                if (reason != null && reason.Id > 0)
                {
                    var auditEvent = new AuditEvent(AuditEventType.ExportCheckout, repository.Session);
                    auditEvent.AuditReasonId = reason.Id;
                    auditEvent.Format = document.Extension;
                    if (reason.Comment != null)
                    {
                        auditEvent.Comment = reason.Comment;
                    }
                    auditEvent.ReportAuditEvent(document);
                }
            }
            else
            {
                //Export as pdf
                var settings = repository.SettingsCache.GetUserSettings(repository, true);
                bool includeAnnotations = settings.ExportImageIncludeAnnotations;
                bool includeRedactions = settings.ExportIncludeRedacts;
                bool includePDFAnnotations = settings.ExportImageConvertPdfAnnotations;
                bool pdfA = settings.ExportImagePdfA;
                bool highQuality = settings.ExportImagePdfLossless;
                bool convRedactions = settings.ExportIncludeRedacts;
                string redactChar = settings.ReplaceRedactedTextWith;
                if (string.IsNullOrEmpty(redactChar))
                {
                    redactChar = "X ";
                }
                else if (redactChar.Length < 2)
                {
                    redactChar = redactChar + " ";
                }

                DocumentExporter exporter = new DocumentExporter();

                PdfExportOptions pdfOptions = PdfExportOptions.Default;

                // Only the PDF/A option is added to the defaults in this branch.
                if (pdfA)
                {
                    pdfOptions |= PdfExportOptions.PdfA2A;
                }

                exporter.IncludeAnnotations = includeAnnotations;
                exporter.BlackoutRedactions = includeRedactions;
                if(convRedactions)
                {
                    exporter.RedactionCharacter = redactChar[0];
                }
                MemoryStream pdfStrm = new MemoryStream();
                // The page range comes from the version's own statistics. A version with 5 pages,
                // for example, is exported as pages 1 through 5.
                exporter.ExportPdf(docVer, new PageSet(new PageRange(1, docVer.GetStatistics().PageCount)), pdfOptions, pdfStrm);

                token = Token.NewToken();
                IStoredContent content = new TempContent()
                {
                    Token = token,
                    MimeType = "application/pdf",
                    SessionId = Session.SessionID,
                };
                // The PDF bytes are stored straight from memory, without a local temporary file.
                ExportServiceManager.Instance.DataStore.SetFileContents(content, pdfStrm.ToArray());
                tmpSize = pdfStrm.Length;
                extension = "pdf";

                //do audit
                if (reason != null && reason.Id > 0)
                {
                    var auditEvent = new AuditEvent(AuditEventType.ExportCheckout, repository.Session);
                    auditEvent.AuditReasonId = reason.Id;
                    auditEvent.Format = "pdf";
                    if (reason.Comment != null)
                    {
                        auditEvent.Comment = reason.Comment;
                    }
                    if (document.PageCount > 0)
                    {
                        auditEvent.PageRange = new PageRange(1, document.PageCount);
                    }
                    auditEvent.ReportAuditEvent(document);
                }
            }

            // The size is the length of the copied file or of the PDF stream, depending on the
            // branch taken.
            size = tmpSize;
            return token;
        }
        #endregion
    }
}
