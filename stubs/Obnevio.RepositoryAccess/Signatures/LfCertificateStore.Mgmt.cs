// Stand-in for the repository client SDK: adding certificates to the repository's store (with the trustee they belong to) and removing them.
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class LfCertificateStore
    {
        /// <summary>Adds the certificate (its public part); an existing one of the same thumbprint is replaced when overwrite is set, else refused with error 9002 (as the signing callers expect). Needs the certificate privilege.</summary>
        public void AddCertificate(X509Certificate2 certificate, SecurityIdentifier associatedSid, bool overwrite)
        {
            Session s = m_session;
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.CertificateAdmin) == 0)
                    throw new AccessDeniedException("Adding certificates needs the certificate privilege.");
                CertificateRecord existing = data.Certificates.FirstOrDefault(x => string.Equals(x.Thumbprint, certificate.Thumbprint, StringComparison.OrdinalIgnoreCase));
                if (existing != null && !overwrite)
                    throw new ObnevioRepositoryException("Certificate " + certificate.Thumbprint + " is already in the store.", 9002);
                if (existing != null)
                    data.Certificates.Remove(existing);
                data.Certificates.Add(new CertificateRecord { Thumbprint = certificate.Thumbprint, RawData = certificate.RawData });
                if (associatedSid != null)
                    data.CertificateTrustees[certificate.Thumbprint.ToUpperInvariant()] = associatedSid.Value;
                else
                    data.CertificateTrustees.Remove(certificate.Thumbprint.ToUpperInvariant());
            });
        }

        internal static SecurityIdentifier AssociatedSidOf(StoreData data, string thumbprint)
        {
            string sid;
            return data.CertificateTrustees.TryGetValue((thumbprint ?? "").ToUpperInvariant(), out sid) ? new SecurityIdentifier(sid) : null;
        }

        public void RemoveCertificate(string thumbprint)
        {
            Session s = m_session;
            s.Store.Write(data =>
            {
                if ((Security.PrivilegesOf(data, s.GetSids(data)) & (int)Privileges.CertificateAdmin) == 0)
                    throw new AccessDeniedException("Removing certificates needs the certificate privilege.");
                if (data.Certificates.RemoveAll(x => string.Equals(x.Thumbprint, thumbprint, StringComparison.OrdinalIgnoreCase)) == 0)
                    throw new ObjectNotFoundException("Certificate " + thumbprint + " not found.");
                data.CertificateTrustees.Remove(thumbprint.ToUpperInvariant());
            });
        }
    }
}
