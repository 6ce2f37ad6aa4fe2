/*
 * Turns certificates and document signatures into one flat set of display properties, builds
 * comma-joined signer names, HTML for the signature dialog, and a SignatureStatus for a signature.
 * The certificates and signatures come from the older COM library (LFSO91Lib) or from the newer
 * Obnevio.RepositoryAccess API. Each constructor reads one certificate source and fills the
 * properties from it, taking the CN through GetCN and the algorithm through GetLastHashString. The
 * static helpers walk a signature's countersignature links, sort them newest first, and key
 * results by SignatureID. GetSignInfoDialogHTML expects the dictionaries that GetCounterSignatures
 * or GetSignedBySignatures return. Both GetSignatureStatus families verify the signature once,
 * then verify again with flags removed to choose a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Web;
using Obnevio.WebAccess.Resources;
using LFSO91Lib;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class WACertificateInfo
    {
        /// <summary>
        /// COM error code that the older GetSignatureStatus compares with COMException.ErrorCode;
        /// on a match it reports VS_Invalid with the MISSING_SIGNATURES_TARGET message instead of
        /// the exception text.
        /// </summary>
        private const int SignatureTargetMissingError = -1073470264;

        #region Properties

        /// <summary>
        /// True once certificate data was read. It stays false when the document-signature
        /// constructor finds no certificate, when the briefcase constructor gets an empty chain,
        /// and when GetCertificateInfo gets no certificate.
        /// </summary>
        public bool IsLoaded { get; set; }
        public string Thumbprint { get; set; }

        public string IssuedToName { get; set; }

        public string IssuedByName { get; set; }

        /// <summary>
        /// Left at DateTime.MinValue by paths that find no certificate, so compare it with the
        /// current time only when a certificate was loaded.
        /// </summary>
        public DateTime IssuedOn { get; set; }

        public DateTime ExpiresOn { get; set; }

        public string ProtocolName { get; set; }

        public string FriendyName { get; set; }

        /// <summary>
        /// -1 marks a signature whose certificate could not be found. 0 is set where the source
        /// gives no usable key size, such as the briefcase and the COM-certificate constructors
        /// before their .NET parse.
        /// </summary>
        public int KeySize { get; set; }

        public string IssuedToOrganization { get; set; }

        public string IssuedToSubject { get; set; }

        public string IssuedByOrganization { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Fills from a COM certificate summary. IssuedToName and IssuedToSubject both get the
        /// subject's CN, and ProtocolName keeps only the text after the last '#'.
        /// </summary>
        public WACertificateInfo(LFSO91Lib.LFCertificateInfo certificate)
        {
            this.IssuedOn = certificate.StartDate;
            this.ExpiresOn = certificate.Expiry;
            this.Thumbprint = certificate.Thumbprint;
            this.IssuedToName = GetCN(certificate.SubjectInfo);
            this.IssuedByName = GetCN(certificate.IssuerInfo);
            this.KeySize = certificate.KeySize;
            this.ProtocolName = GetLastHashString(certificate.ProtocolName);
            this.FriendyName = String.Empty;
            // Unlike IssuedByName, which is only the CN, this keeps the whole issuer string.
            this.IssuedByOrganization = certificate.IssuerInfo;
            this.IssuedToSubject = GetCN(certificate.SubjectInfo);
            this.IsLoaded = true;
        }

        /// <summary>
        /// Finds the signing certificate of a document signature in up to three steps, each in its
        /// own try whose failures are ignored, so one failed step does not stop the next.
        /// </summary>
        public WACertificateInfo(LFDocumentSignature sig, LFDatabase db)
        {
            LFX509Certificate xcert = null;
            System.Security.Cryptography.X509Certificates.X509Certificate2 net_cert = null;

            try
            {
                // First source: the certificate on the signature's own key pair; a throw leaves
                // xcert null.
                xcert = sig.GetSigningKeyPair().X509Certificate;
            }
            catch (Exception)
            {
            }

            try
            {
                // Second source, used only when the first gave nothing and a database was passed:
                // the repository's certificate store, looked up by the signature's thumbprint.
                if (xcert == null && db != null)
                {
                    xcert = db.CertificateStore.GetCertificateByThumbprint(sig.SigningCertificateThumbprint);
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // Parses the raw bytes into a .NET certificate for key size, friendly name and
                // issuer. A null xcert throws here, and the catch leaves net_cert null.
                net_cert = new System.Security.Cryptography.X509Certificates.X509Certificate2((byte[])xcert.RawData);
            }
            catch (Exception)
            {
            }

            // No certificate from either source: only what the signature itself records can be
            // shown.
            if (xcert == null ) 
            {
                this.IsLoaded = false;
                this.IssuedToName = sig.SigningCertificateSubject;  
                this.Thumbprint = sig.SigningCertificateThumbprint;
                this.IssuedByName = "";
                // The -1 lets the older GetSignatureStatus skip its expiry tag for a certificate
                // that was not loaded, because ExpiresOn stays at DateTime.MinValue.
                this.KeySize = -1;
                this.ProtocolName = "";
                this.FriendyName = "";
                this.IssuedByOrganization = "";
                this.IssuedToSubject = sig.SigningCertificateSubject;
                return;
            }


            this.IssuedOn = xcert.ValidFrom;
            this.ExpiresOn = xcert.ValidTo;
            // On this path IssuedToName and IssuedByName hold the full subject and issuer strings,
            // not only their CN.
            this.IssuedToName = xcert.Subject;
            this.Thumbprint = xcert.Thumbprint;
            this.IssuedByName = xcert.Issuer;
            this.ProtocolName = xcert.SignatureAlgorithm;
            // The key size comes from the .NET public key unless the algorithm string is "ECC" or
            // the parse failed; in those cases it comes from the COM certificate.
            if (net_cert != null && xcert.SignatureAlgorithm != "ECC")
            {
                this.KeySize = net_cert == null ? 0 : net_cert.PublicKey.Key.KeySize;
            }
            else
            {
                this.KeySize = xcert.KeySize;
            }

            

            // These three need the parsed .NET certificate and become empty strings without it.
            // IssuedToSubject here holds the CN of the subject.
            this.FriendyName = net_cert == null? "" : net_cert.FriendlyName;
            this.IssuedToSubject = net_cert == null ? "" : GetCN(net_cert.Subject);
            this.IssuedByOrganization = net_cert == null ? "" : net_cert.Issuer;
            this.IsLoaded = true;

        }

        /// <summary>
        /// Fills from a .NET certificate. Key size and algorithm come from its PrivateKey, so the
        /// certificate must carry a private key. IssuedToSubject keeps the full subject.
        /// </summary>
        public WACertificateInfo(System.Security.Cryptography.X509Certificates.X509Certificate2 certificate)
        {
            this.IssuedOn = certificate.NotBefore;
            this.ExpiresOn = certificate.NotAfter;
            this.Thumbprint = certificate.Thumbprint;
            this.IssuedToName = GetCN(certificate.Subject);
            this.IssuedByName = GetCN(certificate.Issuer);
            this.KeySize = certificate.PrivateKey.KeySize;
            this.ProtocolName = GetLastHashString(certificate.PrivateKey.SignatureAlgorithm);
            this.FriendyName = certificate.FriendlyName;
            this.IssuedToSubject = certificate.Subject;
            this.IssuedByOrganization = certificate.Issuer;
            this.IsLoaded = true;
        }


        /// <summary>
        /// Uses the first entry of the briefcase signature's certificate chain as the signing
        /// certificate.
        /// </summary>
        public WACertificateInfo(LFSO91Lib.LFBriefcaseSignatureElement briefcaseSigEl)
        {
            Object[] certChain = briefcaseSigEl.CertificateChain as Object[];

            // A chain that is missing, not an object array, or empty sets nothing: IsLoaded stays
            // false and the strings stay null.
            if (certChain != null && certChain.Length > 0)
            {
                LFX509Certificate xcert = (LFSO91Lib.LFX509Certificate)certChain[0];

                this.IssuedOn = xcert.ValidFrom;
                this.ExpiresOn = xcert.ValidTo;
                this.IssuedToName = xcert.Subject;
                this.Thumbprint = xcert.Thumbprint;
                this.IssuedByName = xcert.Issuer;
                // The COM certificate gives no key size on this path, so 0 is stored.
                this.KeySize = 0;
                this.ProtocolName = xcert.SignatureAlgorithm;
                this.FriendyName = xcert.Subject;
                this.IssuedToSubject = xcert.Subject;
                this.IssuedByOrganization = xcert.Issuer;

                this.IsLoaded = true;
            }
        }


        /// <summary>
        /// Fills first from the COM certificate, then tries a .NET parse of its raw bytes to refine
        /// some of the values.
        /// </summary>
        public WACertificateInfo(LFX509Certificate certificate)
        {
            this.IssuedOn = certificate.ValidFrom;
            this.ExpiresOn = certificate.ValidTo;
            this.IssuedToName = GetCN(certificate.Subject);
            this.Thumbprint = certificate.Thumbprint;
            this.IssuedByName = GetCN(certificate.Issuer);
            this.KeySize = 0;
            this.ProtocolName = GetLastHashString(certificate.SignatureAlgorithm);
            this.FriendyName = GetCN(certificate.Subject);
            this.IssuedByOrganization = certificate.Issuer;
            this.IssuedToSubject = GetCN(certificate.Subject);


            // On success this replaces KeySize (0 until now), IssuedByOrganization, FriendyName
            // and IssuedToName with values from the parsed certificate. On failure the COM-based
            // values stay.
            try
            {
                byte[] rawCertData = (byte[])certificate.RawData;
                X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(rawCertData);
                this.KeySize = cert.PublicKey.Key.KeySize;
                this.IssuedByOrganization = cert.Issuer;
                this.FriendyName = cert.FriendlyName;
                this.IssuedToName = GetCN(cert.Subject);
            }
            catch(Exception)
            {
            }

            // Set whether or not the parse succeeded.
            this.IsLoaded = true;
        }


        #endregion Constructors

        #region Public Functions

        /// <summary>
        /// Returns the names of the signatures this signature countersigns, putting the most recent ones at the top.
        /// Results are separated by commas.
        /// </summary>
        /// <param name="sig"></param>
        /// <returns></returns>
        public static String GetCounterSignaturesString(LFDocumentSignature sig, LFDatabase db)
        {
            // Starts empty, so a signature with no targets returns an empty string.
            String counterSigNames = "";
            List<String> counterSigNamesList = new List<string>();

            // Gets the signatures this one countersigns; the old-API helpers without a sigProperty
            // parameter ask only for interleaved ones.
            LFDocumentSignatureCollection CounterSigs = sig.GetTargetSignatures(Document_Signature_Property.DSP_Signature_Interleaved);

            if (CounterSigs.Count > 0)
            {
                List<LFDocumentSignature> SigList = new List<LFDocumentSignature>();
                // The COM collection is indexed from 1 to Count, so the loop copies it into a
                // zero-based list.
                for (int x = 1; x <= CounterSigs.Count; x++)
                {
                    LFDocumentSignature csig = CounterSigs[x];
                    SigList.Add(csig);
                }

                // Newest first. For example, timestamps 10:00 and 11:00 give the 11:00 signer
                // first.
                SigList = SigList.OrderByDescending(sig2 => sig2.Timestamp).ToList<LFDocumentSignature>();

                for (int x = 0; x < SigList.Count; x++)
                {
                    string result = SigList[x].SigningCertificateSubject; 
                    counterSigNamesList.Add(result);
                }
                // Joins the certificate subjects with " , " and HTML-encodes the whole string,
                // separators included, so it can go straight into a page.
                counterSigNames = String.Join(" , ", counterSigNamesList.ToArray());
            }
            return HttpUtility.HtmlEncode(counterSigNames); 
        }


        /// <summary>
        /// Gets a Dictionary of WACertificateInfo for each countersignature, where SignatureID is the key.
        /// </summary>
        /// <param name="sig"></param>
        /// <returns></returns>
        public static Dictionary<String, Object> GetCounterSignatures(LFDocumentSignature sig, LFDatabase db, Document_Signature_Property sigProperty)
        {
            Dictionary<string, Object> counterSigDic = new Dictionary<string, Object>();

            // The caller picks the signature property here, while the string and _RetSig variants
            // use interleaved.
            LFDocumentSignatureCollection CounterSigs = sig.GetTargetSignatures(sigProperty);

            if (CounterSigs.Count > 0)
            {
                List<LFDocumentSignature> SigList = new List<LFDocumentSignature>();
                for (int x = 1; x <= CounterSigs.Count; x++)
                {
                    LFDocumentSignature csig = CounterSigs[x];
                    SigList.Add(csig);
                }

                SigList = SigList.OrderByDescending(sig2 => sig2.Timestamp).ToList<LFDocumentSignature>();

                for (int x = 0; x < SigList.Count; x++)
                {
                    WACertificateInfo sigInfo = null;
                    try
                    {
                        // If the constructor throws, the entry is still added, with a null value.
                        // GetSignInfoDialogHTML shows such an entry as an unknown signer.
                        sigInfo = new WACertificateInfo(SigList[x], db);
                    }
                    catch (Exception) { }
                    // The key is the signature ID as text; a repeated SignatureID would make Add
                    // throw.
                    counterSigDic.Add(SigList[x].SignatureID.ToString(), sigInfo);
                }
            }
            return counterSigDic;
        }

        /// <summary>
        /// Gets a Dictionary of LFSO91Lib Document Signature objects for each countersignature, where SignatureID is the key.
        /// </summary>
        /// <param name="sig"></param>
        /// <returns></returns>
        public static Dictionary<String, LFDocumentSignature> GetCounterSignatures_RetSig(LFDocumentSignature sig, LFDatabase db)
        {
            // Same walk and order as GetCounterSignatures, but keeps the signature objects
            // themselves for RetriveSignatureStrings.
            Dictionary<string, LFDocumentSignature> counterSigDic = new Dictionary<string, LFDocumentSignature>();

            LFDocumentSignatureCollection CounterSigs = sig.GetTargetSignatures(Document_Signature_Property.DSP_Signature_Interleaved);

            if (CounterSigs.Count > 0)
            {
                List<LFDocumentSignature> SigList = new List<LFDocumentSignature>();
                for (int x = 1; x <= CounterSigs.Count; x++)
                {
                    LFDocumentSignature csig = CounterSigs[x];
                    SigList.Add(csig);
                }

                SigList = SigList.OrderByDescending(sig2 => sig2.Timestamp).ToList<LFDocumentSignature>();

                for (int x = 0; x < SigList.Count; x++)
                {
                    LFDocumentSignature signature = SigList[x];
                    counterSigDic.Add(SigList[x].SignatureID.ToString(), signature);
                }
            }
            return counterSigDic;
        }


        /// <summary>
        /// Turns a signature dictionary into two strings: the subjects joined by " , " and the keys
        /// joined by "_". Neither is HTML-encoded; both follow the dictionary's enumeration order.
        /// </summary>
        public static void RetriveSignatureStrings(Dictionary<String, LFDocumentSignature> Sigs, out String sigNameList, out String sigIdList)
        {
            List<string> sigNameStringList = new List<string>();
            List<string> sigIdStringList = new List<string>();
            foreach (KeyValuePair<String, LFDocumentSignature> kvpair in Sigs)
            {
                sigIdStringList.Add(kvpair.Key);
                LFDocumentSignature sig = kvpair.Value;

                var sigName = sig.SigningCertificateSubject;
                sigNameStringList.Add(sigName);
            }
            sigNameList = String.Join(" , ", sigNameStringList.ToArray());
            // Same "_" format as the allSigIDs value that GetSignInfoDialogHTML passes to the
            // dialog script, for example "12_15".
            sigIdList = String.Join("_", sigIdStringList.ToArray());
        }

        /// <summary>
        /// Returns the names of the signatures that countersigned this signature, putting the most recent ones at the top.
        /// Results are separated by commas.
        /// </summary>
        /// <param name="sig"></param>
        /// <returns></returns>
        public static String GetSignedBySignaturesString(LFDocumentSignature sig, LFDatabase db)
        {
            String counterSigNames = "";
            List<String> counterSigNamesList = new List<string>();

            // Runs the other way from GetCounterSignaturesString: it lists the signatures that
            // countersign this one, through GetCounterSignatures instead of GetTargetSignatures.
            LFDocumentSignatureCollection CounterSigs = sig.GetCounterSignatures(Document_Signature_Property.DSP_Signature_Interleaved);

            if (CounterSigs.Count > 0)
            {
                List<LFDocumentSignature> SigList = new List<LFDocumentSignature>();
                for (int x = 1; x <= CounterSigs.Count; x++)
                {
                    LFDocumentSignature csig = CounterSigs[x];
                    SigList.Add(csig);
                }

                SigList = SigList.OrderByDescending(sig2 => sig2.Timestamp).ToList<LFDocumentSignature>();

                for (int x = 0; x < SigList.Count; x++)
                {
                    string result = SigList[x].SigningCertificateSubject;
                    counterSigNamesList.Add(result);
                }
                counterSigNames = String.Join(" , ", counterSigNamesList.ToArray());
            }
            return HttpUtility.HtmlEncode(counterSigNames);
        }

        /// <summary>
        /// Gets a Dictionary of WACertificateInfo for each countersigned by signature, where SignatureID is the key.
        /// </summary>
        /// <param name="sig"></param>
        /// <returns></returns>
        public static Dictionary<String, Object> GetSignedBySignatures(LFDocumentSignature sig, LFDatabase db, Document_Signature_Property sigProperty)
        {
            Dictionary<string, Object> counterSigDic = new Dictionary<string, Object>();

            // Signatures that countersign sig, filtered by the caller's property; null values
            // again stand for certificate lookups that threw.
            LFDocumentSignatureCollection CounterSigs = sig.GetCounterSignatures(sigProperty);

            if (CounterSigs.Count > 0)
            {
                List<LFDocumentSignature> SigList = new List<LFDocumentSignature>();
                for (int x = 1; x <= CounterSigs.Count; x++)
                {
                    LFDocumentSignature csig = CounterSigs[x];
                    SigList.Add(csig);
                }

                SigList = SigList.OrderByDescending(sig2 => sig2.Timestamp).ToList<LFDocumentSignature>();

                for (int x = 0; x < SigList.Count; x++)
                {
                    WACertificateInfo sigInfo = null;
                    try
                    {
                        sigInfo = new WACertificateInfo(SigList[x], db);
                    }
                    catch (Exception) { }

                    counterSigDic.Add(SigList[x].SignatureID.ToString(), sigInfo);
                }
            }
            return counterSigDic;
        }

        /// <summary>
        /// Gets a Dictionary of LFSO91Lib Document Signature objects for each countersigned by signature, where SignatureID is the key.
        /// </summary>
        /// <param name="sig"></param>
        /// <returns></returns>
        public static Dictionary<String, LFDocumentSignature> GetSignedBySignatures_RetSig(LFDocumentSignature sig, LFDatabase db)
        {
            Dictionary<string, LFDocumentSignature> counterSigDic = new Dictionary<string, LFDocumentSignature>();

            // Interleaved countersigners as raw signature objects, newest first, keyed by
            // SignatureID.
            LFDocumentSignatureCollection CounterSigs = sig.GetCounterSignatures(Document_Signature_Property.DSP_Signature_Interleaved);

            if (CounterSigs.Count > 0)
            {
                List<LFDocumentSignature> SigList = new List<LFDocumentSignature>();
                for (int x = 1; x <= CounterSigs.Count; x++)
                {
                    LFDocumentSignature csig = CounterSigs[x];
                    SigList.Add(csig);
                }

                SigList = SigList.OrderByDescending(sig2 => sig2.Timestamp).ToList<LFDocumentSignature>();

                for (int x = 0; x < SigList.Count; x++)
                {
                    LFDocumentSignature signature = SigList[x];
                    counterSigDic.Add(SigList[x].SignatureID.ToString(), signature);
                }
            }
            return counterSigDic;
        }


        /// <summary>
        /// This method writes the HTML that is embedded in the signature dialog.  This dialog 
        /// is meant to show the entire signing chain of any signed portion of the document.
        /// The assumption is made that you have already gotten a dictionary corresponding to the 
        /// signature info with GetCounterSignatures() or GetSignedBySignatures() and then passes those
        /// hashs into this functions.
        /// </summary>
        /// <param name="sigDic"></param>
        /// <param name="db"></param>
        /// <param name="docID"></param>
        /// <returns></returns>
        public static String GetSignInfoDialogHTML(Dictionary<String, Object> sigDic, LFDatabase db, int docID, String mode)
        {
            // A missing dictionary or database, or a document ID of zero or less, gives an empty
            // string instead of HTML.
            if (sigDic == null || db == null || docID <= 0)
            {
                return "";
            }

            List<String> idList = new List<string>();
            List<String> nameList = new List<string>();
            String repName = db.Name;

            // Every ID in the dictionary, joined by "_", goes into each link so the dialog can
            // reach all signatures of the set.
            String allSigIDs = String.Join("_", sigDic.Keys.ToArray());

            foreach (KeyValuePair<String, Object> kvpair in sigDic)
            {
                // Values must be WACertificateInfo or null; any other object makes this cast
                // throw.
                WACertificateInfo sigInfo = (WACertificateInfo)kvpair.Value;

                // Falls back to the localized UNKNOWN_SIGNER text for a null entry or an empty
                // name. Real names are HTML-encoded; the fallback is used as it stands.
                String displayName = sigInfo == null || String.IsNullOrEmpty(sigInfo.IssuedToName) ? StringTable.GetString("UNKNOWN_SIGNER") : HttpUtility.HtmlEncode(sigInfo.IssuedToName);
                // The link's onclick passes the repository name, document ID, this signature's
                // key, all IDs and the mode to OpenSignatureInfoDialog, and returns its result to
                // the browser.
                String displayNameHtml = String.Format(@"<a href=""#"" class=""ViewWhoSignedSigLink"" onclick=""javascript:return OpenSignatureInfoDialog('{3}',{1},{2},'{4}','{5}');"">{0}</a> "
                    , displayName, docID, kvpair.Key, repName, allSigIDs, mode);

                idList.Add(displayNameHtml);
                nameList.Add(displayName);
            }
            // Two divs: a hidden one with the plain names and a visible one with the links. Page
            // code can switch between them through the ViewSigLinkDisable and ViewSigLinkEnable
            // classes.
            String disableHTMLFormat = "<div class=\"ViewSigLinkDisable\" style=\"display:none\"> {0} </div> <div class=\"ViewSigLinkEnable\">{1}</div>";
            String disableHTML = String.Format(disableHTMLFormat, String.Join(" , ", nameList.ToArray()), String.Join(" , ", idList.ToArray()));
            return disableHTML;
        }

        public static SignatureStatus GetSignatureStatus(LFDocumentSignature sig, LFDatabase db, bool ignoreKeyValidity)
        {
            // Defaults to comparing against the latest document version.
            return GetSignatureStatus(sig, db, ignoreKeyValidity, true);
        }

        public static SignatureStatus GetSignatureStatus(LFDocumentSignature sig, LFDatabase db, bool ignoreKeyValidity, bool compareToLatestVersion)
        {
            SignatureStatus status = new SignatureStatus();
            // The first check always includes integrity; the other two flags depend on the
            // arguments.
            int verifyFlag = (int)Signature_Verification_Flag.SVF_Verify_Integrity;
            verifyFlag |= (ignoreKeyValidity) ? (int)Signature_Verification_Flag.SVF_Ignore_Key_Validity : 0;
            verifyFlag |= compareToLatestVersion ? (int)Signature_Verification_Flag.SVF_Compare_To_Latest_Version : 0;

            bool error = false;
            Signature_Verification_Status vStatus = Signature_Verification_Status.VS_Unknown;

            try
            {
                vStatus = sig.Verify(verifyFlag);
                // Only an untrusted result is retried, this time passing the repository's
                // certificate store as the "AdditionalStore" option, so certificates kept there
                // can complete the chain.
                if (vStatus == Signature_Verification_Status.VS_Untrusted)
                {
                    Object[] oAdditionalStore = new Object[] { "AdditionalStore", db.CertificateStore };
                    vStatus = sig.VerifyEx(verifyFlag, oAdditionalStore);
                }
            }
            catch (System.Runtime.InteropServices.COMException comEx)
            {
                error = true;
                // The missing-target code is the one exception that also sets vStatus. Other
                // exceptions keep the last value assigned before the throw: VS_Unknown, or
                // VS_Untrusted if only VerifyEx threw.
                if (SignatureTargetMissingError == comEx.ErrorCode)
                {
                    vStatus = Signature_Verification_Status.VS_Invalid;
                    status.ValidationMessage = StringTable.GetString("MISSING_SIGNATURES_TARGET");
                    status.IsSignatureValid = false;
                    status.IsCertificateVerified = false;
                } 
                else 
                {
                    status.ValidationMessage = comEx.Message;
                    status.IsSignatureValid = false;
                    status.IsCertificateVerified = false;
                }
            }
            catch (Exception ex)
            {
                error = true;
                status.ValidationMessage = ex.Message;
                status.IsSignatureValid = false;
                status.IsCertificateVerified = false;
            }
            // Stored even on the error path, so callers can read the raw status code together with
            // the message.
            status.Status = (int)vStatus;

            // an error has been encountered and all necessary information has been recorded in the status object
            if (error)
            {
                return status;
            }

            WACertificateInfo certInfo = null;
            switch (vStatus)
            {
                case Signature_Verification_Status.VS_Valid:
                    status.IsSignatureValid = true;
                    status.IsCertificateVerified = true;
                    status.ValidationMessage = "";
                    break;
                case Signature_Verification_Status.VS_Invalid:
                    {
                        // The second check drops SVF_Verify_Integrity and keeps the other flags.
                        int newFlag = ignoreKeyValidity ? (int)Signature_Verification_Flag.SVF_Ignore_Key_Validity : 0;
                        newFlag |= compareToLatestVersion ? (int)Signature_Verification_Flag.SVF_Compare_To_Latest_Version : 0;
                        Signature_Verification_Status sStatus = Signature_Verification_Status.VS_Unknown;
                        try
                        {
                            sStatus = sig.Verify(newFlag);
                        }
                        catch (Exception) { }
                        // Keeps the result of the check without integrity. Valid there means only
                        // the integrity part failed, which is reported as an invalid
                        // countersignature. Invalid means the document itself changed.
                        status.StatusNonRecursive = (int)sStatus;
                        if (sStatus == Signature_Verification_Status.VS_Valid)
                        {
                            status.ValidationMessage = StringTable.GetString("COUNTERSIGN_INVALID_MESSAGE");
                        }
                        else if (sStatus == Signature_Verification_Status.VS_Invalid)
                        {
                            status.ValidationMessage = StringTable.GetString("DOCUMENT_MODIFIED_MSG");
                        }
                        else if (sStatus == Signature_Verification_Status.VS_Untrusted)
                        {
                            status.ValidationMessage = StringTable.GetString("UNTRUSTED_SIGNATURE_MSG");
                            // Reloads the certificate to add an expiry tag to the untrusted
                            // message.
                            certInfo = new WACertificateInfo(sig, db);
                            if (certInfo != null && certInfo.ExpiresOn < DateTime.Now)
                            {
                                status.ValidationMessage += string.Format(" [{0}]", StringTable.GetString("CERTIFICATE_EXPIRED"));
                            }
                        }
                        else
                        {
                            status.ValidationMessage = StringTable.GetString("UNKNOWN_ERROR_MSG");
                        }
                        status.IsSignatureValid = false;
                        status.IsCertificateVerified = false;
                    }
                    break;
                case Signature_Verification_Status.VS_Untrusted:
                    {
                        // Checks again with the same flags minus integrity; a valid result gives
                        // the countersignature message, as in the invalid case.
                        int newFlag = verifyFlag & ~((int)Signature_Verification_Flag.SVF_Verify_Integrity);
                        Signature_Verification_Status sStatus = Signature_Verification_Status.VS_Unknown;
                        try
                        {
                            sStatus = sig.Verify(newFlag);
                        }
                        catch (Exception) { }
                        if (sStatus == Signature_Verification_Status.VS_Valid)
                        {
                            status.ValidationMessage = StringTable.GetString("COUNTERSIGN_INVALID_MESSAGE");
                        }
                        else
                        {
                            // Unless key validity was ignored already, the signature is checked
                            // again with integrity and with key validity ignored.
                            if (!ignoreKeyValidity)
                            {
                                // With key validity already ignored, newFlag keeps the
                                // no-integrity flags from above; otherwise integrity comes back
                                // and key validity is ignored. Valid then means only the chain is
                                // untrusted.
                                newFlag = verifyFlag | (int)Signature_Verification_Flag.SVF_Ignore_Key_Validity;
                            }
                            Signature_Verification_Status vCertChainStatus = Signature_Verification_Status.VS_Unknown;
                            try
                            {
                                vCertChainStatus = sig.Verify(newFlag);
                            }
                            catch (Exception) { }
                            if (vCertChainStatus == Signature_Verification_Status.VS_Valid)
                            {
                                status.ValidationMessage = StringTable.GetString("UNTRUSTED_CERT_CHAIN_MSG");
                            }
                            else
                            {
                                status.ValidationMessage = StringTable.GetString("UNTRUSTED_SIGNATURE_MSG");
                            }
                        }
                        status.IsSignatureValid = false;
                        status.IsCertificateVerified = false;
                        certInfo = new WACertificateInfo(sig, db);
                        // KeySize > 0 leaves out unresolved certificates (-1), whose ExpiresOn is
                        // DateTime.MinValue, and those whose key size came back as 0.
                        if (certInfo != null && certInfo.KeySize > 0 && certInfo.ExpiresOn < DateTime.Now)
                        {
                            status.ValidationMessage += string.Format(" [{0}]", StringTable.GetString("CERTIFICATE_EXPIRED"));
                        }
                    }
                    break;
                // Any other status, VS_Unknown included, is reported as an unknown error.
                default:
                    status.IsSignatureValid = false;
                    status.IsCertificateVerified = false;
                    status.ValidationMessage = StringTable.GetString("UNKNOWN_ERROR_MSG");
                    break;
            }

            return status;
        }


        #endregion Public Functions

        #region Private Utility Functions

        private static string GetCN(string inString)
        {
            // Lazy match up to the first ", ": "CN=Signer, O=Org, C=US" gives "Signer".
            Regex regx = new Regex(@"CN=(.*?), ");
            string result = "";
            Match m = regx.Match(inString);
            if (m.Success)
            {
                result = m.Groups[1].Value;
            }
            else
            {
                // When CN is the last part there is no ", " after it, so this takes the rest of
                // the string: "O=Org, CN=Signer" gives "Signer".
                Regex regx2 = new Regex(@"CN=(.*?)$");
                Match m2 = regx2.Match(inString);
                if (m2.Success)
                {
                    result = m2.Groups[1].Value;
                }
                else
                {
                    // A string with no CN= is returned whole. A null input makes Regex.Match
                    // throw.
                    result = inString;
                }
            }
            return result;
        }

        private static string GetLastHashString(string inString)
        {
            // Null, empty or whitespace input gives an empty string.
            if (string.IsNullOrWhiteSpace(inString))
            {
                return "";
            }            

            // The greedy first group runs to the last '#': "a#b#sha256" gives "sha256". Text
            // without '#' is returned unchanged.
            Regex regx = new Regex(@"^(.*)#(.*?)$");
            string result = "";
            Match m = regx.Match(inString);
            if (m.Success)
            {
                result = m.Groups[2].Value;
            }
            else
            {
                result = inString;
            }
            return result;
        }

        #endregion Private Utility Functions


        #region Newer repository API

        /// <summary>
        /// Private, so only GetCertificateInfo can build an instance with object initializers and
        /// no certificate source.
        /// </summary>
        private WACertificateInfo()
        {
        }

        /// <summary>
        /// The signing certificate of a signature, from the repository's certificate store; a
        /// certificate the store lacks leaves everything but the thumbprint empty and IsLoaded false.
        /// </summary>
        public static WACertificateInfo GetCertificateInfo(Obnevio.RepositoryAccess.DocumentSignatureInfo sig, WARepository repo)
        {
            X509Certificate2 certificate = sig.Certificate;
            if (certificate == null)
            {
                // Only the thumbprint is set; IsLoaded keeps its default of false and the other
                // strings stay null.
                return new WACertificateInfo { Thumbprint = sig.SigningCertificateThumbprint };
            }
            // Unlike the older X509Certificate2 constructor, key size comes from the public key
            // and ProtocolName from the algorithm's friendly name.
            return new WACertificateInfo
            {
                IssuedOn = certificate.NotBefore,
                ExpiresOn = certificate.NotAfter,
                Thumbprint = certificate.Thumbprint,
                IssuedToName = GetCN(certificate.Subject),
                IssuedByName = GetCN(certificate.Issuer),
                KeySize = certificate.PublicKey.Key.KeySize,
                ProtocolName = certificate.SignatureAlgorithm.FriendlyName,
                FriendyName = certificate.FriendlyName,
                IssuedToSubject = certificate.Subject,
                IssuedByOrganization = certificate.Issuer,
                IsLoaded = true,
            };
        }

        /// <summary>
        /// Checks a signature on the newer API as GetSignatureStatus does on the older one: its
        /// value against the document (the latest version with compareToLatestVersion) and the
        /// signatures it countersigns, then its certificate's chain (unless ignoreKeyValidity),
        /// with the repository's certificate store as extra chain material. The manifests are
        /// those the caller read for the documents; the repository reads the same ones again.
        /// </summary>
        public static SignatureStatus GetSignatureStatus(Obnevio.RepositoryAccess.DocumentSignatureInfo sig, Obnevio.RepositoryAccess.DocumentManifestCollection manifests,
            WARepository repo, bool ignoreKeyValidity, bool compareToLatestVersion)
        {
            SignatureStatus status = new SignatureStatus();
            // The literal 0 converts to the flags enum, so a false argument simply leaves out that
            // flag.
            var flags = Obnevio.RepositoryAccess.SignatureVerificationFlags.CheckSignatureValue
                | (ignoreKeyValidity ? 0 : Obnevio.RepositoryAccess.SignatureVerificationFlags.CheckCertValidity)
                | (compareToLatestVersion ? Obnevio.RepositoryAccess.SignatureVerificationFlags.CompareToLatestVersion : 0);
            // Each call builds new options and reads every certificate in the repository store
            // into ExtraStore, so the two calls in the Failure case each read the store.
            Func<Obnevio.RepositoryAccess.SignatureVerificationFlags, Obnevio.RepositoryAccess.VerificationStatus> verify = f =>
            {
                var options = new Obnevio.RepositoryAccess.SignatureVerificationOptions { VerificationFlags = f };
                foreach (Obnevio.RepositoryAccess.LfX509Certificate cert in new Obnevio.RepositoryAccess.LfCertificateStore(repo.Session).GetAllCertificates())
                {
                    options.ExtraStore.Add(cert.Certificate);
                }
                return sig.Verify(options);
            };
            Obnevio.RepositoryAccess.VerificationStatus vStatus;
            try
            {
                // Only this first check is inside the try.
                vStatus = verify(flags);
            }
            catch (Exception ex)
            {
                status.ValidationMessage = ex.Message;
                // Returns with only the message set; Status is not assigned on this path.
                return status;
            }
            // A countersignature is marked invalid only through its value check, so the retry
            // below tells a changed document from a broken countersignature link.
            status.Status = (int)vStatus;
            switch (vStatus)
            {
                case Obnevio.RepositoryAccess.VerificationStatus.Success:
                    status.IsSignatureValid = true;
                    status.IsCertificateVerified = true;
                    break;
                case Obnevio.RepositoryAccess.VerificationStatus.Failure:
                    // when it holds without its value checked, the value no longer matches: the document, or a
                    // signature it countersigns, changed
                    var sStatus = verify(flags & ~Obnevio.RepositoryAccess.SignatureVerificationFlags.CheckSignatureValue);
                    // The retry runs outside the try, so an exception there reaches the caller.
                    status.StatusNonRecursive = (int)sStatus;
                    // Failure again gives UNKNOWN_ERROR_MSG. Otherwise a countersignature gets
                    // COUNTERSIGN_INVALID_MESSAGE and a plain signature gets
                    // DOCUMENT_MODIFIED_MSG.
                    status.ValidationMessage = StringTable.GetString(sStatus == Obnevio.RepositoryAccess.VerificationStatus.Failure ? "UNKNOWN_ERROR_MSG"
                        : sig.IsCounterSignature ? "COUNTERSIGN_INVALID_MESSAGE" : "DOCUMENT_MODIFIED_MSG");
                    break;
                default:
                    // the value holds but the certificate's chain does not reach a trusted root
                    status.IsSignatureValid = true;
                    status.ValidationMessage = StringTable.GetString("UNTRUSTED_CERT_CHAIN_MSG");
                    // Reads sig.Certificate directly, with no null check as GetCertificateInfo
                    // has.
                    if (sig.Certificate.NotAfter < DateTime.Now)
                    {
                        status.ValidationMessage += string.Format(" [{0}]", StringTable.GetString("CERTIFICATE_EXPIRED"));
                    }
                    break;
            }
            return status;
        }

        /// <summary>The names of the signatures this one countersigns, the most recent first, separated by commas.</summary>
        public static String GetCounterSignaturesString(Obnevio.RepositoryAccess.DocumentSignatureInfo sig, WARepository repo)
        {
            // Each target signature is named by its full certificate subject, or by UNKNOWN_SIGNER
            // when it has no certificate. The whole joined string, the fallback text included, is
            // HTML-encoded.
            return HttpUtility.HtmlEncode(string.Join(" , ", sig.TargetSignatures.OrderByDescending(s => s.Timestamp)
                .Select(s => { X509Certificate2 c = s.Certificate; return c == null ? StringTable.GetString("UNKNOWN_SIGNER") : c.Subject; })));
        }

        #endregion
    }
}
