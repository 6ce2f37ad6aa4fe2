// Stand-in for the repository client SDK: a signature of a briefcase, an XML signature (XML-DSig, the signer's certificate in its KeyInfo) over the briefcase's hash, with the signer's comments and image.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Obnevio.RepositoryAccess
{
    public class BriefcaseSignature
    {
        /// <summary>The XML signature: a Signature element whose Object "briefcase" holds the briefcase's hash (BriefcaseHash, base 64).</summary>
        public byte[] Value { get; set; }
        public string Comments { get; set; }
        public byte[] Image { get; set; }
        public string ImageMimeType { get; set; }

        /// <summary>When the signature was added to the briefcase.</summary>
        public DateTime Timestamp { get; set; }

        /// <summary>The hash of the briefcase the signature was read from or added to.</summary>
        internal byte[] BriefcaseHash { get; set; }

        /// <summary>The certificates of the signature's KeyInfo, the signer's first.</summary>
        public X509Certificate2Collection Certificates
        {
            get
            {
                var certificates = new X509Certificate2Collection();
                SignedXml signed = Load();
                if (signed != null && signed.KeyInfo != null)
                {
                    foreach (KeyInfoX509Data data in signed.KeyInfo.OfType<KeyInfoX509Data>())
                    {
                        foreach (X509Certificate certificate in data.Certificates)
                            certificates.Add(new X509Certificate2(certificate));
                    }
                }
                return certificates;
            }
        }

        /// <summary>The subject of the signer's certificate (null without one).</summary>
        public string Signer
        {
            get
            {
                X509Certificate2Collection certificates = Certificates;
                return certificates.Count == 0 ? null : certificates[0].Subject;
            }
        }

        /// <summary>
        /// Checks the signature: its value must be the signer's signature and the hash it holds the
        /// briefcase's (Failure otherwise); with CheckCertValidity or DigestCertificateValidation
        /// the signer's certificate chain must also build to a trusted root, with the signature's
        /// other certificates as chain material (SignCertRootNotFound when the root is missing or
        /// untrusted, Failure for other chain faults).
        /// </summary>
        public VerificationStatus Verify(SignatureVerificationFlags flags)
        {
            SignedXml signed = Load();
            X509Certificate2Collection certificates = Certificates;
            if (signed == null || certificates.Count == 0 || BriefcaseHash == null)
                return VerificationStatus.Failure;
            XmlElement hash = signed.Signature.ObjectList.OfType<DataObject>().Where(o => o.Id == "briefcase")
                .SelectMany(o => o.Data.OfType<XmlElement>()).FirstOrDefault(e => e.LocalName == "BriefcaseHash");
            if (!signed.CheckSignature(certificates[0], true) || hash == null || hash.InnerText.Trim() != Convert.ToBase64String(BriefcaseHash))
                return VerificationStatus.Failure;
            if ((flags & (SignatureVerificationFlags.CheckCertValidity | SignatureVerificationFlags.DigestCertificateValidation)) == 0)
                return VerificationStatus.Success;
            using (X509Chain chain = new X509Chain())
            {
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.ExtraStore.AddRange(certificates);
                if (chain.Build(certificates[0]))
                    return VerificationStatus.Success;
                bool rootMissing = chain.ChainStatus.Any(s => s.Status == X509ChainStatusFlags.UntrustedRoot || s.Status == X509ChainStatusFlags.PartialChain);
                return rootMissing ? VerificationStatus.SignCertRootNotFound : VerificationStatus.Failure;
            }
        }

        /// <summary>The XML signature of Value, or null when it is none.</summary>
        private SignedXml Load()
        {
            if (Value == null || Value.Length == 0)
                return null;
            try
            {
                var document = new XmlDocument { PreserveWhitespace = true };
                using (var stream = new System.IO.MemoryStream(Value))
                    document.Load(stream);
                var signed = new SignedXml(document);
                signed.LoadXml(document.DocumentElement);
                return signed;
            }
            catch (Exception ex) when (ex is XmlException || ex is System.Security.Cryptography.CryptographicException)
            {
                return null;
            }
        }
    }
}
