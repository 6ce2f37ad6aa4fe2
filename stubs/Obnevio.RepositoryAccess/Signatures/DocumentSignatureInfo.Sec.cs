// Stand-in for the repository client SDK: checking a signature's value against the manifest it covers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class DocumentSignatureInfo
    {
        /// <summary>
        /// Whether the stored value is the signature, by the signing certificate's key, of the
        /// manifest the signature covers: the signed version's (the document's as it is now with
        /// CompareToLatestVersion), with the countersigned signatures, which must all still be
        /// there. A signature kept without a value (made elsewhere) has nothing to check.
        /// </summary>
        private bool ValueHolds(X509Certificate2 certificate, SignatureVerificationFlags flags)
        {
            if (m_record.Value == null)
            {
                return true;
            }
            List<DocumentSignatureInfo> targets = TargetSignatures.ToList();
            if (targets.Count != m_record.Targets.Count)
            {
                return false;
            }
            var document = (DocumentInfo)Entry.GetEntryInfo(m_record.EntryId, m_session);
            DocumentSignatureInfoCollection signed = targets.Count == 0 ? null : new DocumentSignatureInfoCollection(targets);
            byte[] manifest = m_record.Version > 0 && (flags & SignatureVerificationFlags.CompareToLatestVersion) == 0
                ? document.GetVersionHistory().GetVersion(m_record.Version).GetManifest(signed)
                : document.GetManifest(signed);
            HashAlgorithmName hash = string.Equals(m_record.Method, "RSA-SHA256", StringComparison.OrdinalIgnoreCase) ? HashAlgorithmName.SHA256 : HashAlgorithmName.SHA1;
            using (RSA key = certificate.GetRSAPublicKey())
            {
                return key != null && key.VerifyData(manifest, m_record.Value, hash, RSASignaturePadding.Pkcs1);
            }
        }
    }
}
