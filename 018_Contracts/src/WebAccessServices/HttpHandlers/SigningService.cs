/*
 * Provides the signing web methods for a browser client on top of the current ASP.NET session:
 * each call looks up a repository connection held by the session, opens a document or export
 * entry, and then reads, creates, deletes or checks its signatures. Signing a document takes two
 * calls: the client first fetches a base64 manifest from GetManifestByIdVersion or
 * GetManifestByIdVersionWithAllSigs, signs it itself, and posts the signature value back to one of
 * the SignDocManifest methods, which save it and push a "SignMessage" long-poll notification.
 * Briefcase exports follow the same pattern through GetBriefcaseHash and SignBriefcase. The
 * signed-document search runs on a worker thread started by BeginSignedDocumentSearch, and hands
 * progress back through file-system web storage keyed by the task token, which
 * GetSignedDocumentSearchResults reads and keeps alive. The web methods pass failures out through
 * ErrorHandler.Standardize, except IsSignedBriefcase, which logs them and returns false.
 */
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.WebStorage;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Threading;
using System.Web;
using System.Web.SessionState;
using Logger = Obnevio.WebAccess.Common.Logger;
using UserSettings = Obnevio.WebAccess.Common.UserSettings;

namespace WebAccessServices.HttpHandlers {
    /// <summary>
    /// IReadOnlySessionState gives each request read access to context.Session without ASP.NET's
    /// exclusive session lock, so several calls from one browser session can run at the same time;
    /// every method here starts by finding its repository through that session.
    /// </summary>
    public class SigningService : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, ISigningService {
        /// <summary>
        /// Returns the repository's connection sharing key joined to the session language as
        /// "&lt;key&gt;|&lt;language&gt;", for example "&lt;key&gt;|en-US"; ShareConnectionByKey is
        /// the method here that takes such a key.
        /// </summary>
        [WAWebMethod]
        public string GetShareConnectionKey(string repository, string currentUser) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                // If the session has no connection for this repository name, or the folder lookup
                // on the next line finds the connection dead, the call fails here, before any
                // sharing key is issued.
                WARepository repo = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repository);

                //  To make sure the connection is alive
                FolderInfo folder = Folder.GetFolderInfo(1, repo.Session);

