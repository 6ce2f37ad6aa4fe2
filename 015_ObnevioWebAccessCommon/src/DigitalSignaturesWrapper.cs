using System;
using System.Collections.Generic;
using System.Web.SessionState;
using System.Web;
using System.Diagnostics;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.Metadata;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// DigitalSignaturesWrapper wraps around the document signature collection from the server.
    /// </summary>
    public class DigitalSignaturesWrapper : MetadataSectionWrapper
    {
        /// <summary> Signature data to send back to client for each signature.
        /// Information from document signature collection.
        /// </summary>
        private List<DigitalSignatureInfo> m_signatureData;
        /// <summary>Count of number of times this wrapper was used.
        /// </summary>
        private int m_Count;

        private WebAccessSession m_waSession;

        private HttpSessionState m_Session;

        /// <summary>
        ///  Flag to turn on or off solving for only the latest signatures.
        ///  Default is false.
        /// </summary>
        public bool ShowLatestSigsOnly { get; set; }

        public DigitalSignaturesWrapper(System.Web.SessionState.HttpSessionState session)
            : this(DateTime.MinValue, false, session)
        {
        }

        public DigitalSignaturesWrapper(DateTime lastRead, bool showLatestOnly, System.Web.SessionState.HttpSessionState session)
            : base(lastRead)
        {
            this.ShowLatestSigsOnly = showLatestOnly;
            this.m_signatureData = new List<DigitalSignatureInfo>();
            this.m_Count = 0;
            this.m_waSession = WebAccessSession.GetSessionObject(session);
            m_Session = session;
        }

        /// <summary>
        /// Only documents changed after the last read are summarized and counted, so a null or
        /// unchanged entry leaves m_entryCount as it was and AddResult then adds nothing.
        /// </summary>
        public override void Process(object entry)
        {
            LFSO91Lib.LFDocument doc = entry as LFSO91Lib.LFDocument;
            if ((doc != null) && (doc.LastChanged > this.m_lastRead))
            {
                this.SummarizeSignaturesData(doc, this.ShowLatestSigsOnly);
                base.Process(entry);
            }
        }


        public override void AddResult(PartialMetadataInfo info)
        {
            // Signatures are reported only when exactly one document was processed. A multi-entry
            // selection gets no signature section.
            if (this.m_entryCount == 1)
            {
                info.Set(MetadataSectionFlags.DigitalSignatures, this.SignatureData);
                HttpSessionState sess = info.GetSession();
                WebAccessSession waSession = WebAccessSession.GetSessionObject(sess);
                if (waSession != null)
                {
                    // The session's signature image cache is written under its shared lock,
                    // because other requests on the same session can touch it at the same time.
                    lock (waSession.SignatureImageLock)
                    {
                        foreach (var sig in this.SignatureData)
                        {
                            waSession.AddCachedSignatureImage(sig.signatureID, sig.Get_SignatureImage());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Analyze the signatures from the specified version of the document. Signature
        /// data will be added to this.m_signatureData
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="version"></param>
        public void SummarizeSignaturesData(LFSO91Lib.LFDocument doc, int version)
        {
            // Gathers every signature first, then keeps only those for the requested version. For
            // example, signatures on versions 1, 2, 2 with version 2 requested leaves two entries.
            SummarizeSignaturesData(doc, false);
            this.m_signatureData.RemoveAll(x => x.documentVersion != version);
            // The entry count is forced to 1 so that AddResult still publishes the filtered list,
            // even when Process was never called.
            this.m_entryCount = 1;
        }


        /// <summary>
        /// Fills m_signatureData with one entry per signature on the document, newest first. It may
        /// run only once per wrapper, and passing true for the flag throws.
        /// </summary>
        public void  SummarizeSignaturesData(LFSO91Lib.LFDocument doc, bool showLatestSigsOnly)
        {
            if (showLatestSigsOnly)
            {
                throw new ArgumentException("showLatestSigsOnly parameter, true value not supported.");
            }

            // do an equality check because we are worried something has gone weird if this count is > 0.  We dont want to overwrite the object and mess up the bytes for the guids
            if (m_Count > 0)
            {
                // A second call on the same wrapper keeps the list it already holds, so callers see
                // neither duplicates nor an emptied list.
                return;
            }

            Stopwatch getSigsWatch = new Stopwatch();
            Stopwatch getSigNamesWatch = new Stopwatch();
            Stopwatch getSigIdsWatch = new Stopwatch();
            Stopwatch getCounterSigNamesWatch = new Stopwatch();
            Stopwatch getCounterSigSignedByNamesWatch = new Stopwatch();
            Stopwatch getEffectiveRightsWatch = new Stopwatch();
            Stopwatch getGetCertWatch = new Stopwatch();
            Stopwatch getTotalWatch = new Stopwatch();

            getTotalWatch.Start();

            // get signature fields
            getSigsWatch.Start();
            LFSO91Lib.LFDocumentSignatureCollection sigs = doc.GetSignatures(
                LFSO91Lib.Document_Signature_Property.Image |         // we are going to replace this later, in the SignatureImageHandler, so it is currently redundant but we want to test that that server supports getting images
                LFSO91Lib.Document_Signature_Property.SignatureId | 
                LFSO91Lib.Document_Signature_Property.SignerSid |
                LFSO91Lib.Document_Signature_Property.ReasonId | 
                LFSO91Lib.Document_Signature_Property.CustomReason | 
                LFSO91Lib.Document_Signature_Property.Timestamp |
                LFSO91Lib.Document_Signature_Property.Comments |
                LFSO91Lib.Document_Signature_Property.DocumentVersion |
                LFSO91Lib.Document_Signature_Property.SigningCertSubject |
                LFSO91Lib.Document_Signature_Property.SigningCertIssuer |
                LFSO91Lib.Document_Signature_Property.SigningCertThumbprint
                );
            

            getSigsWatch.Stop();

            // Get the lists of counter signatures (who signed us) and timestamps (the signatures who we signed).
            getGetCertWatch.Start();

            // get this early, it is needed for SignatureUtil.GetCounterSigNames and SignatureUtil.GetCounterSigIds and the counter signed by analogs
            Dictionary<int, List<int>> counterStampsSigIdToTimeIdMap = new Dictionary<int, List<int>>();
            Dictionary<int, List<int>> counterStampsSigIdToSignedBySigIdMap = new Dictionary<int, List<int>>();
            Dictionary<int, string> signerErrors = new Dictionary<int, string>();

            // Builds both counter-signature maps and collects per-signer errors. This must run
            // before the loop, because the name and id lookups below read these maps.
            SignatureUtil.GetDocCounterSigLists(this.m_waSession, doc, sigs, signerErrors, counterStampsSigIdToTimeIdMap, counterStampsSigIdToSignedBySigIdMap);
        
            getGetCertWatch.Stop();


            LFSO91Lib.LFDatabase db = doc.Database;

            // store if the user has the can clear signatures right
            LFSO91Lib.LFConnection connection = db.CurrentConnection;
            // Clearing signatures needs the feature right. Without the override right below, it is
            // also limited to the document owner or the signer.
            bool clearSigRight = connection.get_HasFeatureRight(LFSO91Lib.Feature_Right.ClearSignatures);

            string docOwnerSid = doc.OwnerSID;
            
            string trusteeSid = connection.Trustee.SID;

            // check for override clear signatures right
            bool overrideClearSigRight = doc.EffectiveRights.get_HasRight(LFSO91Lib.Access_Right.OverrideLimitedSecurity);

            // The signature collection is indexed from 1, not 0.
            for (int i = 1; i <= sigs.Count; i++)
            {
                // this seems redundant, but we are saving a lot of memory across the relatively small number of signatures
                DigitalSignatureInfo ds = new DigitalSignatureInfo();

                LFSO91Lib.LFDocumentSignature sig = sigs[i];

                ds.hasImage = (sig.Image == null || sig.Image.Length == 0) ? false : true;

                // copy the signature image into the separate image cache
                if (ds.hasImage)
                {
                    // The image bytes are copied into a new buffer so that the cached image does
                    // not share storage with the signature object.
                    byte[] imgdata = new byte[sig.Image.Length];
                    Buffer.BlockCopy(sig.Image, 0, imgdata, 0, sig.Image.Length);

                    ds.Set_SignatureImage(imgdata);
                }

                // Comments come from users and are HTML-encoded because the client renders them.
                ds.comments = HttpUtility.HtmlEncode(sig.Comments);
                ds.signatureID = sig.SignatureID;
                ds.signerID = sig.SignerSID;

                DateTime ts = sig.Timestamp;


                // is serialized as a string anyway, we can afford the CPU to convert it to date here
                ds.timestamp = ts;

                ds.timestampString = DateTimeUtil.GetShortDateLongTimeString(ts, this.m_Session);

                // This is the fallback name. It is replaced by the certificate subject whenever
                // that subject is non-empty.
                ds.signerName = Obnevio.WebAccess.Resources.StringTable.GetString("UNKNOWN_SIGNER");

                ds.documentVersion = sig.DocumentVersion;
                ds.certThumb = sig.SigningCertificateThumbprint;

                // Every signature is marked latest, since the latest-only mode is rejected above.
                ds.isLatestSig = true;

                bool canDeleteCurrentSig = clearSigRight;
                if (clearSigRight && !overrideClearSigRight)
                {
                    canDeleteCurrentSig = false;
                    // Trustee and owner SIDs are compared without regard to case.
                    canDeleteCurrentSig = canDeleteCurrentSig || (string.Equals(docOwnerSid, trusteeSid, StringComparison.InvariantCultureIgnoreCase));
                    canDeleteCurrentSig = canDeleteCurrentSig || (string.Equals(sig.SignerSID, trusteeSid, StringComparison.InvariantCultureIgnoreCase));
                }
                ds.canDelete = canDeleteCurrentSig;

                if (sig != null)
                {
                    // use HttpUtility.HtmlEncode to prevent XSS from a malicious counter signature
                    if (sig.SigningCertificateSubject != null && sig.SigningCertificateSubject.Length > 0)
                        ds.signerName = HttpUtility.HtmlEncode(sig.SigningCertificateSubject);
                }

                getSigNamesWatch.Start();
                // Names are joined with " , " and ids with "_". The client splits the ids on that
                // same character.
                string counterSigNames = string.Join(" , ", SignatureUtil.GetSignatureNames(sig, db, sig.SignatureID, counterStampsSigIdToTimeIdMap, signerErrors).ToArray());
                string counterSigIds = string.Join("_", SignatureUtil.GetSignatureIds(sig, db, sig.SignatureID, counterStampsSigIdToTimeIdMap, signerErrors).ToArray());
                ds.counterSigNames = counterSigNames;
                ds.counterSigIds = counterSigIds;
                getSigNamesWatch.Stop();

                getSigIdsWatch.Start();
                // This repeats the lookup against the signed-by map, so each signature lists both
                // directions of its counter-signatures.
                string counterSignedByNames = string.Join(" , ", SignatureUtil.GetSignatureNames(sig, db, sig.SignatureID, counterStampsSigIdToSignedBySigIdMap, signerErrors).ToArray());
                string counterSignedByIds = string.Join("_", SignatureUtil.GetSignatureIds(sig, db, sig.SignatureID, counterStampsSigIdToSignedBySigIdMap, signerErrors).ToArray());
                getSigIdsWatch.Stop();

                ds.counterSignedByNames = counterSignedByNames;
                ds.counterSignedByIds = counterSignedByIds;

                this.m_signatureData.Add(ds);          
            }

            // sort the sigs so the latest appears first
            this.m_signatureData.Sort(delegate(DigitalSignatureInfo x, DigitalSignatureInfo y)
            {
                // Arguments are reversed (y before x) so the sort runs by descending timestamp,
                // putting the newest signature first.
                return y.timestamp.CompareTo(x.timestamp);
            }
            );

            // Debug timings. Some of these stopwatches are never started, so they always log 0.
            List<long> diag_numbers = new List<long>();
            diag_numbers.Add(getSigsWatch.ElapsedMilliseconds);
            diag_numbers.Add(getGetCertWatch.ElapsedMilliseconds);
            diag_numbers.Add(getSigNamesWatch.ElapsedMilliseconds);
            diag_numbers.Add(getCounterSigNamesWatch.ElapsedMilliseconds);
            diag_numbers.Add(getCounterSigSignedByNamesWatch.ElapsedMilliseconds);
            diag_numbers.Add(getEffectiveRightsWatch.ElapsedMilliseconds);

            List<String> diag_numbers_str = diag_numbers.ConvertAll<String>(delegate(long i) { return i.ToString(); });

            string diag_output = String.Format("SummarizeSignaturesData {0}", String.Join(",", diag_numbers_str.ToArray()));
            Logger.LogMessage(Logger.LogLevel.Debug, diag_output);

            // increment the number of times this has been called.
            this.m_Count++;
        }


        /// <summary>
        ///  read-only property of a deep copy 
        /// </summary>
        public DigitalSignatureInfo[] SignatureData
        {
            get
            {
                // Returns a new array, so callers cannot change the internal list. The elements
                // themselves are still shared.
                return this.m_signatureData.ToArray();
            }
        }


    }
}
