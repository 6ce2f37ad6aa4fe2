/*
 * Serializable view of one certificate: thumbprint, subject, issuer, validity as WebDateTime, id
 * and associated trustee. KeySize is nullable, so it may be absent.
 */
using System;

namespace Obnevio.WebAccess.Common.Management
{
    [Serializable()]
    public class WebCertificateManagement
    {
        public string Thumbprint;
        public string Subject;
        public int? KeySize;
        public string IssuedBy;
        public WebDateTime ValidFrom;
        public WebDateTime ValidTo;
        public string ID;
        public string AssociatedTrustee;
        // Hash Algorithm + Algorithm
        // e.g. sha1RSA
        public string SignatureAlgorithm;
    }
}