                // The language part is the value that SetLanguage stores in the cached session
                // info. Both parts are read for the current ASP.NET session id.
                string connectionKey = ConnectionSharing.GetSharingKey(context, repository);
                WebAccessSessionInfo info = WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID);
                return String.Format("{0}|{1}", connectionKey, info.SessionLanguage);
            }
            catch (Exception exc) {
                // Every exception, whether from the lookup, the folder probe or the key, leaves
                // only in the form ErrorHandler.Standardize gives it.
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Builds the same "key|language" string as GetShareConnectionKey, but returns it in an
        /// ExportInfo together with the ASP.NET session id.
        /// </summary>
        [WAWebMethod]
        public ExportInfo GetExportInfo(string repository, string currentUser) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                var exportInfo = new ExportInfo();
                // Get the shared key
                WARepository repo = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repository);

                //  To make sure the connection is alive
                FolderInfo folder = Folder.GetFolderInfo(1, repo.Session);

                string sharedKey = ConnectionSharing.GetSharingKey(context, repository);

                // Get the session language
                WebAccessSessionInfo info = WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID);
                // The order is sharing key, then a pipe, then language. Any consumer that splits
                // on '|' depends on that order.
                string effSharingKey = String.Format("{0}|{1}", sharedKey, info.SessionLanguage);

                exportInfo.effSharingKey = effSharingKey;
                // This is the ASP.NET session identifier, not the repository session held by
                // repo.Session.
                exportInfo.sessionId = context.Session.SessionID;
                return exportInfo;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Attaches a connection shared under sharingKey to this session's connection manager, and
        /// returns whatever ConnectionManager.ShareConnection reports. The repository name must be
        /// present in the web access configuration, because its configuration object is passed on.
        /// </summary>
        [WAWebMethod]
        public bool ShareConnectionByKey(string repository, string user, string sharingKey) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                ConnectionManager cm = null;

                IRepositoryConfiguration config;
                // A repository name missing from the configuration raises "Invalid repository"
                // before the connection manager is fetched. Like every other failure, it then
                // passes through Standardize.
                if (WAConfigHelper.GetConfiguration().TryGetConfiguration(repository, out config)) {
                    cm = ConnectionManager.GetConnectionManager(context.Session);
                }
                else {
                    throw new Exception("Invalid repository");
                }
                return cm.ShareConnection(repository, user, sharingKey, config, false);
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Returns a document's signing manifest as base64. A positive version picks that exact
        /// item from the version history. Zero or a negative value picks the latest version of a
        /// versioned document, or the document's own manifest when it is not versioned. Existing
        /// signatures are not handed to GetManifest here, unlike in
        /// GetManifestByIdVersionWithAllSigs.
        /// </summary>
        [WAWebMethod]
        public string GetManifestByIdVersion(string repository, int id, int version) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(this.context.Session, repository);
                byte[] rawData = null;
                if (version > 0) {
                    // First throws when no history item carries the number, for example version 5
                    // on a document whose history holds 1 to 3. The cast to DocumentInfo throws
                    // when the id names a folder. Both errors come back to the caller as
                    // standardized exceptions.
                    rawData = ((DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.ReadOnly)).GetVersionHistory().Where(
                        delegate(Obnevio.RepositoryAccess.IDocumentVersion v) { return v.Version == version; }).First().GetManifest();
                }
                else {
                    DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.ReadOnly);
                    if (docInfo.IsUnderVersionControl) {
                        rawData = docInfo.GetLatestVersion().GetManifest();
                    }
                    else {
                        rawData = docInfo.GetManifest();
                    }
                }

                return Convert.ToBase64String(rawData);
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Takes the number of items in the version history as the latest version number, so a
        /// history of 4 items gives 4. The signing methods later look a version up by this number,
        /// which matches only while versions run from 1 to n. Any failure reading the history gives
        /// -1, and callers treat that like "no version" because they test version &gt; 0.
        /// </summary>
        private static int GetLatestVersionNumber(Obnevio.RepositoryAccess.DocumentInfo doc) {
            try {
                return doc.GetVersionHistory().Count;
            }
            catch (Exception) {
                return -1;
            }
        }

        /// <summary>
        /// Returns a base64 manifest that, for the latest version, is built with the document's
        /// currently valid signatures passed to GetManifest. A signature is looked at only when
        /// version is zero or negative, or when it was made on that version or an earlier one. A
        /// valid signature is selected unless a thumbprint is given and the signature was made both
        /// with that certificate (compared ignoring case) and by the current user.
        /// </summary>
        [WAWebMethod]
        public string GetManifestByIdVersionWithAllSigs(string repository, int id, int version, bool removePreviousSigs, string curSigThumbprint) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WebAccessSession wasess = WebAccessSession.GetSessionObject(context.Session);
                WARepository repo = ConnectionManager.GetConnectionManager(this.context.Session).GetRepositoryByName(repository);
                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.ReadOnly);

                DocumentSignatureInfoCollection docSigInfos = docInfo.GetSignatures();
                DocumentSignatureInfoCollection validSigInfos = new DocumentSignatureInfoCollection();
                bool underVerCont = docInfo.IsUnderVersionControl;
                DocumentManifestCollection docManifColl = null;
                // The current user's SecurityIdentifier is compared with each signer through
                // SecurityIdentifier.Equals. The signing methods below compare the same identities
                // as SID strings.
                SecurityIdentifier sid = repo.SessionAdapter.UserIdentity;

                foreach (DocumentSignatureInfo docSigInfo in docSigInfos) {
                    if ((version <= 0) || (docSigInfo.Version <= version)) {
                        // The validation manifest is fetched lazily, on the first signature in
                        // range, so a document with no such signature never loads it. It holds the
                        // document's current manifest, tagged with the requested version number.
                        if (docManifColl == null) {
                            docManifColl = new DocumentManifestCollection();
                            docManifColl.Add(new DocumentManifest {
                                Data = DocumentSignature.GetManifest(docInfo.Id, null, repo.Session),
                                DocumentVersion = version,
                                EntryId = docInfo.Id
                            });
                        }

                        // GetSignatureStatus receives false and the document's version-control
                        // flag. Signatures that fail validation are simply skipped; they are
                        // neither counted nor reported.
                        if (WACertificateInfo.GetSignatureStatus(docSigInfo, docManifColl, repo, false, underVerCont).IsSignatureValid) {
                            if (string.IsNullOrEmpty(curSigThumbprint)) {
                                // If no cert selected, add the signature
                                validSigInfos.Add(docSigInfo);
                            }
                            else if (!string.Equals(docSigInfo.SigningCertificateThumbprint, curSigThumbprint, StringComparison.InvariantCultureIgnoreCase) ||
                                     !sid.Equals(docSigInfo.Signer)) {
                                // If a cert is selected, subject to cert and user (for confirm password case)
                                validSigInfos.Add(docSigInfo);
                            }
                        }
                    }
                }

                // An empty selection reaches GetManifest as null, not as an empty collection. For
                // example, this happens when the only valid signature is the caller's own, made
                // with curSigThumbprint.
                if (validSigInfos.Count == 0)
                    validSigInfos = null;

                byte[] rawData = null;
                // For a positive version the manifest comes from that history item, and the
                // selection built above is not passed on. Only the two latest-version branches
                // hand validSigInfos to GetManifest.
                if (version > 0) {
                    rawData = docInfo.GetVersionHistory().Where(
                        delegate(IDocumentVersion v) { return v.Version == version; }).First().GetManifest();
                }
                else {
                    if (docInfo.IsUnderVersionControl) {
                        rawData = docInfo.GetLatestVersion().GetManifest(validSigInfos);
                    }
                    else {
                        rawData = docInfo.GetManifest(validSigInfos);
                    }
                }
                return Convert.ToBase64String(rawData);
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Forwards every argument except oid to SignDocManifestByIdVersion and returns its result.
        /// </summary>
        [WAWebMethod]
        public bool SignDocManifestByIdVersionEx(string repository, int id, int version, string publicCertData, string manifestSigData,
            string signatureComment, string signatureImage, string imageMimeType, bool removePrevSigs, string certThumbPrint, string oid) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                return SignDocManifestByIdVersion(repository, id, version, publicCertData, manifestSigData, signatureComment,
                    signatureImage, imageMimeType, removePrevSigs, certThumbPrint);
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Stores a signature value that the client computed over a manifest fetched earlier. The
        /// steps run in this order: decode the inputs, optionally delete the caller's own earlier
        /// signatures, resolve the target version, register the certificate, save the signature,
        /// notify listeners, then verify. The bool returned reports only the verification. The
        /// signature is already saved, and earlier signatures may already be removed, by the time
        /// false comes back.
        /// </summary>
        [WAWebMethod]
        public bool SignDocManifestByIdVersion(string repository, int id, int version, string publicCertData, string manifestSigData,
            string signatureComment, string signatureImage, string imageMimeType, bool removePrevSigs, string certThumbPrint) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                // Each base64 argument that is null or empty becomes null. Malformed base64 throws
                // FormatException here, before anything in the repository changes.
                byte[] publicCertRawData = string.IsNullOrEmpty(publicCertData) ? null : Convert.FromBase64String(publicCertData);
                byte[] manifestSigRawData = string.IsNullOrEmpty(manifestSigData) ? null : Convert.FromBase64String(manifestSigData);
                byte[] signatureImageRaw = string.IsNullOrEmpty(signatureImage) ? null : Convert.FromBase64String(signatureImage);

                WebAccessSession wasess = WebAccessSession.GetSessionObject(context.Session);
                WARepository repo = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repository);

                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.ReadOnly);

                // Removal needs both the flag and a thumbprint. A signature is deleted only if it
                // has a thumbprint, lies within the requested version range, has no
                // countersignatures, matches certThumbPrint ignoring case, and has the current
                // user's SID as signer.
                if (removePrevSigs && !string.IsNullOrEmpty(certThumbPrint)) {
                    IEnumerable<DocumentSignatureInfo> docSigInfos = docInfo.GetSignatures().Where(
                                delegate(DocumentSignatureInfo s) {
                                    return !string.IsNullOrEmpty(s.SigningCertificateThumbprint);
                                });

                    string curUserSid = repo.SessionAdapter.UserIdentity.ToString();
                    // Enumerable.Reverse buffers the filtered signatures before the loop starts,
                    // so deleting inside the loop does not disturb the enumeration. Delete(true)
                    // passes the same flag that DeleteSignaturesById exposes as
                    // invalidateCounterSigs. Each deletion is saved on its own, so a failure part
                    // way through leaves the earlier deletions in place.
                    foreach (DocumentSignatureInfo docSigInfo in docSigInfos.Reverse()) {
                        if ((version <= 0) || (docSigInfo.Version <= version)) {
                            if (docSigInfo.GetCounterSignatures().Count() <= 0 &&
                                string.Equals(docSigInfo.SigningCertificateThumbprint, certThumbPrint, StringComparison.InvariantCultureIgnoreCase) &&
                                docSigInfo.Signer.ToString() == curUserSid) {
                                docSigInfo.Delete(true);
                                docSigInfo.Save();
                            }
                        }
                    }
                }

                // A positive version on a document that is not versioned throws. Zero or a
                // negative value on a versioned document is replaced by the history count. On an
                // unversioned document it stays as given, and the signature is created without a
                // version further down.
                VersionHistory versions = null;
                if (version > 0) {
                    if (!docInfo.IsUnderVersionControl) {
                        throw new Exception("Document has no versions.");
                    }
                    else {
                        versions = docInfo.GetVersionHistory();
                    }
                }
                else {
                    //  If the user doesn't specify a version, we need to apply the signature to the 
                    //  last version of the document
                    if (docInfo.IsUnderVersionControl) {
                        versions = docInfo.GetVersionHistory();
                        version = GetLatestVersionNumber(docInfo);
                    }
                }

                // The certificate is parsed here, so missing or malformed certificate data throws
                // before the certificate store is touched and before a signature is saved, but
                // after any deletions above.
                X509Certificate2 publicCert = new X509Certificate2(publicCertRawData);
                // Comments are cut to their first 800 characters, so a 1,000-character comment
                // keeps characters 0 to 799. A null comment passes through unchanged.
                if (signatureComment != null && signatureComment.Length > 800) {
                    signatureComment = signatureComment.Substring(0, 800);
                }

                //  Add the public cert to the Obnevio Certificate Store
                AddCertificateToLFCertStore(repo, publicCertRawData);
                DocumentSignatureInfo sigInfo = null;

                // For a positive version the history lookup runs first and throws when the number
                // is absent, for example version 7 when the history count is 6. The signature is
                // then bound to that version number. Otherwise it is created against the entry
                // alone.
                if (version > 0) {
                    DocumentVersion ver = (DocumentVersion)versions.Where(delegate(IDocumentVersion v) { return v.Version == version; }).First();
                    sigInfo = new DocumentSignatureInfo(docInfo.Id, version, repo.Session);
                }
                else {
                    sigInfo = new DocumentSignatureInfo(docInfo.Id, repo.Session);
                }

                // The recorded method is fixed to "RSA-SHA1". Nothing in this method inspects the
                // certificate or the signature value against it.
                sigInfo.Certificate = publicCert;
                sigInfo.Value = manifestSigRawData;
                sigInfo.Method = "RSA-SHA1";
                sigInfo.Image = signatureImageRaw;
                // When no image was sent, the stored MIME type is empty, whatever imageMimeType
                // the client passed.
                sigInfo.ImageMimeType = signatureImageRaw == null ? "" : imageMimeType;
                sigInfo.Comments = signatureComment;
                // From this Save on, the new signature exists in the repository, whatever the
                // verification below concludes.
                sigInfo.Save();

                Web.Util.LongPollMessage message = new Web.Util.LongPollMessage {
                    Key = "SignMessage",
                    Message = "SignApplied"
                };
                // Notifies listeners on this repository's long-poll queue and, in Web operation
                // mode, also the web-storage session. It sends the same SignMessage/SignApplied
                // pair that the SignApplied web method sends.
                repo.GetLongPollMessageQueue().SendMessage(message);
                if (OperationMode.Mode == Mode.Web) {
                    RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                }

                // The cast value -1 marks "verification threw". The check below relies on it to
                // retry in that case as well.
                VerificationStatus verificationStatus = (VerificationStatus)(-1);
                SignatureVerificationOptions opts = new SignatureVerificationOptions();
                opts.VerificationFlags = SignatureVerificationFlags.CheckCertValidity;
                try {
                    verificationStatus = sigInfo.Verify(opts);
                }
                catch (Exception) { //to solve "ERROR_CERT_CHAIN_ISSUES" issue
                }

                // The first pass checks certificate validity with the default stores. If the chain
                // is incomplete or the first pass threw, every certificate in the repository
                // certificate store, including the one just added, goes into ExtraStore and
                // verification runs once more. If that second attempt throws, the earlier status
                // stays, and the method returns false.
                if (verificationStatus == VerificationStatus.IncompleteChain
                    || verificationStatus == (VerificationStatus)(-1)) {
                    LfCertificateStore store = new LfCertificateStore(repo.Session);
                    foreach (LfX509Certificate cert in store.GetAllCertificates()) {
                        opts.ExtraStore.Add(cert.Certificate);
                    }
                    try {
                        verificationStatus = sigInfo.Verify(opts);
                    }
                    catch { }
                }

                return verificationStatus == VerificationStatus.Success;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Forwards every argument except oid to SignDocManifestByIdVersionWithAllSigs and returns
        /// its dictionary.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> SignDocManifestByIdVersionWithAllSigsEx(string repository, int id, int version,
            string publicCertData, string manifestSigData, string signatureComment, string signatureImage, 
            string imageMimeType, bool removePrevSigs, string certThumbPrint, string oid) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                return SignDocManifestByIdVersionWithAllSigs(repository, id, version, publicCertData, manifestSigData, signatureComment,
                    signatureImage, imageMimeType, removePrevSigs, certThumbPrint);
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Saves a signature whose TargetSignatures are the document's other valid signatures, and
        /// returns a dictionary instead of a bool. "Error" is true when any in-range signature
        /// failed validation. "Counter" is true when at least one signature was targeted. "Result"
        /// is true once the signature is saved. Unlike SignDocManifestByIdVersion, it does not
        /// verify the new signature afterwards.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> SignDocManifestByIdVersionWithAllSigs(string repository, int id, int version,
            string publicCertData, string manifestSigData, string signatureComment, string signatureImage, 
            string imageMimeType, bool removePrevSigs, string certThumbPrint) {
            
            CallTracer.GetCallTracer().TraceMethod();
            try {
                Dictionary<string, object> ret = new Dictionary<string, object>();

                // Read out the parameters
                byte[] publicCertRawData = string.IsNullOrEmpty(publicCertData) ? null : Convert.FromBase64String(publicCertData);
                byte[] manifestSigRawData = string.IsNullOrEmpty(manifestSigData) ? null : Convert.FromBase64String(manifestSigData);
                byte[] signatureImageRaw = string.IsNullOrEmpty(signatureImage) ? null : Convert.FromBase64String(signatureImage);

                WebAccessSession wasess = WebAccessSession.GetSessionObject(context.Session);
                WARepository repo = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repository);
                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.ReadOnly);
                // The current user's SID is turned into a string once. It is compared with each
                // signer's SID string in both the removal loop and the selection loop below.
                String curUserSid = repo.SessionAdapter.UserIdentity.ToString();

                // The removal rule is identical to SignDocManifestByIdVersion: the signature needs
                // a thumbprint, must lie within the version range, must have no countersignatures,
                // and must carry the same certificate and the same signer; each deletion is saved
                // on its own.
                if (removePrevSigs && !string.IsNullOrEmpty(certThumbPrint)) {
                    IEnumerable<DocumentSignatureInfo> docSigInfos = docInfo.GetSignatures().Where(
                                delegate(DocumentSignatureInfo s) {
                                    return !string.IsNullOrEmpty(s.SigningCertificateThumbprint);
                                });

                    foreach (DocumentSignatureInfo docSigInfo in docSigInfos.Reverse()) {
                        if ((version <= 0) || (docSigInfo.Version <= version)) {
                            if (docSigInfo.GetCounterSignatures().Count() <= 0 &&
                                string.Equals(docSigInfo.SigningCertificateThumbprint, certThumbPrint, StringComparison.InvariantCultureIgnoreCase) &&
                                docSigInfo.Signer.ToString() == curUserSid) {
                                docSigInfo.Delete(true);
                                docSigInfo.Save();
                            }
                        }
                    }
                }

                // Selection calls GetSignatures again after any removals. GetSignatureStatus
                // receives no manifest collection here. A valid signature is skipped only when
                // both its thumbprint and its signer match the caller. For example, one valid
                // signature by this user with certThumbPrint plus one valid signature by someone
                // else gives a single target, with Counter true and Error false.
                bool hasErr = false, hasCounterSigs = false;
                bool underVerCont = docInfo.IsUnderVersionControl;
                List<DocumentSignatureInfo> validSigInfos = new List<DocumentSignatureInfo>();
                foreach (DocumentSignatureInfo docSigInfo in docInfo.GetSignatures()) {
                    if ((version <= 0) || (docSigInfo.Version <= version)) {
                        if (WACertificateInfo.GetSignatureStatus(docSigInfo, null, repo, false, underVerCont).IsSignatureValid) {
                            //Check if the signature is applied with the same certificate and same user
                            if (!string.Equals(docSigInfo.SigningCertificateThumbprint, certThumbPrint, StringComparison.InvariantCultureIgnoreCase) ||
                                docSigInfo.Signer.ToString() != curUserSid) {
                                validSigInfos.Add(docSigInfo);
                                hasCounterSigs = true;
                            }
                        }
                        else {
                            hasErr = true;
                        }
                    }
                }
                
                ret["Error"] = hasErr;
                ret["Counter"] = hasCounterSigs;

                // Version resolution, certificate parsing, the 800-character comment limit and
                // certificate registration follow exactly the rules of SignDocManifestByIdVersion.
                VersionHistory versions = null;
                if (version > 0) {
                    if (!docInfo.IsUnderVersionControl) {
                        throw new Exception("Document has no versions.");
                    }
                    else {
                        versions = docInfo.GetVersionHistory();
                    }
                }
                else {
                    //  If the user doesn't specify a version, we need to apply the signature to the 
                    //  last version of the document
                    if (docInfo.IsUnderVersionControl) {
                        versions = docInfo.GetVersionHistory();
                        version = GetLatestVersionNumber(docInfo);
                    }
                }

                X509Certificate2 publicCert = new X509Certificate2(publicCertRawData);
                if (signatureComment != null && signatureComment.Length > 800) {
                    signatureComment = signatureComment.Substring(0, 800);
                }

                //  Add the public cert to the Obnevio Certificate Store
                AddCertificateToLFCertStore(repo, publicCertRawData);
                DocumentSignatureInfo sigInfo = null;

                if (version > 0) {
                    DocumentVersion ver = (DocumentVersion)versions.Where(delegate(IDocumentVersion v) { return v.Version == version; }).First();
                    sigInfo = new DocumentSignatureInfo(docInfo.Id, version, repo.Session);
                }
                else {
                    sigInfo = new DocumentSignatureInfo(docInfo.Id, repo.Session);
                }

                // When no signature qualified, TargetSignatures is set to an empty array, not to
                // null.
                sigInfo.TargetSignatures = validSigInfos.ToArray();
                sigInfo.Method = "RSA-SHA1";
                sigInfo.Image = signatureImageRaw;
                sigInfo.ImageMimeType = signatureImageRaw == null ? "" : imageMimeType;

                sigInfo.Certificate = publicCert;
                sigInfo.Comments = signatureComment;
                sigInfo.Value = manifestSigRawData;
                sigInfo.Save();

                Web.Util.LongPollMessage message = new Web.Util.LongPollMessage {
                    Key = "SignMessage",
                    Message = "SignApplied"
                };
                repo.GetLongPollMessageQueue().SendMessage(message);
                if (OperationMode.Mode == Mode.Web) {
                    RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                }

                // Result is true whenever this line is reached. Failures before it leave as
                // standardized exceptions, never as Result false.
                ret["Result"] = true;
                return ret;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Collects the distinct signing-certificate thumbprints across all listed documents. The
        /// set compares strings by case, so one thumbprint written in two cases counts twice. A
        /// signature without a thumbprint adds null to the set. An empty id array gives an empty
        /// set.
        /// </summary>
        [WAWebMethod]
        public HashSet<string> GetSignatureThumbprintSet(string repository, int[] docIDs) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                HashSet<string> sigSet = new HashSet<string>();
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                foreach (int docID in docIDs) {
                    List<DocumentSignatureInfo> sigInfos = ((DocumentInfo)repo.OpenEntries.GetEntry(docID, OpenOption.ReadOnly)).GetSignatures();
                    foreach (DocumentSignatureInfo sigInfo in sigInfos) {
                        sigSet.Add(sigInfo.SigningCertificateThumbprint);
                    }
                }
                
                return sigSet;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Stores the two signing-dialog choices as "Yes"/"No" in the user's settings and commits
        /// them with Update. GetSigningDialogSettingsKeys reads them back as "1"/"0".
        /// </summary>
        [WAWebMethod]
        public bool SetSigningDialogSettingsKeys(string repository, bool signExistingSigs, bool removeExistingSigs) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                settings["[Settings]SignExistingSignatures"] = signExistingSigs ? "Yes" : "No";
                settings["[Settings]RemoveExistingSignatures"] = removeExistingSigs ? "Yes" : "No";

                settings.Update();

                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Returns both choices under their "[Settings]" key names as "1"/"0". Values that
        /// GetBooleanValue cannot read as a boolean fall back to the default it is given: false for
        /// signing existing signatures, true for removing them.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, string> GetSigningDialogSettingsKeys(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                
                WARepository repo = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repository);
                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                return new Dictionary<string, string>() { 
                    { "[Settings]SignExistingSignatures", StringUtil.GetBooleanValue(settings["[Settings]SignExistingSignatures"], false) ? "1" : "0" },
                    {"[Settings]RemoveExistingSignatures", StringUtil.GetBooleanValue(settings["[Settings]RemoveExistingSignatures"], true) ? "1" : "0" } };
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Returns one dictionary per signature, in GetSignatures order. Each holds the validation
        /// results, the image as base64, MIME type, comments, timestamp in local time, signature
        /// id, signer SID and a display name. The name starts as the localized UNKNOWN_SIGNER text
        /// and is replaced only when certificate info loads with a non-empty IssuedToName. Failures
        /// there are ignored or logged, so one unreadable certificate does not fail the whole list.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object>[] GetSignaturesById(string repository, int id) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                //  We need to return:
                //  Boolean IsCertificateVerified;
                //  Boolean IsSignatureValid;
                //  string ValidationMessage;
                //  string ImageData;
                //  string ImageMimeType;
                //  string Comments;
                //  Date & Time the file was signed
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                List<Dictionary<string, object>> ret = new List<Dictionary<string,object>>();
                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(id, OpenOption.ReadOnly);
                DocumentSignatureInfoCollection sigInfos = docInfo.GetSignatures();
                // This flag goes into the same GetSignatureStatus argument that
                // VerifySignaturesBySigListByVersion fills from its compareToLatestVersion
                // parameter.
                bool underVerCont = true;
                if (!docInfo.IsUnderVersionControl) {
                    underVerCont = false;
                }

                //Construct the manifest collection
                DocumentManifestCollection validateManif = null;
                // The loop only creates the validation manifest, once, when at least one signature
                // exists; otherwise validateManif stays null and the next loop has nothing to
                // process. It is tagged version 0, whereas GetManifestByIdVersionWithAllSigs tags
                // it with the requested version.
                foreach (DocumentSignatureInfo sigInfo in sigInfos) {
                    if (validateManif == null) {
                        validateManif = new DocumentManifestCollection();
                        validateManif.Add(new DocumentManifest {
                            Data = DocumentSignature.GetManifest(docInfo.Id, null, repo.Session),
                            DocumentVersion = 0,
                            EntryId = docInfo.Id
                        });
                    }
                }

                ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
                foreach (DocumentSignatureInfo sigInfo in sigInfos) {

                    #region Get Certificate data
                    Dictionary<string, object> d = new Dictionary<string,object>();
                    SignatureStatus thisSigStatus = WACertificateInfo.GetSignatureStatus(sigInfo, validateManif, repo, false, underVerCont);
                    d["IsCertificateVerified"] = thisSigStatus.IsCertificateVerified;
                    d["IsSignatureValid"] = thisSigStatus.IsSignatureValid;
                    d["ValidationMessage"] = thisSigStatus.ValidationMessage;
                    // A missing image is returned as the empty string, since an empty byte array
                    // encodes to "" in base64.
                    d["ImageData"] = Convert.ToBase64String(sigInfo.Image == null ? new byte[] { } : sigInfo.Image);
                    d["ImageMimeType"] = sigInfo.ImageMimeType;
                    d["Comments"] = sigInfo.Comments;
                    // Timestamps are converted with the repository session's locale, the same
                    // ISessionLocale that GetSignatureInfo uses.
                    d["Timestamp"] = locale.ToLocalTime(sigInfo.Timestamp);
                    d["SignatureID"] = sigInfo.Id;
                    d["SignerSID"] = sigInfo.Signer.ToString();
                    d["SignerName"] = Obnevio.WebAccess.Resources.StringTable.GetString("UNKNOWN_SIGNER");

                    try {
                        WACertificateInfo certInfo = null;
                        try {
                            certInfo = WACertificateInfo.GetCertificateInfo(sigInfo, repo);
                        }
                        catch (Exception) {
                        }

                        if (certInfo != null && !string.IsNullOrEmpty(certInfo.IssuedToName)) {
                            // Only the certificate name is HTML-encoded. The UNKNOWN_SIGNER
                            // fallback is used as it comes from the string table.
                            d["SignerName"] = HttpUtility.HtmlEncode(certInfo.IssuedToName);
                        }
                    }
                    catch (Exception e) {
                        Logger.LogInformationalException(e);
                    }

                    #endregion
                    
                    ret.Add(d);
                }
                return ret.ToArray();
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Deletes the first signature with the given id, looking only at signatures with a
        /// positive id, and returns true. Returns false when nothing matches, which is always the
        /// case for a sigID of zero or below. Delete always gets false here; DeleteSignaturesById
        /// lets the caller choose that flag.
        /// </summary>
        [WAWebMethod]
        public bool DeleteSignatureById(string repository, int docID, int sigID) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(docID, OpenOption.ReadOnly);
                foreach (DocumentSignatureInfo sig in docInfo.GetSignatures().Where(delegate(DocumentSignatureInfo s) { return s.Id > 0; })) {
                    if (sig.Id == sigID) {
                        sig.Delete(false);
                        sig.Save();
                        return true;
                    }
                }
                return false;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Deletes each requested signature, highest id first, and stops at the first failure. The
        /// result holds: hasDeleted, true once any deletion succeeded; exceptionOccurred; and, for
        /// repository exceptions only, their ErrorCode and Message. Other exceptions are logged and
        /// leave code 0 and an empty message.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> DeleteSignaturesById(string repository, int docID, int[] sigIDs, bool invalidateCounterSigs) {
            bool hasDeleted = true;
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                Dictionary<string, object> ret = new Dictionary<string, object>();
                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(docID, OpenOption.ReadOnly);

                bool hasSigDeleted = false;
                int exceptionCode = 0;
                string exceptionMsg = "";
                bool exceptionOccurred = false;

                // sigList is a lazy filter over one GetSignatures result. It is enumerated again
                // for each requested id.
                IEnumerable<DocumentSignatureInfo> sigList = docInfo.GetSignatures().Where(delegate(DocumentSignatureInfo s) { return s.Id > 0; });
                // Array.Sort reorders the caller's array in place, and the loop then walks it from
                // the end. For example, ids {7, 3, 12} become {3, 7, 12} and are deleted in the
                // order 12, 7, 3.
                Array.Sort(sigIDs);

                for (int i = sigIDs.Length - 1; i >= 0; i--) {
                    int sigID = sigIDs[i];
                    foreach (DocumentSignatureInfo sig in sigList) {
                        if (sig.Id == sigID) {
                            try {
                                sig.Delete(invalidateCounterSigs);
                                sig.Save();
                            }
                            catch (ObnevioRepositoryException e) {
                                exceptionCode = e.ErrorCode;
                                exceptionMsg = e.Message;
                                exceptionOccurred = true;
                            }
                            catch (Exception e) {
                                Logger.LogInformationalException(e);
                                exceptionOccurred = true;
                            }
                            // The inner break ends the scan of signatures, and the outer check
                            // ends the id loop. Ids after the failing one are left untouched, and
                            // signatures deleted before it stay deleted.
                            if (exceptionOccurred) {
                                break;
                            }

                            hasSigDeleted |= hasDeleted;
                        }
                    }
                    if (exceptionOccurred) {
                        break;
                    }
                }

                ret["hasDeleted"] = hasSigDeleted;
                ret["exceptionOccurred"] = exceptionOccurred;
                ret["exceptionCode"] = exceptionCode;
                ret["exceptionMsg"] = exceptionMsg;

                return ret;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Validates every signature on the document. Each result is stored under the signature id
        /// as a string, plus a "validationTime" entry holding the current server time formatted in
        /// the session locale. With no signatures, only validationTime is returned.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> VerifySignaturesById(string repository, int docID) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                
                Dictionary<string, object> ret = new Dictionary<string, object>();
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(docID, OpenOption.ReadOnly);
                DocumentSignatureInfoCollection sigInfos = docInfo.GetSignatures();

                bool underVerCont = true;
                if (!docInfo.IsUnderVersionControl) {
                    underVerCont = false;
                }

                //Construct the manifest collection
                DocumentManifestCollection validateManif = null;
                // The validation manifest is built on the first pass of the same loop that
                // validates, again tagged version 0.
                foreach (DocumentSignatureInfo sigInfo in sigInfos) {
                    if (validateManif == null) {
                        validateManif = new DocumentManifestCollection();
                        validateManif.Add(new DocumentManifest {
                            Data = DocumentSignature.GetManifest(docInfo.Id, null, repo.Session),
                            DocumentVersion = 0,
                            EntryId = docInfo.Id
                        });
                    }

                    Dictionary<string, object> d = new Dictionary<string, object>();
                    SignatureValidityClass result = new SignatureValidityClass();

                    SignatureStatus thisSigStatus = WACertificateInfo.GetSignatureStatus(sigInfo, validateManif, repo, false, underVerCont);

                    // The numeric status from GetSignatureStatus is cast straight to
                    // SignatureValidity, so the result depends on the two enums sharing their
                    // numbering.
                    result.Status = (SignatureValidity)thisSigStatus.Status;
                    result.ValidationMessage = thisSigStatus.ValidationMessage;

                    result.CounterSignaturesPreview = WACertificateInfo.GetCounterSignaturesString(sigInfo, repo);

                    ret[sigInfo.Id.ToString()] = result;
                }
                ret["validationTime"] = DateTimeUtil.GetShortDateTimeString(DateTime.Now, repo.SessionAdapter.GetSessionLocale());
                return ret;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Gives the same per-signature results as VerifySignaturesById, but only for ids listed in
        /// sigList. The caller's compareToLatestVersion replaces the document's version-control
        /// flag, and StatusIgnoreKeyValidity is set to -1. The ValidationResult is indexed like a
        /// dictionary and returned as one; its validation time goes into the ValidationTime
        /// property instead of a dictionary entry.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, SignatureValidityClass> VerifySignaturesBySigListByVersion(string repository, int docID, int[] sigList, bool compareToLatestVersion) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                var ret = new ValidationResult();
                // A null sigList throws from the List constructor. Ids that match no signature are
                // simply ignored.
                List<int> sigArrayList = new List<int>(sigList);
                WARepository repo = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetRepositoryByName(repository);

                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(docID, OpenOption.ReadOnly);
                DocumentSignatureInfoCollection sigInfos = docInfo.GetSignatures();

                //Construct the manifest collection
                DocumentManifestCollection validateManif = null;
                foreach (DocumentSignatureInfo sigInfo in sigInfos) {
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    if (sigArrayList.Contains(sigInfo.Id)) {
                        if (validateManif == null) {
                            validateManif = new DocumentManifestCollection();
                            validateManif.Add(new DocumentManifest {
                                Data = DocumentSignature.GetManifest(docInfo.Id, null, repo.Session),
                                DocumentVersion = 0,
                                EntryId = docInfo.Id
                            });
                        }

                        SignatureValidityClass result = new SignatureValidityClass();

                        SignatureStatus thisSigStatus = WACertificateInfo.GetSignatureStatus(sigInfo, validateManif, repo, false, compareToLatestVersion);
                        result.Status = (SignatureValidity)thisSigStatus.Status;
                        result.StatusIgnoreKeyValidity = -1;
                        result.ValidationMessage = thisSigStatus.ValidationMessage;
                        result.CounterSignaturesPreview = WACertificateInfo.GetCounterSignaturesString(sigInfo, repo);

                        ret[sigInfo.Id.ToString()] = result;
                    }
                }
                ret.ValidationTime = DateTimeUtil.GetShortDateTimeString(DateTime.Now, repo.SessionAdapter.GetSessionLocale());
                return ret;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Reports statuses for the listed ids the same way as VerifySignaturesBySigListByVersion,
        /// but uses the document's version-control flag. Beforehand, when the list is as long as
        /// the document's signature list, it runs a Verify pass over all signatures, with the
        /// repository certificate store as an extra store. An exception in that pass fails the
        /// whole call.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, object> VerifySignaturesBySigList(string repository, int docID, int[] sigList) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                Dictionary<string, object> ret = new Dictionary<string, object>();
                List<int> sigArrayList = new List<int>(sigList);
                WebAccessSession wasess = WebAccessSession.GetSessionObject(context.Session);
                WARepository repo = ConnectionManager.GetConnectionManager(context.Session).GetRepositoryByName(repository);
                ISessionLocale localeAdapt = repo.SessionAdapter.GetSessionLocale();
                DocumentInfo docInfo = (DocumentInfo)repo.OpenEntries.GetEntry(docID, OpenOption.ReadOnly);
                DocumentSignatureInfoCollection sigInfos = docInfo.GetSignatures();

                bool underVerCont = true;
                if (!docInfo.IsUnderVersionControl) {
                    underVerCont = false;
                }

                // CheckSignatureValue is always set; CompareToLatestVersion is added only for
                // versioned documents.
                SignatureVerificationFlags flag = SignatureVerificationFlags.CheckSignatureValue;
                if (underVerCont) {
                    flag |= SignatureVerificationFlags.CompareToLatestVersion;
                }

                // Only the counts are compared. A sigList of {1, 1, 2} against a document with
                // three signatures also triggers the Verify pass.
                if (sigInfos.Count == sigList.Length) {
                    SignatureVerificationOptions opts = new SignatureVerificationOptions();
                    opts.VerificationFlags = flag;
                    LfCertificateStore store = new LfCertificateStore(repo.Session);
                    foreach (LfX509Certificate cert in store.GetAllCertificates()) {
                        opts.ExtraStore.Add(cert.Certificate);
                    }

                    foreach (DocumentSignatureInfo sigInfo in sigInfos) {
                        sigInfo.Verify(opts);
                    }
                }

                DocumentManifestCollection validateManif = null;
                foreach (DocumentSignatureInfo sigInfo in sigInfos) {
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    if (sigArrayList.Contains(sigInfo.Id)) {
                        if (validateManif == null) {
                            validateManif = new DocumentManifestCollection();
                            validateManif.Add(new DocumentManifest {
                                Data = DocumentSignature.GetManifest(docInfo.Id, null, repo.Session),
                                DocumentVersion = 0,
                                EntryId = docInfo.Id
                            });
                        }

                        SignatureValidityClass result = new SignatureValidityClass();
                        SignatureStatus thisSigStatus = WACertificateInfo.GetSignatureStatus(sigInfo, validateManif, repo, false, underVerCont);
                        result.Status = (SignatureValidity)thisSigStatus.Status;
                        result.StatusIgnoreKeyValidity = -1;
                        result.ValidationMessage = thisSigStatus.ValidationMessage;
                        result.CounterSignaturesPreview = WACertificateInfo.GetCounterSignaturesString(sigInfo, repo);

                        ret[sigInfo.Id.ToString()] = result;
                    }
                }
                ret["validationTime"] = DateTimeUtil.GetShortDateTimeString(DateTime.Now, localeAdapt);
                return ret;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Reports ConnectionManager.IsLoggedIn for the named repository's connection in this
        /// session.
        /// </summary>
        [WAWebMethod]
        public bool CheckSharedConnectionValid(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                return ConnectionManager.IsLoggedIn(repo);
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Finds the export entry for the token, opens its local briefcase file and returns the
        /// reader's CalculatedHash as base64.
        /// </summary>
        [WAWebMethod]
        public String GetBriefcaseHash(string repoName, string exportToken) {
            CallTracer.GetCallTracer().TraceMethod();

            try {
                WARepository conn = ConnectionManager.GetRepositoryHelper(context.Session, repoName);

                ExportServiceManager mgr = ExportServiceManager.Instance;

                ExportEntry entry = mgr.GetExportEntry(Token.Parse(exportToken), conn);

                string localFile = mgr.DataStore.GetLocalFile(entry);
                // Disposing the reader at the end of the using block closes the briefcase file
                // after the hash is read.
                using (BriefcaseReader reader = new BriefcaseReader()) {
                    reader.Open(localFile);
                    return Convert.ToBase64String(reader.CalculatedHash);
                }
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Works on the session's first logged-in repository, not on a named one. With none, it
        /// throws a ConnectionException with an empty message. If the export entry cannot be found,
        /// it writes a critical log entry and returns false. Otherwise it adds the decoded
        /// signature with its image, MIME type and comment to the briefcase, verifies it with
        /// certificate validity checks, broadcasts SignApplied whatever the outcome, and returns
        /// the verification result.
        /// </summary>
        [WAWebMethod]
        public bool SignBriefcase(string exportToken, string sessionId, string xmlSignature, string signatureComment, string signatureImage, string imageMimeType) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = WebAccessSession.GetSessionObject(context.Session).ConnectionManager.GetFirstLoggedInRepo();
                if (repo == null) {
                    throw new ConnectionException("");
                }
                repo.CheckConnected();

                ExportServiceManager mgr = ExportServiceManager.Instance;
                ExportEntry entry = mgr.GetExportEntry(Token.Parse(exportToken), repo);
                if (entry == null) {
                    entry = mgr.GetExportEntry(Token.Parse(exportToken), repo);
                }
                if (entry == null) {
                    Logger.LogMessage(Logger.LogLevel.Critical, "Export entry not found.");
                    return false;
                }
                string localFile = mgr.DataStore.GetLocalFile(entry);
                using (BriefcaseReader reader = new BriefcaseReader()) {
                    reader.Open(localFile);
                    // Unlike document signing, the MIME type is stored as given even when no image
                    // was sent.
                    byte[] sigValue = string.IsNullOrEmpty(xmlSignature) ? null : Convert.FromBase64String(xmlSignature);
                    byte[] sigImage = string.IsNullOrEmpty(signatureImage) ? null : Convert.FromBase64String(signatureImage);

                    BriefcaseSignature signature = new BriefcaseSignature();
                    signature.Image = sigImage;
                    signature.ImageMimeType = imageMimeType;
                    signature.Comments = signatureComment;
                    signature.Value = sigValue;
                    reader.AddRawSignature(signature);

                    // Verification runs after AddRawSignature, so a signature that fails
                    // verification has still been added. The method only logs it as critical and
                    // returns false.
                    bool signatureValid = reader.Verify(SignatureVerificationFlags.CheckCertValidity);

                    Web.Util.LongPollMessage message = new Web.Util.LongPollMessage {
                        Key = "SignMessage",
                        Message = "SignApplied"
                    };
                    repo.GetLongPollMessageQueue().SendMessage(message);
                    if (OperationMode.Mode == Mode.Web) {
                        RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                    }
                    
                    if (!signatureValid) {
                        Logger.LogMessage(Logger.LogLevel.Critical, "Briefcase signature not valid.");
                    }
                    return signatureValid;
                }
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// True only when the uploaded import has at least one briefcase signature. Any failure,
        /// including a malformed token, is logged as informational and reported as false instead of
        /// being thrown.
        /// </summary>
        [WAWebMethod]
        public bool IsSignedBriefcase(string importToken) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WABriefcaseSignature[] sigs = UploadManager.GetBriefcaseSignatures(Token.Parse(importToken));
                return sigs != null && sigs.Length > 0;
            }
            catch (Exception e) {
                Logger.LogInformationalException(e);
            }
            return false;         
        }

        /// <summary>
        /// Saves the certificate thumbprint, comment and image path for automatic signing on import
        /// into the user's settings, storing each value as given, and commits them with Update.
        /// </summary>
        [WAWebMethod]
        public bool SetImportAutoSigningSettings(string repository, string certThumbprint, string signingComment, string signingImagePath) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);

                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                settings["[Settings]SigningCertificateThumbprint"] = certThumbprint;
                settings["[Settings]SigningComment"] = signingComment;
                settings["[Settings]SigningImage"] = signingImagePath;

                settings.Update();

                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Returns the three stored strings unchanged, plus UseDefaultImportSignature as "1"/"0",
        /// where unreadable values count as false. The empty initial values are all overwritten by
        /// the settings reads.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, string> GetImportAutoSigningSettings(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                string cert = "", signingComment = "", signingImage = "", importSig = "";
                
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                cert = settings["[Settings]SigningCertificateThumbprint"];
                signingComment = settings["[Settings]SigningComment"];
                signingImage = settings["[Settings]SigningImage"];
                importSig = settings["[Settings]UseDefaultImportSignature"];

                return new Dictionary<string, string>() { 
                    { "SigningCertificateThumbprint", cert },
                    { "SigningComment", signingComment },
                    { "SigningImage", signingImage }, 
                    { "UseDefaultImportSignature", StringUtil.GetBooleanValue(importSig, false) ? "1" : "0" } };
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Returns the EnforceNSASuiteB user setting as the only entry of a dictionary.
        /// </summary>
        [WAWebMethod]
        public Dictionary<string, bool> GetEnforceNSASuiteBSettings(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WebAccessSession.GetSessionObject(context.Session);
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                bool enforceNSASuiteB = repo.SettingsCache.GetUserSettings(repo, true).EnforceNSASuiteB;

                return new Dictionary<string, bool> { { "EnforceNSASuiteB", enforceNSASuiteB } };
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Sets AutoSignDocuments to "Yes" and commits it. This method never writes "No".
        /// </summary>
        [WAWebMethod]
        public bool EnableImportAutoSigning(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                UserSettings.WAUserSettings settings = repo.SettingsCache.GetUserSettings(repo, true);

                settings["[Settings]AutoSignDocuments"] = "Yes";

                settings.Update();

                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Deletes every listed entry from the repository, one id at a time. A failure on any id
        /// stops the loop with the earlier entries already deleted, and the call throws. Returns
        /// true only after all ids succeed.
        /// </summary>
        [WAWebMethod]
        public bool PurgeAutoSignedEntries(string repository, int[] ids) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                foreach (int id in ids) {
                    DocumentInfo docInfo = Document.GetDocumentInfo(id, repo.Session);
                    Entry.Delete(docInfo.Id, EntryNameOption.Both, repo.Session);
                }
                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Registers the signer's public certificate in the repository certificate store under the
        /// current user's identity. SignDocManifestByIdVersion and VerifySignaturesBySigList later
        /// load that store into ExtraStore when building certificate chains. Null data is rejected
        /// with ArgumentException. Repository error code 9002 counts as success, and every other
        /// repository error is rethrown.
        /// </summary>
        private static void AddCertificateToLFCertStore(WARepository repo, byte[] publicCertRawData) {
            if (publicCertRawData == null) {
                throw new ArgumentException("AddCertificateToLFCertStore publicCertRawData cannot be null");  
            }

            try {
                LfCertificateStore certStore = new LfCertificateStore(repo.Session);
                X509Certificate2 publicCert = new X509Certificate2(publicCertRawData);
                certStore.AddCertificate(publicCert, repo.SessionAdapter.UserIdentity, false);
            }
            catch (ObnevioRepositoryException e) {
                if (e.ErrorCode == 9002) {
                    //Ignore the already-exist exception
                }
                else {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Builds the detail view of one signature: signer, local signing time, comment, version,
        /// certificate details and an image link. It also lists the signatures that countersign it
        /// (CounterSignedBy) and the signatures it countersigns (CounterSigns), each newest first.
        /// Each list comes with a dictionary from signature id to display name, which uses
        /// UNKNOWN_SIGNER when certificate info is missing or unnamed.
        /// </summary>
        [WAWebMethod]
        public SigInfo GetSignatureInfo(string repository, int docID, int currentSigId) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                SigInfo ret = new SigInfo();
                
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                
                ISessionLocale localeAdapt = repo.SessionAdapter.GetSessionLocale();
                DocumentSignatureInfoCollection sigInfos = ((DocumentInfo)repo.OpenEntries.GetEntry(docID, OpenOption.ReadOnly)).GetSignatures();
                DocumentSignatureInfo current = null;
                // The scan keeps the last signature whose id matches. If none matches, current
                // stays null, the lines below throw, and the caller gets a standardized error.
                foreach (DocumentSignatureInfo sigInfo in sigInfos) {
                    if (sigInfo.Id == currentSigId) {
                        current = sigInfo;
                    }
                }

                // The signer's own certificate info is loaded without a local catch, unlike the
                // countersignature lookups below, so a failure here fails the whole call.
                WACertificateInfo signerInfo = WACertificateInfo.GetCertificateInfo(current, repo);
                ret.SignedByUser = repo.SignatureCache.GetCertificateSimpleName(current);
                ret.SignedDateTime = DateTimeUtil.GetShortDateLongTimeString(localeAdapt.ToLocalTime(current.Timestamp), localeAdapt);
                ret.Reason = current.Comments == null ? "" : current.Comments;
                ret.SignedVersion = current.Version;

                // Countersignatures are sorted by Timestamp in descending order, newest first.
                // TargetSignatures below are sorted the same way.
                var counterSigs = current.GetCounterSignatures().OrderByDescending(sig2 => sig2.Timestamp);
                var dict = new Dictionary<string, WACertificateInfo>();
                foreach (DocumentSignatureInfo sig2 in counterSigs) {
                    WACertificateInfo info = null;
                    CounterSignInfo counterSign = new CounterSignInfo();
                    try {
                        info = WACertificateInfo.GetCertificateInfo(sig2, repo);
                    }
                    catch { }
                    // Dictionary.Add throws when the same signature id appears twice in one list.
                    dict.Add(sig2.Id.ToString(), info);

                    counterSign.SignedByUser = (info == null || string.IsNullOrEmpty(info.IssuedToName)) ? Obnevio.WebAccess.Resources.StringTable.GetString("UNKNOWN_SIGNER") : info.IssuedToName;
                    counterSign.SignatureID = sig2.Id;
                    counterSign.SignedDateTime = DateTimeUtil.GetShortDateLongTimeString(localeAdapt.ToLocalTime(sig2.Timestamp), localeAdapt);
                    counterSign.SignedVersion = sig2.Version;
                    ret.CounterSignedBy.Add(counterSign);
                }
                ret.CounterSignedByDict = dict.ToDictionary(p => p.Key, p => (p.Value == null || string.IsNullOrEmpty(p.Value.IssuedToName))
                          ? Obnevio.WebAccess.Resources.StringTable.GetString("UNKNOWN_SIGNER")
                          : p.Value.IssuedToName);

                var counterSignTo = current.TargetSignatures.OrderByDescending(sig2 => sig2.Timestamp);
                dict = new Dictionary<string, WACertificateInfo>();
                foreach (DocumentSignatureInfo sig2 in counterSignTo) {
                    WACertificateInfo info = null;
                    CounterSignInfo counterSign = new CounterSignInfo();
                    try {
                        info = WACertificateInfo.GetCertificateInfo(sig2, repo);
                    }
                    catch { }
                    dict.Add(sig2.Id.ToString(), info);

                    counterSign.SignedByUser = (info == null || string.IsNullOrEmpty(info.IssuedToName)) ? Obnevio.WebAccess.Resources.StringTable.GetString("UNKNOWN_SIGNER") : info.IssuedToName;
                    counterSign.SignatureID = sig2.Id;
                    counterSign.SignedDateTime = DateTimeUtil.GetShortDateLongTimeString(localeAdapt.ToLocalTime(sig2.Timestamp), localeAdapt);
                    counterSign.SignedVersion = sig2.Version;
                    ret.CounterSigns.Add(counterSign);
                }
                ret.CounterSignsDict = dict.ToDictionary(p => p.Key, p => (p.Value == null || string.IsNullOrEmpty(p.Value.IssuedToName))
                          ? Obnevio.WebAccess.Resources.StringTable.GetString("UNKNOWN_SIGNER")
                          : p.Value.IssuedToName);

                #region Get image and encode
                
                var image = current.Image;
                int effHeight = 96;
                int effWidth = 192;
                GetEffectiveWidthHeight(image, out effHeight, out effWidth);
                var dataStr = Convert.ToBase64String(image == null ? new byte[] { } : image);
                // No image bytes are returned. The result names a page instead: SigNoImage.aspx
                // when there is no image, otherwise SignatureImage.aspx with the repository name,
                // document id and signature id in the query string.
                if (image == null || image.Length == 0) {
                    ret.SigningImage = "SigNoImage.aspx";
                    ret.HasImage = false;
                }
                else {
                    ret.SigningImage = string.Format("SignatureImage.aspx?repoName={0}&documentId={1}&signatureId={2}", repo.Name, current.EntryId, current.Id);
                    ret.HasImage = true;
                }
                
                ret.IssuedToOrganization = signerInfo.IssuedToName == null ? "" : signerInfo.IssuedToName;
                ret.SubjectInformation = signerInfo.IssuedToSubject == null ? "" : signerInfo.IssuedToSubject;
                ret.IssuedByOrganization = signerInfo.IssuedByName == null ? "" : signerInfo.IssuedByName;

                // Issue and expiry dates, protocol and key size are filled only when the
                // certificate info reports IsLoaded; otherwise they are empty or 0. Name, subject,
                // issuer and thumbprint fall back to empty strings when null.
                ret.IssuedOn = signerInfo.IsLoaded ? DateTimeUtil.GetShortDateLongTimeString(signerInfo.IssuedOn, localeAdapt) : "";
                ret.ExpiresOn = signerInfo.IsLoaded ? DateTimeUtil.GetShortDateLongTimeString(signerInfo.ExpiresOn, localeAdapt) : "";
                ret.ProtocolName = (!signerInfo.IsLoaded || string.IsNullOrEmpty(signerInfo.ProtocolName)) ? "" : signerInfo.ProtocolName;
                ret.KeySize = (!signerInfo.IsLoaded || signerInfo.KeySize == 0) ? 0 : signerInfo.KeySize;
                ret.Fingerprint = string.IsNullOrEmpty(signerInfo.Thumbprint) ? "" : signerInfo.Thumbprint;
                ret.SignatureID = current.Id;
                #endregion

                return ret;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }



        /// <summary>
        /// Applies localeString as the thread's UI culture, then records the result in two places.
        /// The LastLanguage cookie, which expires after 30 days, gets the UI culture name actually
        /// applied. The cached session info gets CurrentCulture.Name, and GetShareConnectionKey
        /// later returns that value as the session language.
        /// </summary>
        [WAWebMethod]
        public bool SetLanguage(string localeString) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                Culture.SetThreadCurrentUICulture(localeString);
                localeString = Thread.CurrentThread.CurrentUICulture.Name;
                WebAccessSessionInfo info = WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID);
                info.SessionLanguage = Thread.CurrentThread.CurrentCulture.Name;
                HttpCookie cookie = HttpCookieFactory.GetCookie(context.Request, "LastLanguage", localeString);
                cookie.Expires = DateTime.Now.AddDays(30);
                context.Response.Cookies.Add(cookie);
                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Starts FindSignedDocuments on a thread-pool wrapper and returns its new token at once.
        /// The client then polls GetSignedDocumentSearchResults with that token.
        /// </summary>
        [WAWebMethod]
        public String BeginSignedDocumentSearch(string repository, int[] entryIds) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);

                repo.CheckConnected();

                Token taskGuid = Token.NewToken();

                // The lambda ignores its state argument and captures repo, entryIds and taskGuid.
                // The ASP.NET session id is read from HttpContext.Current here, on the request
                // thread, and passed to the wrapper.
                ThreadPoolWrapper threadPool = new ThreadPoolWrapper((Object a) => {
                    FindSignedDocuments(repo, entryIds, taskGuid);
                }, "FindSignedDocuments", taskGuid, System.Web.HttpContext.Current.Session.SessionID);
                threadPool.Start();
                return taskGuid.ToString();
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Reads the progress object the worker stores under
        /// "FindSignedDocumentsProgress/&lt;token&gt;". A null result means nothing has been
        /// written yet, or a newer search has cleared this one.
        /// </summary>
        [WAWebMethod]
        public Contracts.WebAccess.FindSignedDocumentsProgress GetSignedDocumentSearchResults(string repository, string token) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);

                repo.CheckConnected();

                Obnevio.WebAccess.WebStorage.IStateServer state = repo.WebStorage;
                Contracts.WebAccess.FindSignedDocumentsProgress result = state.GetStorage<Contracts.WebAccess.FindSignedDocumentsProgress>("FindSignedDocumentsProgress/" + token, WebStorageTech.FileSystem, WebStorageType.NonRepositorySpecific).Read();
                if (result == null || result.documentList == null) {
                    // While the document list is still missing, each poll moves the keep-alive
                    // deadline to 30 seconds from now. The worker stops walking folders once that
                    // deadline passes, so it keeps running only while someone is polling.
                    state.GetStorage<DateTime>("GetSignedDocumentSearchResultsKeepalive/" + token, WebStorageTech.FileSystem, WebStorageType.NonRepositorySpecific).Write(DateTime.Now.AddSeconds(30));
                }
                return result;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Background worker for BeginSignedDocumentSearch. It first clears and cancels every
        /// search recorded in the FindSignedDocumentTasks set, then counts the documents under the
        /// selected entries for progress. It then walks folders depth-first with a stack, following
        /// shortcuts, and collects documents found in folders together with their HasNoSignatures
        /// flag. The final list is written even when the walk stopped early through cancellation or
        /// the keep-alive deadline.
        /// </summary>
        public void FindSignedDocuments(WARepository repo, int[] entryIds, Token taskGuid) {
            using (WAWorkerTask task = new WAWorkerTask("FindSignedDocuments", repo.ASPSessionID, taskGuid, 30)) {
                try {
                    Obnevio.WebAccess.WebStorage.IStateServer state = repo.WebStorage;

                    //  Step one, count the number of documents.  This is due to a limitation with the 
                    //  Repository API that gives no indication of how long a listing would be
                    Contracts.WebAccess.FindSignedDocumentsProgress returnInfo = new Contracts.WebAccess.FindSignedDocumentsProgress();
                    Obnevio.WebAccess.WebStorage.IStorageCell<Contracts.WebAccess.FindSignedDocumentsProgress> progress = state.GetStorage<Contracts.WebAccess.FindSignedDocumentsProgress>("FindSignedDocumentsProgress/" + taskGuid, WebStorageTech.FileSystem, WebStorageType.NonRepositorySpecific);
                    // The keep-alive deadline starts 30 seconds out, before the first poll can
                    // arrive; GetSignedDocumentSearchResults extends it from there.
                    state.GetStorage<DateTime>("GetSignedDocumentSearchResultsKeepalive/" + taskGuid, WebStorageTech.FileSystem, WebStorageType.NonRepositorySpecific).Write(DateTime.Now.AddSeconds(30));

                    ISet<string> taskList = state.GetSet("FindSignedDocumentTasks", WebStorageTech.FileSystem, WebStorageType.NonRepositorySpecific);
                    // Earlier searches have their progress cell overwritten with null, so a client
                    // still polling their tokens reads null, and then they are asked to cancel.
                    // Only after that is this token added to the set.
                    foreach (string oldTask in taskList) {
                        state.GetStorage<Contracts.WebAccess.FindSignedDocumentsProgress>("FindSignedDocumentsProgress/" + oldTask, WebStorageTech.FileSystem, WebStorageType.NonRepositorySpecific).Write(null);
                        Obnevio.WebAccess.Common.WATaskManager.CancelTask(repo, Token.Parse(oldTask));
                    }

                    taskList.Add(taskGuid.ToString());

                    ISessionLocale locale = repo.SessionAdapter.GetSessionLocale();
                    int totalCount = 0;
                    List<Contracts.WebAccess.SignedDocumentInfo> docInfoList = new List<Contracts.WebAccess.SignedDocumentInfo>();
                    Stack<int> folderStack = new Stack<int>();
                    // First pass: directly selected documents go into the result at once and count
                    // as 1 each. Folders are pushed onto the stack and count their document total
                    // over all descendants. For example, one document plus a folder holding 40
                    // documents gives totalCount 41.
                    for (int i = 0; i < entryIds.Length; i++) {
                        int id = entryIds[i];
                        EntryInfo entryInfo = repo.OpenEntries.GetEntry(id, OpenOption.OpenHiddenEntry);
                        if (entryInfo.EntryType == EntryType.Document) {
                            docInfoList.Add(new Contracts.WebAccess.SignedDocumentInfo { Id = entryInfo.Id, DisplayName = entryInfo.Name });
                            totalCount++;
                        }
                        else {
                            folderStack.Push(entryInfo.Id);
                            FolderStatistics stats = ((FolderInfo)entryInfo).GetStatistics(EntryDepth.AllDescendents);
                            totalCount += stats.DocumentCount;
                        }
                        if (WATaskManager.IsTaskCanceled(repo, taskGuid)) {
                            break;
                        }
                    }
                    
                    HashSet<int> documentsFound = new HashSet<int>();
                    HashSet<int> foldersVisited = new HashSet<int>();
                    // One listing configuration is reused for every folder and requests exactly
                    // the columns read in the loop below.
                    EntryListingSettings settings = new EntryListingSettings();
                    settings.AddColumn(SystemColumn.Id);
                    settings.AddColumn(SystemColumn.Name);
                    settings.AddColumn(SystemColumn.EntryType);
                    settings.AddColumn(SystemColumn.ShortcutTargetId);
                    settings.AddColumn(SystemColumn.ShortcutTargetType);
                    settings.AddColumn(SystemColumn.HasNoSignatures);
                    settings.EntryFilter = EntryTypeFilter.None;
                    settings.CursorType = ListingCursorType.BigCursor;
                    while (folderStack.Count != 0) {
                        if (WATaskManager.IsTaskCanceled(repo, taskGuid)) {
                            break;
                        }
                        DateTime timeout = state.GetStorage<DateTime>("GetSignedDocumentSearchResultsKeepalive/" + taskGuid, WebStorageTech.FileSystem, WebStorageType.NonRepositorySpecific).Read();
                        if (DateTime.Now > timeout) {
                            break;
                        }
                        task.PingTask();

                        if (totalCount > 0) {
                            // Percent done is documents collected so far divided by the counted
                            // total; for example, 30 of 120 gives 25. The write is skipped when
                            // totalCount is 0, which avoids dividing by zero.
                            returnInfo.progressPercent = (int)((double)(docInfoList.Count * 100f) / (double)totalCount);
                            progress.Write(returnInfo);
                        }

                        int currentFolder = folderStack.Pop();
                        // A folder is marked visited when it is popped, and is pushed only if not
                        // yet visited. documentsFound keeps any document found in folders from
                        // being added twice, even when two paths lead to it.
                        foldersVisited.Add(currentFolder);
                        try {
                            using (FolderListing folderListing = Folder.GetFolderInfo(currentFolder, repo.Session).OpenFolderListing(settings)) {
                                foreach (EntryListingRow curEntry in folderListing) {
                                    // Cancellation inside a listing ends only this folder. The
                                    // outer loop sees the same cancellation at its next check and
                                    // stops.
                                    if (WATaskManager.IsTaskCanceled(repo, taskGuid)) {
                                        break;
                                    }
                                    EntryType type = (EntryType)curEntry[SystemColumn.EntryType];
                                    int curEntryId = (int)curEntry[SystemColumn.Id];
                                    EntryType targetType = (EntryType)curEntry[SystemColumn.ShortcutTargetType];
                                    int effectiveId = curEntryId;
                                    // For a shortcut the target id is used instead, so folders are
                                    // walked and documents are recorded by what the shortcut
                                    // points to.
                                    if (type == EntryType.Shortcut) {
                                        effectiveId = (int)curEntry[SystemColumn.ShortcutTargetId];
                                    }

                                    string curName = (string)curEntry[SystemColumn.Name];

                                    //  If this entry is a folder, we need to traverse it.  
                                    //  If this entry is a document with signatures, save it to the returnInfo
                                    if (targetType == EntryType.Folder || targetType == EntryType.RecordSeries) {
                                        if (!foldersVisited.Contains(effectiveId)) {
                                            folderStack.Push(effectiveId);
                                        }

                                    } else if (targetType == EntryType.Document) {
                                        if (!documentsFound.Contains(effectiveId)) {
                                            if (type == EntryType.Shortcut) {
                                                // A document reached through a shortcut is listed
                                                // under the target document's own name, which costs
                                                // an extra GetDocumentInfo call. A direct document
                                                // uses the listing's Name column.
                                                curName = Document.GetDocumentInfo(effectiveId, repo.Session).Name;
                                            }
                                            docInfoList.Add(new Contracts.WebAccess.SignedDocumentInfo { Id = effectiveId, DisplayName = curName, HasNoSignature = (bool)curEntry[SystemColumn.HasNoSignatures] });
                                            documentsFound.Add(effectiveId);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception exc2) {
                            // A folder that cannot be opened or listed is logged and skipped, so
                            // the rest of the walk continues.
                            Logger.LogInformationalException(exc2);
                        }
                    }

                    returnInfo.documentList = docInfoList;
                    // This write sets documentList, which stops GetSignedDocumentSearchResults
                    // from extending the keep-alive. If an exception happens before this point, it
                    // is standardized and rethrown on the worker thread, and no list is written.
                    progress.Write(returnInfo);

                }
                catch (Exception exc) {
                    throw ErrorHandler.Standardize(exc);
                }
            }
        }

        /// <summary>
        /// Broadcasts the SignApplied message without saving anything, over the same queue and
        /// web-storage channels the signing methods use. The next three methods differ only in the
        /// Message text.
        /// </summary>
        [WAWebMethod]
        public bool SignApplied(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                repo.CheckConnected();

                Web.Util.LongPollMessage message = new Web.Util.LongPollMessage {
                    Key = "SignMessage",
                    Message = "SignApplied"
                };
                repo.GetLongPollMessageQueue().SendMessage(message);
                if (OperationMode.Mode == Mode.Web) {
                    RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                }
                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }
        /// <summary>
        /// Same broadcast as SignApplied, but with Message "SignCancelled", after checking the
        /// connection.
        /// </summary>
        [WAWebMethod]
        public bool SignCancelled(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                repo.CheckConnected();

                Web.Util.LongPollMessage message = new Web.Util.LongPollMessage {
                    Key = "SignMessage",
                    Message = "SignCancelled"
                };
                repo.GetLongPollMessageQueue().SendMessage(message);
                if (OperationMode.Mode == Mode.Web) {
                    RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                }
                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }
        /// <summary>
        /// Same broadcast as SignApplied, but with Message "SignAborted", after checking the
        /// connection.
        /// </summary>
        [WAWebMethod]
        public bool SignAborted(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                repo.CheckConnected();

                Web.Util.LongPollMessage message = new Web.Util.LongPollMessage {
                    Key = "SignMessage",
                    Message = "SignAborted"
                };
                repo.GetLongPollMessageQueue().SendMessage(message);
                if (OperationMode.Mode == Mode.Web) {
                    RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                }
                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Same broadcast as SignApplied, but with Message "SignDisconnect", after checking the
        /// connection.
        /// </summary>
        [WAWebMethod]
        public bool LogoutLFSign(string repository) {
            CallTracer.GetCallTracer().TraceMethod();
            try {
                WARepository repo = ConnectionManager.GetRepositoryHelper(context.Session, repository);
                repo.CheckConnected();

                Web.Util.LongPollMessage message = new Web.Util.LongPollMessage {
                    Key = "SignMessage",
                    Message = "SignDisconnect"
                };
             
                repo.GetLongPollMessageQueue().SendMessage(message);
                if (OperationMode.Mode == Mode.Web) {
                    RwsLongPoll.SendMessage(repo.WebStorageSessionId, message);
                }
                return true;
            }
            catch (Exception exc) {
                throw ErrorHandler.Standardize(exc);
            }
        }

        /// <summary>
        /// Fits an image into a 192 by 96 box, keeping its aspect ratio, with integer division. An
        /// image at least twice as wide as tall and wider than 192 is scaled to width 192, so
        /// 400x100 becomes 192x48. Any other image taller than 96 is scaled to height 96, so
        /// 100x300 becomes 32x96. Images already inside the box keep their size. Null, empty or
        /// undecodable data leaves the defaults of 192x96.
        /// </summary>
        private static void GetEffectiveWidthHeight(byte[] imageRawData, out int effHeight, out int effWidth) {
            // Default width and height
            effHeight = 96;
            effWidth = 192;

            // Determine the exact image size
            try {
                if (imageRawData != null && imageRawData.Length > 0) {
                    // Image.FromStream throws for data that is not a supported image format; the
                    // catch below logs that and keeps the defaults.
                    Image img = Image.FromStream(new MemoryStream(imageRawData));
                    if (img.Width > 0 && img.Height > 0) {
                        // Adjust the size (if needed)
                        if (img.Width >= 2 * img.Height && img.Width > 192) {
                            // Scale the width to its max length
                            effWidth = 192;
                            effHeight = img.Height * 192 / img.Width;
                        }
                        else if (2 * img.Height >= img.Width && img.Height > 96) {
                            // Scale the height to its max length
                            effHeight = 96;
                            effWidth = img.Width * 96 / img.Height;
                        }
                        else {
                            // No changes
                            effWidth = img.Width;
                            effHeight = img.Height;
                        }
                    }
                }
            }
            catch (Exception e) {
                // Ignore the error
                Logger.LogInformationalException(e);
            }
        }
    }
}
