/*
 * Declares certificate upkeep keyed by thumbprint: list, look up, import from bytes with a
 * password and a trustee, remove several at once, export as bytes, and read the subject.
 */
using System;

using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common.Management
{
    public interface ICertificateManagement
    {
        WebCertificateManagement[] GetCertificateManagements();

        WebCertificateManagement GetCertificateByThumbprint(String thumbprint);

        void CreateCertificate(byte[] bytes, String pwd, String AssociatedTrustee);

        void RemoveCertificates(String[] thumbprintList);

        byte[] ExportCertificate(string thumbprint);

        string GetSubject(string thumbprint);
    }
}
