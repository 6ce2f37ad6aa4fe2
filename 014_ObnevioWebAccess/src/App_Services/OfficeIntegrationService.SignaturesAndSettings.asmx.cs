/*
 * Exposes session-bound web methods that digitally sign a repository document, delete or verify
 * its signatures and list them, plus the data types returned when a client authenticates and reads
 * its connection settings. Each web method follows the same shape: trace the call, open an OPDebug
 * scope for the repository, resolve the WARepository through the session's ConnectionManager, do
 * the work, and store either a success result or the caught exception in result.Result before
 * returning it. VerifySignatures calls the private VerifySignature helper up to three times per
 * signature with progressively weaker flags, and reads the result of the first pass that succeeds.
 * GetResizedSigningImage uses GetResizedWidthHeight to fit a signing image inside MAX_WIDTH by
 * MAX_HEIGHT while keeping its aspect ratio. AuthenticationResult and ConnectionSettingsResult
 * derive from OPResult, so a failure can be sent back through the same type as a successful
 * payload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Web;
using System.Web.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Brettle.Web.NeatUpload;

namespace Obnevio.WebAccess.App_Services
{
    public partial class OfficeIntegrationService : System.Web.Services.WebService
    {
        #region Digital Signing
        /// <summary>
        /// Stores a new signature record for a document from client-supplied signature bytes,
        /// public certificate and optional image and comment; nothing is signed here, the signature
        /// value arrives already computed. Any failure, including a null signature argument or
        /// certificate bytes that X509Certificate2 cannot parse, is caught and returned as a failed
        /// OPResult instead of a SOAP fault.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPResult SignDocumentEx(string repositoryName, OPDocSigArguments signature)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            // The result is stored on the OPDebug scope and returned from inside the using block,
            // so the return value is read before the scope is disposed.
            using (var result = new OPDebug(repositoryName))
            {
                try
                {
                    // Passing false to GetRepositoryByName is the same in every web method in this
                    // file; the repository is tied to the caller's ASP.NET session, which is why
                    // EnableSession is true.
                    ConnectionManager cm = ConnectionManager.GetConnectionManager(this.Session);
                    WARepository repo = cm.GetRepositoryByName(repositoryName, false);

                    // Loading the document first makes an unknown DocumentId fail here, before any
                    // signature object is built, and its Id is what the new signature is attached
                    // to.
                    DocumentInfo doc = Document.GetDocumentInfo(signature.DocumentId, repo.Session);

                    //Create a digital signature Info Object
                    //Add public cert details.
                    byte[] publicCertRawData = signature.PublicCertData;

                    var sigdata = signature.SigData;

                    byte[] SigningImageData = null;
                    // An empty image array is treated like a missing one, so SigningImageData
                    // stays null and the mime type below is blanked.
                    if (signature.SigningImage != null && signature.SigningImage.Length > 0)
                    {
                        SigningImageData = signature.SigningImage;
                    }

                    var sigComment = signature.Comment;
                    string mimeType = signature.SigningImageMimeType;

                    // Comments longer than 800 characters are cut to their first 800; for example,
                    // a 1,000-character comment keeps characters 0 to 799 and is saved without any
                    // error.
                    if (sigComment != null && sigComment.Length > 800)
                    {
                        sigComment = sigComment.Substring(0, 800);
                    }

                    // The hash method is fixed to RSA-SHA1 whatever the client used, and
                    // TargetSignatures is always empty, so a signature saved here never
                    // countersigns another signature.
                    DocumentSignatureInfo digitalSignatureInfo = new DocumentSignatureInfo(doc.Id, repo.Session)
                    {
                        Image = SigningImageData,
                        ImageMimeType = SigningImageData == null ? "" : mimeType,
                        Comments = sigComment,
                        Value = sigdata,
                        Method = "RSA-SHA1",
                        TargetSignatures = new DocumentSignatureInfo[] { }, //not supported in WA
                        Certificate = new X509Certificate2(publicCertRawData)
                    };
                    // Nothing is written to the repository until Save; an exception thrown before
                    // this line leaves the document without a new signature.
                    digitalSignatureInfo.Save();

                    result.Result = new OPResult(true);
                }
                catch (Exception ex)
                {
                    result.Result = new OPResult(ex);
                }
                return result.Result as OPResult;
            }
        }

        /// <summary>
        /// Deletes the requested signatures of one entry and returns one status per requested ID,
        /// in the same order as sigIDs. An ID that matches no signature gets an OPSigDelete with no
        /// error fields set, so the caller cannot tell it apart from a successful delete. A failure
        /// on one signature is recorded in its slot and does not stop the others.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPSigDelete[]> DeleteSignatures(string repositoryName, int entryId, int[] sigIDs, bool invalidateCounterSigs)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            using (var result = new OPDebug(repositoryName))
            {
                try
                {
                    ConnectionManager cm = ConnectionManager.GetConnectionManager(this.Session);
                    WARepository repo = cm.GetRepositoryByName(repositoryName, false);
                    // Sized to the request so that statusArray[i] always describes sigIDs[i]; a
                    // null sigIDs throws here and the whole call fails.
                    OPSigDelete[] statusArray = new OPSigDelete[sigIDs.Length];

                    // The signature collection is read once, before any delete, and then searched
                    // again for every requested ID.
                    DocumentSignatureInfoCollection signatures = Document.GetDocumentInfo(entryId, repo.Session).GetSignatures();
                    // The loop runs from the last requested ID to the first, but because each
                    // status is written by index, the order of the returned array does not depend
                    // on the direction.
                    for (int i = sigIDs.Length - 1; i >= 0; i--)
                    {
                        int id = sigIDs[i];
                        statusArray[i] = new OPSigDelete();
                        // Every signature is compared with the ID rather than stopping at the
                        // first match; with the same ID listed twice, the second pass calls Delete
                        // again on the same object.
                        foreach (DocumentSignatureInfo sig in signatures)
                        {
                            if (sig.Id == id)
                            {
                                try
                                {
                                    // Delete marks the signature, with invalidateCounterSigs
                                    // passed through to it, and Save then writes the change; both
                                    // sit in the same try so that a failure in either is reported
                                    // for this ID only.
                                    sig.Delete(invalidateCounterSigs);
                                    sig.Save();
                                }
                                catch (ObnevioRepositoryException exr)
                                {
                                    // A repository exception with error code 9416 is ignored and
                                    // leaves the slot looking successful; every other repository
                                    // code is copied into the status together with its message.
                                    if (exr.ErrorCode != 9416)
                                    {
                                        statusArray[i].ErrorCode = exr.ErrorCode;
                                        statusArray[i].ErrorMessage = exr.Message;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // Non-repository exceptions carry only a message, so ErrorCode
                                    // keeps its default value in that case.
                                    statusArray[i].ErrorMessage = ex.Message;
                                }
                            }
                        }
                    }
                    result.Result = new OPDataResult<OPSigDelete[]>(statusArray);
                }
                catch (Exception ex)
                {
                    result.Result = new OPDataResult<OPSigDelete[]>(ex);
                }
                return result.Result as OPDataResult<OPSigDelete[]>;
            }
        }

        /// <summary>
        /// Verifies the requested signatures of a document and reports one OPSigVerification per
        /// requested ID, placed at that ID's position in sigIDs. IDs that match no signature leave
        /// null in their slot. Each status records the UTC time at which it was produced.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPSigVerification[]> VerifySignatures(string repositoryName, int docId, int[] sigIDs, bool compareToLatestVersion)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            using (var result = new OPDebug(repositoryName))
            {
                try
                {
                    ConnectionManager cm = ConnectionManager.GetConnectionManager(this.Session);
                    WARepository repo = cm.GetRepositoryByName(repositoryName, false);
                    // List.IndexOf is used to map a signature back to its request position; if an
                    // ID is repeated, only its first position is filled and the repeats stay null.
                    OPSigVerification[] verificationArray = new OPSigVerification[sigIDs.Length];
                    List<int> sigIDsList = new List<int>(sigIDs);

                    DocumentSignatureInfoCollection signatures = Document.GetDocumentInfo(docId, repo.Session).GetSignatures();

                    // One certificate store is built per call and shared by every VerifySignature
                    // call below, each of which reloads all of its certificates into the
                    // verification options.
                    var certStore = new LfCertificateStore(repo.Session);
                    foreach (DocumentSignatureInfo sig in signatures)
                    {
                        // Signatures that were not requested get index -1 and are skipped, so only
                        // the requested ones are verified.
                        int index = sigIDsList.IndexOf(sig.Id);
                        if (index >= 0)
                        {
                            OPSigVerification sigResult = new OPSigVerification();
                            try
                            {
                                // First pass: counterSignatures and validateChain are both true;
                                // success here is the only way to get a plain Success status.
                                OPVerificationStatus verificationResult = VerifySignature(certStore, sig, compareToLatestVersion, true, true);
                                if (verificationResult == OPVerificationStatus.Success)
                                {
                                    sigResult.Status = OPVerificationStatus.Success;
                                }
                                else
                                {
                                    // Second pass drops the counterSignatures flag; if only this
                                    // pass succeeds, the status becomes UntrustedCounterSignature.
                                    verificationResult = VerifySignature(certStore, sig, compareToLatestVersion, false, true);
                                    if (verificationResult == OPVerificationStatus.Success)
                                    {
                                        sigResult.Status = OPVerificationStatus.UntrustedCounterSignature;
                                    }
                                    else
                                    {
                                        // Third pass also turns off chain validation; succeeding
                                        // only here gives UnTrustedCertifcateChain, and failing
                                        // here returns the third pass's own mapped status, such as
                                        // InvalidSignature.
                                        verificationResult = VerifySignature(certStore, sig, compareToLatestVersion, false, false);
                                        if (verificationResult == OPVerificationStatus.Success)
                                        {
                                            sigResult.Status = OPVerificationStatus.UnTrustedCertifcateChain;
                                        }
                                        else
                                        {
                                            sigResult.Status = verificationResult;
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception in any pass leaves Status at its default value and
                                // puts the message in ErrorMessage, and the timestamp and slot are
                                // still filled below.
                                sigResult.ErrorMessage = ex.Message;
                            }
                            sigResult.VerificationDateTime = DateTime.UtcNow;

                            verificationArray[index] = sigResult;
                        }
                    }

                    result.Result = new OPDataResult<OPSigVerification[]>(verificationArray);

                }
                catch (Exception ex)
                {
                    result.Result = new OPDataResult<OPSigVerification[]>(ex);
                }
                return result.Result as OPDataResult<OPSigVerification[]>;
            }
        }

        /// <summary>
        /// Builds verification options from the three booleans, verifies one signature against them
        /// and maps the repository's VerificationStatus to the web-facing OPVerificationStatus.
        /// Each call fetches every certificate in certStore again, so a signature that needs all
        /// three passes in VerifySignatures loads the store three times.
        /// </summary>
        private static OPVerificationStatus VerifySignature(LfCertificateStore certStore, DocumentSignatureInfo sig, bool compareToLatestVersion, bool counterSignatures, bool validateChain)
        {
            // UseExtraStore is always set, which makes Verify consult the ExtraStore certificates
            // filled in below.
            SignatureVerificationFlags flags = SignatureVerificationFlags.UseExtraStore;

            // compareToLatestVersion true adds NotLastVersion; the flag is passed through
            // unchanged from the web method's argument.
            if (compareToLatestVersion)
            {
                flags |= SignatureVerificationFlags.NotLastVersion;
            }

            // counterSignatures true adds TrustChain, so the first pass in VerifySignatures sends
            // UseExtraStore together with TrustChain.
            if (counterSignatures)
            {
                flags |= SignatureVerificationFlags.TrustChain;
            }

            // The flag is inverted here: validateChain false adds NotTrusted, so the third pass
            // sends UseExtraStore with NotTrusted and without TrustChain.
            if (!validateChain)
            {
                flags |= SignatureVerificationFlags.NotTrusted;
            }

            VerificationStatus sigVerification = VerificationStatus.Unknown;

            SignatureVerificationOptions verifyOptions = new SignatureVerificationOptions();
            verifyOptions.VerificationTime = DateTime.UtcNow;
            verifyOptions.VerificationFlags = flags;

            // Every certificate in the repository certificate store is added, not only the one
            // named by the signature.
            foreach (LfX509Certificate cert in certStore.GetAllCertificates())
            {
                verifyOptions.ExtraStore.Add(cert.Certificate);
            }

            // Verification time is the current UTC time set above, not the time the signature was
            // made.
            sigVerification = sig.Verify(verifyOptions);
            switch (sigVerification)
            {
                case VerificationStatus.Failure:
                    {
                        return OPVerificationStatus.InvalidSignature;
                    }
                case VerificationStatus.Success:
                    {
                        return OPVerificationStatus.Success;
                    }
                case VerificationStatus.UnTrustedChain:
                    {
                        return OPVerificationStatus.UnTrustedSignature;
                    }
                // Any repository status other than Failure, Success or UnTrustedChain becomes
                // Unknown, so new repository statuses fall into this case.
                default:
                    {
                        return OPVerificationStatus.Unknown;
                    }
            }

        }

        /// <summary>
        /// Returns the X509Certificate added to the LF certificate store or null if it already exists
        /// </summary>
        private static X509Certificate2 AddCertificateToLFCertStore(WARepository repo, byte[] publicCertRawData)
        {
            // The certificate is parsed before the store is touched, so unparseable bytes throw
            // straight out of this method, as does any non-repository exception.
            try
            {
                X509Certificate2 cert = new X509Certificate2(publicCertRawData);
                var lfCertStore = new LfCertificateStore(repo.Session);
                lfCertStore.AddCertificate(cert, repo.SessionAdapter.UserIdentity, false);
                return cert;
            }
            catch (ObnevioRepositoryException exr)
            {
                // Only repository error code 9002 is turned into a null return; any other
                // repository error is rethrown with its original stack trace by the bare throw.
                if (exr.ErrorCode != 9002)
                {
                    throw;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns every signature of an entry as built by OPDocumentSignature.Create; errors from
        /// that call are wrapped into the result the same way as in the other web methods.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public OPDataResult<OPDocumentSignature[]> GetSignatures(string repositoryName, int entryId)
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            using (var result = new OPDebug(repositoryName))
            {
                try
                {
                    ConnectionManager cm = ConnectionManager.GetConnectionManager(this.Session);
                    WARepository repo = cm.GetRepositoryByName(repositoryName, false);
                    result.Result = new OPDataResult<OPDocumentSignature[]>(OPDocumentSignature.Create(repo, entryId));
                }
                catch (Exception ex)
                {
                    result.Result = new OPDataResult<OPDocumentSignature[]>(ex);
                }
                return result.Result as OPDataResult<OPDocumentSignature[]>;
            }
        }

        #endregion

        #region Signing image
        /// <summary>
        /// Gets the resized image for signing 
        /// </summary>
        /// <param name="fileName"> File to extract the signing image from.</param>
        /// <returns>If resize is needed, resized as PNG bytes, else original file</returns>
        private static byte[] GetResizedSigningImage(string fileName)
        {
            // Re-encodes the image as PNG when it is a TIFF, exceeds MAX_WIDTH or MAX_HEIGHT, or
            // its file is over 128 KB; otherwise the file's original bytes are returned. A file
            // that is not a readable image makes the Bitmap constructor throw, and the exception
            // reaches the caller.
            bool resizeNeeded = false;
            bool isTiff = false;
            // The Bitmap holds the file open until this block ends; the original bytes are only
            // read at the end, after it has been disposed.
            using (Image sourceImage = new Bitmap(fileName))
            {
                // A TIFF is always converted, even when small enough, so callers never get TIFF
                // bytes back from this method.
                if (sourceImage.RawFormat.Equals(ImageFormat.Tiff))
                {
                    isTiff = true;
                }

                // This test uses strict greater-than, so an image exactly MAX_WIDTH wide and
                // within MAX_HEIGHT is not resized because of its size.
                if ((sourceImage.Height > MAX_HEIGHT) || (sourceImage.Width > MAX_WIDTH))
                {
                    resizeNeeded = true;
                }

                if (!resizeNeeded)
                {
                    // The file-size check runs only when the dimensions are within the limits.
                    FileInfo fileInfo = new FileInfo(fileName);
                    //if fileSize is over 128KB, image is of arbitrary size and aspect ratio, image dimensions needs to be
                    //changed. File size is not an exact indicator of image dimensions.
                    resizeNeeded = fileInfo.Length > 128 * 1024;
                }

                // A TIFF or an over-128 KB file whose dimensions are already strictly under both
                // limits keeps its dimensions, because GetResizedWidthHeight returns them
                // unchanged; it is still re-encoded as PNG.
                if (isTiff || resizeNeeded)
                {
                    //calculate new dimensions.
                    KeyValuePair<int, int> widthHeightPair = GetResizedWidthHeight(sourceImage.Width, sourceImage.Height);

                    //create bitmap to draw.
                    using (Bitmap bitmapToResize = new Bitmap(widthHeightPair.Key, widthHeightPair.Value))
                    {
                        //draw the image in the bitmap.
                        using (Graphics graphics = Graphics.FromImage(bitmapToResize))
                        {
                            // These four quality settings affect only how the source is scaled
                            // into the new bitmap; they do not change its dimensions.
                            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                            graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                            graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                            graphics.DrawImage(sourceImage, 0, 0, widthHeightPair.Key, widthHeightPair.Value);
                        }


                        using (MemoryStream stream = new MemoryStream())
                        {
                            //The assumption with PNG because it supports transparency. The aspect ratio is persisted so these are the
                            //dimensions that will be used when the signature will be displayed.
                            bitmapToResize.Save(stream, ImageFormat.Png);
                            // The PNG bytes are returned from inside the nested usings, so the
                            // stream, graphics and both bitmaps are all disposed before control
                            // leaves the method.
                            return stream.ToArray();
                        }
                    }
                }
            }
            // Reached only when no conversion was needed, so the returned bytes are exactly the
            // file's contents in its own format.
            return File.ReadAllBytes(fileName);
        }

        /// <summary>
        /// Gets the dimensions of the resized image given the dimensions of the original image.
        /// Keeps the original aspect ratio.
        /// </summary>
        /// <param name="width">Width of the original image.</param>
        /// <param name="height">Height of the original image.</param>
        /// <returns>New dimensions for the image.</returns>
        private static KeyValuePair<int, int> GetResizedWidthHeight(int width, int height)
        {
            // Both sides strictly under the limits are returned as they are; a side equal to its
            // limit goes through the scaling branches, which in that case return the same size,
            // since the scale factor is 1.
            if ((height < MAX_HEIGHT) && (width < MAX_WIDTH))
            {
                return new KeyValuePair<int, int>(width, height);
            }

            // Adding 0f forces float division; integer division would truncate, for example 3/2 to
            // 1.
            float aspectRatio = (width + 0f) / (height + 0f);
            float whRatio = (MAX_WIDTH + 0f) / (MAX_HEIGHT + 0f);

            // Ties go to the width branch; for an image 2*MAX_WIDTH wide and MAX_HEIGHT high,
            // aspectRatio is twice whRatio, so the result is MAX_WIDTH by MAX_HEIGHT/2.
            if (aspectRatio >= whRatio) //wider aspect ratio.
            {
                // The width is fixed at MAX_WIDTH and the height is scaled by the same factor; the
                // int cast truncates, so the height can come out one pixel short, and for an
                // extremely wide image it can reach 0.
                int newHeight = (int)((MAX_WIDTH / (width + 0f)) * height);
                return new KeyValuePair<int, int>(MAX_WIDTH, newHeight);
            }
            else //taller aspect ratio.    
            {
                // Mirror of the width branch: for an image MAX_WIDTH wide and 2*MAX_HEIGHT high,
                // the scale factor is 1/2, giving MAX_WIDTH/2 by MAX_HEIGHT.
                int newWidth = (int)((MAX_HEIGHT / (height + 0f)) * width);
                return new KeyValuePair<int, int>(newWidth, MAX_HEIGHT);
            }
        }
        #endregion

        private string Decrypt(string password)
        {
            return password;
        }

        /// <summary>
        /// Resolves an entry ID to a DocumentInfo, following a shortcut to its target once.
        /// </summary>
        private static DocumentInfo GetDocFromDatabase(WARepository repo, int entryId)
        {
            EntryInfo doc = Entry.GetEntryInfo(entryId, repo.Session);
            // Only one level of shortcut is followed; if the target is itself a shortcut, the cast
            // below receives a ShortcutInfo.
            if (doc.EntryType == EntryType.Shortcut)
            {
                doc = Entry.GetEntryInfo(((ShortcutInfo)doc).TargetId, repo.Session);
            }
            // The explicit cast throws InvalidCastException when the resolved entry is not a
            // DocumentInfo, for example a folder or a shortcut's target that is not a document.
            return (DocumentInfo)doc;
        }

        #region Database sharing
        /// <summary>
        /// Plain serializable carrier for three values sent by a client; it has no behavior of its
        /// own.
        /// </summary>
        [Serializable]
        public class AuthenticationOptions
        {
            public string SharingKey { get; set; }
            public string LastUser { get; set; }
            public bool Reconnect { get; set; }
        }

        /// <summary>
        /// Authentication reply that reuses OPResult's success and error handling; the exception
        /// constructor produces a failed reply with all the properties below left at their
        /// defaults.
        /// </summary>
        [Serializable]
        public class AuthenticationResult : OPResult
        {
            public AuthenticationResult()
            {
            }

            public AuthenticationResult(Exception e)
                : base(e)
            {
            }

            /// <summary>
            /// Builds a successful reply entirely from the repository's current session and server
            /// and from application settings; it does not set Shared or CreateNewSession, so both
            /// stay false.
            /// </summary>
            public static AuthenticationResult Create(WARepository repository)
            {
                Server server = repository.Server;

                // The version reported is the file version of the assembly that contains this
                // code, read from its file on disk.
                String waVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;


                var sessionLocale = repository.SessionAdapter.GetSessionLocale();

                string serverName = repository.Server.Name;
                // In cloud mode the server name becomes the repository name, a dot and the
                // CloudDomain setting; if that setting is absent, AppSettings returns null and the
                // string ends with the dot.
                if (OperationMode.Mode == Mode.Cloud)
                {
                    serverName = repository.Name + "." + ConfigurationManager.AppSettings["CloudDomain"];
                }

                // HiddenFeatures is the raw HiddenFeatures setting text, or null when it is not
                // configured; ServerFeatures is copied into a new array by ToArray.
                AuthenticationResult result = new AuthenticationResult()
                {
                    AuditClasses = GetAuditMask(repository),
                    FeatureRight = (int)GetFeatureRight(repository),
                    Port = server.Port,
                    Privileges = (int)GetPrivilege(repository),
                    ReadOnly = repository.SessionAdapter.IsReadOnly,
                    ServerFeatures = server.Features.ToArray(),
                    ServerName = serverName,
                    UserName = repository.SessionAdapter.UserName,
                    UserSid = repository.SessionAdapter.UserIdentity.ToString(),
                    WAVersion = waVersion,
                    LocaleName = sessionLocale.LocaleName,
                    TimeZoneId = sessionLocale.TimeZoneId,
                    CalendarType = sessionLocale.CalendarType,
                    RepositoryDisplayName = repository.DisplayName,
                    CloudMode = OperationMode.Mode == Mode.Cloud,
                    HiddenFeatures = ConfigurationManager.AppSettings["HiddenFeatures"]
                };

                return result;
            }

            private static FeatureRights GetFeatureRight(WARepository repo)
            {
                return repo.SessionAdapter.FeatureRights;
            }

            private static Privileges GetPrivilege(WARepository repo)
            {
                return repo.SessionAdapter.Privileges;
            }

            private static int GetAuditMask(WARepository repo)
            {
                // Packs two masks into one int: the failure mask is shifted left one bit and ORed
                // with the success mask, for example failure 0b0101 and success 0b0001 give
                // 0b1011, and multi-bit masks share the overlapping bit positions.
                return ((int)repo.SessionAdapter.FailureAuditMask << 1) | ((int)repo.SessionAdapter.SuccessAuditMask);
            }

            public int Port { get; set; }
            public string UserName { get; set; }
            public string ServerName { get; set; }
            /// <summary>
            /// Shared has no setter call in Create, so it is only true when something else sets it.
            /// </summary>
            public bool Shared { get; set; }

            public int FeatureRight { get; set; }
            public int AuditClasses { get; set; }
            public string[] ServerFeatures { get; set; }
            public bool ReadOnly { get; set; }
            public int Privileges { get; set; }
            public string UserSid { get; set; }
            public string WAVersion { get; set; }
            /// <summary>
            /// CreateNewSession is likewise never set by Create.
            /// </summary>
            public bool CreateNewSession { get; set; }
            public string LocaleName { get; set; }
            public string TimeZoneId { get; set; }
            public string CalendarType { get; set; }

            public bool CloudMode { get; set; }
            public string HiddenFeatures { get; set; }

            public string RepositoryDisplayName { get; set; }
        }
        #endregion Database sharing

        #region Settings
        [Serializable]
        public partial class ConnectionSettingsResult : OPResult
        {
            /// <summary>
            /// Settings reply whose backing fields carry the defaults a client sees when a value is
            /// never assigned; the strings, byte arrays and collection arrays initialized here
            /// start empty rather than null.
            /// </summary>
            string importCertificateThumbprint = string.Empty;
            bool cacheFieldValues;
            int maxDropDownLength;
            bool keepExtension;
            string checkoutPath;
            int defaultVolume;
            string defaultTemplate;
            string defaultDocName;
            bool copyACL;
            bool useElectronicIcon;
            bool autonameImportFiles;
            bool showMetadata;
            bool columnGroupedByFoldersAndDocuments;
            bool signExistingSignature;
            bool removeExistingSignature;
            bool useDefaultImportSignature;
            bool trackingVersion;
            bool signOnImport;
            string lastCertifcateThumbprint = string.Empty;

            string importSignComment = string.Empty;
            string lastSignComment = string.Empty;
            /// <summary>
            /// Both image fields start as zero-length arrays, so a reply without images still
            /// carries non-null byte arrays.
            /// </summary>
            byte[] importSigningImage = new byte[0];
            byte[] lastImage = new byte[0];
            string signingImageDirectory = string.Empty;

            // Designer Settings
            int metadataDialogStartTab = -1;
            int importConflictDialog_NonVersioned1 = 1;
            int importConflictDialog_NonVersioned2 = 1;
            int importConflictDialog_Versioned = 1;
            //parameters specific to OCR for import
            string ocrEngineProgId = string.Empty;
            string ocrLanguage = string.Empty;
            int ocrOptimization = 1;
            bool ocrAutoRotate = true;
            bool ocrDecolumnize;

            string importConversionList = String.Empty;

            bool extractOnImport = true;
            bool enableIndex = true;

            bool indexPages = true;
            bool keepPDFFile = true;
            bool textExtractOnImport;
            bool generateSearchableText;
            bool importPDFPages;
            bool importPreservePdfAnnotations;
            bool useAlternatePdfTextMethod;
            int alternatePdfTextMethod = 1;
            int pdfImportResolution = 300;
            bool pdfImportMonochrome;

            /// <summary>
            /// The default recent import folder is a single backslash, and the RecentImportFolder
            /// setter below keeps it when given null or an empty string.
            /// </summary>
            string recentImportFolder = "\\";
            string defaultImportFolder = "";
            //Settings specific to importing email
            int importSelectedTab;
            int importNameConflictOption;
            int importNameConflictVersionControlOption;
            bool attLeaveInMessage = true;
            bool autonameEmails;
            bool attSeparated;
            string emailDefaultTemplate = string.Empty;
            /// <summary>
            /// Field map and link type arrays start empty, so code reading a default reply can loop
            /// over them without a null check.
            /// </summary>
            OPOutlookFieldMap[] emailFieldMap = new OPOutlookFieldMap[0];
            OPLinkType[] emailLinkTypes = new OPLinkType[0];
            bool autoApplyEmailFields;
            OPLinkType emailLinkType;
            bool mailItemLinkToMessage;
            bool fileDistribute;
            int msgImpOptionFlags;

            string deleteOnCheckin = string.Empty;
            string deleteOnUndoCheckout = string.Empty;

            //email export
            string exportEmailLinkMode;
            bool exportEmailSendCopy;

            /// <summary>
            /// Parameterless constructor used for a successful reply; the Exception overload below
            /// marks it as failed through OPResult.
            /// </summary>
            public ConnectionSettingsResult()
            {
            }

            public ConnectionSettingsResult(Exception e)
                : base(e)
            {
            }

            /// <summary>
            /// DeleteOnCheckin and DeleteOnUndoCheckout are auto-properties with their own storage,
            /// so they start as null and do not use the deleteOnCheckin or deleteOnUndoCheckout
            /// fields.
            /// </summary>
            public string DeleteOnCheckin { get; set; }
            public string PromptReadonlyWarning { get; set; }

            public string DeleteOnUndoCheckout { get; set; }

            public string DefaultDocName
            {
                get { return defaultDocName; }
                set { defaultDocName = value; }
            }

            public bool AutonameImportFiles
            {
                get { return autonameImportFiles; }
                set { autonameImportFiles = value; }
            }

            public bool AutonameEmails
            {
                get { return autonameEmails; }
                set { autonameEmails = value; }
            }

            public bool CopyAcl
            {
                get { return copyACL; }
                set { copyACL = value; }
            }

            public bool CacheFieldValues
            {
                get { return cacheFieldValues; }
                set { cacheFieldValues = value; }
            }

            public int MaxDropDownLength
            {
                get { return maxDropDownLength; }
                set { maxDropDownLength = value; }
            }

            public bool KeepExtension
            {
                get { return keepExtension; }
                set { keepExtension = value; }
            }

            public string CheckoutPath
            {
                get { return checkoutPath; }
                set { checkoutPath = value; }
            }

            public int DefaultVolume
            {
                get { return defaultVolume; }
                set { defaultVolume = value; }
            }

            public string DefaultTemplate
            {
                get { return defaultTemplate; }
                set { defaultTemplate = value; }
            }

            public bool UseElectronicIcon
            {
                get { return useElectronicIcon; }
                set { useElectronicIcon = value; }
            }

            public bool ColumnGroupedByFoldersAndDocuments
            {
                get { return columnGroupedByFoldersAndDocuments; }
                set { columnGroupedByFoldersAndDocuments = value; }
            }

            /// <summary>
            /// Property and field names differ here: VersionTracking reads and writes
            /// trackingVersion.
            /// </summary>
            public bool VersionTracking
            {
                get { return trackingVersion; }
                set { trackingVersion = value; }
            }
            //Designer Settings

            public bool ShowMetadata
            {
                get { return showMetadata; }
                set { showMetadata = value; }
            }

            public bool SignExistingSignature
            {
                get { return signExistingSignature; }
                set { signExistingSignature = value; }
            }

            public bool RemoveExistingSignature
            {
                get { return removeExistingSignature; }
                set { removeExistingSignature = value; }
            }

            public bool UseDefaultImportSignature
            {
                get { return useDefaultImportSignature; }
                set { useDefaultImportSignature = value; }
            }

            public string ImportCertificateThumbprint
            {
                get { return importCertificateThumbprint; }
                set { importCertificateThumbprint = value; }
            }

            public string LastCertifcateThumbprint
            {
                get { return lastCertifcateThumbprint; }
                set { lastCertifcateThumbprint = value; }
            }

            public string ImportSignComment
            {
                get { return importSignComment; }
                set { importSignComment = value; }
            }

            public string LastSignComment
            {
                get { return lastSignComment; }
                set { lastSignComment = value; }
            }

            public byte[] ImportSigningImage
            {
                get { return importSigningImage; }
                set { importSigningImage = value; }
            }

            public byte[] LastImage
            {
                get { return lastImage; }
                set { lastImage = value; }
            }

            public string SigningImageDirectory
            {
                get { return signingImageDirectory; }
                set { signingImageDirectory = value; }
            }

            public int MetadataDialogStartTab
            {
                get { return metadataDialogStartTab; }
                set { metadataDialogStartTab = value; }
            }

            public int DefaultViewWithinLinkTab { get; set; }

            public bool SignOnImport
            {
                get { return signOnImport; }
                set { signOnImport = value; }
            }

            public string ImportConversionList
            {
                set { importConversionList = value; }
                get { return importConversionList; }
            }

            /// <summary>
            /// ExtractOfficeDocumentText is stored in textExtractOnImport, which is a separate
            /// field from ExtractOnImport's extractOnImport.
            /// </summary>
            public bool ExtractOfficeDocumentText
            {
                set { textExtractOnImport = value; }
                get { return textExtractOnImport; }
            }


            public bool GenerateSearchableText
            {
                set { generateSearchableText = value; }
                get { return generateSearchableText; }
            }

            public bool ExtractOnImport
            {
                set { extractOnImport = value; }
                get { return extractOnImport; }
            }

            /// <summary>
            /// EnableIndexPages writes enableIndex, while IndexPages below uses indexPages; both
            /// default to true.
            /// </summary>
            public bool EnableIndexPages
            {
                set { enableIndex = value; }
                get { return enableIndex; }
            }

            public bool IndexPages
            {
                set { indexPages = value; }
                get { return indexPages; }
            }

            public bool ImportPDFPages
            {
                set { importPDFPages = value; }
                get { return importPDFPages; }
            }

            public bool KeepPDFFile
            {
                set { keepPDFFile = value; }
                get { return keepPDFFile; }
            }

            public bool ImportPreservePdfAnnotations
            {
                set { importPreservePdfAnnotations = value; }
                get { return importPreservePdfAnnotations; }
            }

            public bool UseAlternatePdfTextMethod
            {
                set { useAlternatePdfTextMethod = value; }
                get { return useAlternatePdfTextMethod; }
            }

            public int AlternatePdfTextMethod
            {
                set { alternatePdfTextMethod = value; }
                get { return alternatePdfTextMethod; }
            }

            public int PdfImportResolution
            {
                set { pdfImportResolution = value; }
                get { return pdfImportResolution; }
            }

            public bool PdfImportMonochrome
            {
                set { pdfImportMonochrome = value; }
                get { return pdfImportMonochrome; }
            }

            public string DefaultImportFolder
            {
                set { defaultImportFolder = value; }
                get { return defaultImportFolder; }
            }

            public string RecentImportFolder
            {
                set
                {
                    // Null or empty values are ignored, so once set, the folder can only be
                    // replaced by another non-empty path.
                    if (!string.IsNullOrEmpty(value))
                    {
                        recentImportFolder = value;
                    }
                }
                get { return recentImportFolder; }
            }

            public int ImportSelectedTab
            {
                get { return importSelectedTab; }
                set { importSelectedTab = value; }
            }

            public int ImportConflictDialog_NonVersioned1
            {
                get { return importConflictDialog_NonVersioned1; }
                set { importConflictDialog_NonVersioned1 = value; }
            }

            public int ImportConflictDialog_NonVersioned2
            {
                get { return importConflictDialog_NonVersioned2; }
                set { importConflictDialog_NonVersioned2 = value; }
            }

            public int ImportConflictDialog_Versioned
            {
                get { return importConflictDialog_Versioned; }
                set { importConflictDialog_Versioned = value; }
            }

            public int ImportNameConflictOption
            {
                get { return importNameConflictOption; }
                set { importNameConflictOption = value; }
            }

            public int ImportNameConflictVersionControlOption
            {
                get { return importNameConflictVersionControlOption; }
                set { importNameConflictVersionControlOption = value; }
            }

            /// <summary>
            /// AttachmentLeaveInMessage is backed by attLeaveInMessage, which defaults to true,
            /// while AttachmentSeparated defaults to false.
            /// </summary>
            public bool AttachmentLeaveInMessage
            {
                get { return attLeaveInMessage; }
                set { attLeaveInMessage = value; }
            }

            public bool AttachmentSeparated
            {
                get { return attSeparated; }
                set { attSeparated = value; }
            }

            public bool AutoApplyEmailFields
            {
                get { return autoApplyEmailFields; }
                set { autoApplyEmailFields = value; }
            }

            /// <summary>
            /// FileDistribution is stored in the fileDistribute field.
            /// </summary>
            public bool FileDistribution
            {
                get { return fileDistribute; }
                set { fileDistribute = value; }
            }

            public int MsgImpOptionFlags
            {
                get { return msgImpOptionFlags; }
                set { msgImpOptionFlags = value; }
            }

            public string EmailDefaultTemplate
            {
                get { return emailDefaultTemplate; }
                set { emailDefaultTemplate = value; }
            }

            public OPLinkType EmailLinkType
            {
                get { return emailLinkType; }
                set { emailLinkType = value; }
            }

            public bool MailItemLinkToMessage
            {
                get { return mailItemLinkToMessage; }
                set { mailItemLinkToMessage = value; }
            }

            public OPOutlookFieldMap[] EmailFieldMap
            {
                get { return emailFieldMap; }
                set { emailFieldMap = value; }
            }

            public OPLinkType[] EmailLinkTypes
            {
                get { return emailLinkTypes; }
                set { emailLinkTypes = value; }
            }

            public string OCREngineProgId
            {
                get { return ocrEngineProgId; }
                set { ocrEngineProgId = value; }
            }

            public string OCRLanguage
            {
                get { return ocrLanguage; }
                set { ocrLanguage = value; }
            }

            public int OCROptimization
            {
                get { return ocrOptimization; }
                set { ocrOptimization = value; }
            }

            public bool OCRDecolumnize
            {
                get { return ocrDecolumnize; }
                set { ocrDecolumnize = value; }
            }

            public bool OCRAutoRotate
            {
                get { return ocrAutoRotate; }
                set { ocrAutoRotate = value; }
            }
        }
        #endregion
    }
}
