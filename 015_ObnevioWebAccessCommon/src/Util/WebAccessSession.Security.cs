using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class WebAccessSession
    {
        /// <summary>The web app sessions alive in this process.</summary>
        internal static IEnumerable<WebAccessSession> AllSessions
        {
            get { return s_sessions.Values; }
        }

        /// <summary>
        /// The signer of each signature of an older-API document and the signatures each one
        /// countersigns (newest first; only targets without a signature image count, as
        /// DigitalSignatureCache has it for the newer API) and is countersigned by, for SignatureUtil.
        /// </summary>
        public SignatureTargetCacheObj GetSignatureTargetCache(LFSO91Lib.LFDocument doc, LFSO91Lib.LFDocumentSignatureCollection coll)
        {
            var signers = new Dictionary<int, string>();
            var countersigned = new Dictionary<int, List<int>>();
            for (int i = 1; i <= coll.Count; i++)
            {
                LFSO91Lib.LFDocumentSignature sig = coll[i];
                signers[sig.SignatureID] = sig.SigningCertificateSubject;
                var targets = new List<int>();
                LFSO91Lib.LFDocumentSignatureCollection signed = sig.GetTargetSignatures(LFSO91Lib.Document_Signature_Property.DSP_Signature_Interleaved);
                for (int j = 1; j <= signed.Count; j++)
                {
                    LFSO91Lib.LFDocumentSignature target = signed[j];
                    if ((target.Image == null || target.Image.Length == 0) && !targets.Contains(target.SignatureID))
                    {
                        targets.Add(target.SignatureID);
                    }
                }
                targets.Sort((x, y) => y.CompareTo(x));
                countersigned[sig.SignatureID] = targets;
            }
            return new SignatureTargetCacheObj(doc.ID, doc.LastChanged, signers, countersigned, SignatureUtil.TransposeTable(countersigned, new Dictionary<int, List<int>>()));
        }
    }
}
