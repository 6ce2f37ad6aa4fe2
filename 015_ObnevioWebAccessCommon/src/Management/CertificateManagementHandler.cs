/*
 * Turns the repository's certificate store into web objects and back: listing and single lookups
 * build WebCertificateManagement records with HTML-encoded names, locale-formatted validity dates
 * and a key size that may be null, while import, export and removal go straight to the store.
 * Every method opens a new LfCertificateStore on the session of the repository passed to the
 * constructor, so no store state is kept between calls.
 */
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Resources;
using System;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Web;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Provides functions to interact with certificates.
    /// </summary>
    internal class CertificateManagementHandler : ICertificateManagement
    {
        /// <summary>
        /// Repository whose Session backs each store this handler opens and whose SessionAdapter
        /// supplies the locale for date formatting.
        /// </summary>
        public WARepository m_repo { get; private set; }

        public CertificateManagementHandler(WARepository repo)
        {
            m_repo = repo;
        }

        /// <summary>
        /// get all certificates
        /// </summary>
        /// <returns></returns>
        public WebCertificateManagement[] GetCertificateManagements()
        {
            ISessionLocale locale = m_repo.SessionAdapter.GetSessionLocale();
            List<WebCertificateManagement> list = new List<WebCertificateManagement>();

            LfCertificateStore store = new LfCertificateStore(m_repo.Session);
            // Each stored entry pairs the .NET certificate with an optional SID, which becomes the
            // associated trustee name.
            foreach (LfX509Certificate lfX509Certificate in store.GetAllCertificates())
            {
                X509Certificate2 cert = lfX509Certificate.Certificate;

                // ID keeps the thumbprint's original case while Thumbprint is lower-cased; Subject
                // and IssuedBy are HTML-encoded, and passing true to GetNameInfo reads the
                // issuer's name instead of the subject's.
                WebCertificateManagement webCertificateManagement = new WebCertificateManagement()
                {
                    ID = cert.Thumbprint,
                    Thumbprint = cert.Thumbprint.ToLower(),
                    Subject = HttpUtility.HtmlEncode(cert.GetNameInfo(X509NameType.SimpleName, false)),
                    IssuedBy = HttpUtility.HtmlEncode(cert.GetNameInfo(X509NameType.SimpleName, true)),
                    ValidFrom = new WebDateTime()
                    {
                        Ticks = cert.NotBefore.Ticks,
                        LocaleFormatedTicks = locale.Format(cert.NotBefore.ToUniversalTime(), LocaleFormat.LongDateTime)
                    },
                    ValidTo = new WebDateTime()
                    {
                        Ticks = cert.NotAfter.Ticks,
                        LocaleFormatedTicks = locale.Format(cert.NotAfter.ToUniversalTime(), LocaleFormat.LongDateTime)
                    },
                    SignatureAlgorithm = cert.SignatureAlgorithm.FriendlyName,
                    AssociatedTrustee = GetTrusteeName(lfX509Certificate.AssociatedSid)
                };
                // Reading PublicKey.Key can throw for key algorithms the framework cannot load, so
                // the key size becomes null instead of failing the whole listing.
                try
                {
                    webCertificateManagement.KeySize = cert.PublicKey.Key.KeySize;
                }
                catch
                {
                    webCertificateManagement.KeySize = null;
                }
                list.Add(webCertificateManagement);
            }

            return list.ToArray();
        }

        /// <summary>
        /// Returns an empty string for a certificate with no associated SID; otherwise the SID is
        /// resolved to a name through the repository.
        /// </summary>
        private string GetTrusteeName(SecurityIdentifier sid)
        {
            if (sid == null)
            {
                return string.Empty;
            }

            return sid.GetRealName(this.m_repo);
        }

        /// <summary>
        /// get the subject name of a certificate
        /// </summary>
        /// <param name="thumbprint"></param>
        /// <returns></returns>
        public string GetSubject(string thumbprint)
        {
            LfCertificateStore store = new LfCertificateStore(m_repo.Session);

            // Unlike the listing, the subject name is returned without HTML encoding.
            return store.GetCertificate(thumbprint).Certificate.GetNameInfo(X509NameType.SimpleName, false);
        }

        /// <summary>
        /// get specific certificate by thumbprint
        /// </summary>
        /// <param name="thumbprint"></param>
        /// <returns></returns>
        public WebCertificateManagement GetCertificateByThumbprint(string thumbprint)
        {
            ISessionLocale locale = m_repo.SessionAdapter.GetSessionLocale();

            LfCertificateStore store = new LfCertificateStore(m_repo.Session);
            LfX509Certificate lfX509Certificate = store.GetCertificate(thumbprint);
            X509Certificate2 certificate = lfX509Certificate.Certificate;
            // Builds the same shape as each item of GetCertificateManagements, so a single lookup
            // and the list agree field for field.
            WebCertificateManagement webCertificateManagement = new WebCertificateManagement()
            {
                ID = certificate.Thumbprint,
                Thumbprint = certificate.Thumbprint.ToLower(),
                Subject = HttpUtility.HtmlEncode(certificate.GetNameInfo(X509NameType.SimpleName, false)),
                IssuedBy = HttpUtility.HtmlEncode(certificate.GetNameInfo(X509NameType.SimpleName, true)),
                ValidFrom = new WebDateTime()
                {
                    Ticks = certificate.NotBefore.Ticks,
                    LocaleFormatedTicks = locale.Format(certificate.NotBefore.ToUniversalTime(), LocaleFormat.LongDateTime)
                },
                ValidTo = new WebDateTime()
                {
                    Ticks = certificate.NotAfter.Ticks,
                    LocaleFormatedTicks = locale.Format(certificate.NotAfter.ToUniversalTime(), LocaleFormat.LongDateTime)
                },
                SignatureAlgorithm = certificate.SignatureAlgorithm.FriendlyName,
                AssociatedTrustee = GetTrusteeName(lfX509Certificate.AssociatedSid)
            };
            // Same fallback as in the listing: an unreadable public key leaves KeySize null.
            try
            {
                webCertificateManagement.KeySize = certificate.PublicKey.Key.KeySize;
            }
            catch
            {
                webCertificateManagement.KeySize = null;
            }
            return webCertificateManagement;
        }

        /// <summary>
        /// add certificates to the repository
        /// </summary>
        /// <param name="bytes">the certificate in binary form</param>
        /// <param name="pwd">the password followed by four more characters</param>
        /// <param name="associatedTrustee"></param>
        public void CreateCertificate(byte[] bytes, string pwd, string associatedTrustee)
        {
            X509Certificate2 cert;
            X509Certificate2Collection collection = new X509Certificate2Collection();
            try
            {
                // With no password the bytes are read as a single certificate and added on their
                // own.
                if (string.IsNullOrEmpty(pwd))
                {
                    cert = new X509Certificate2(bytes);
                    var certStore = new LfCertificateStore(m_repo.Session);
                    certStore.AddCertificate(cert, null, true);
                }
                else
                {
                    // The last four characters of pwd are dropped before use, so "abc1234" gives
                    // the password "abc" and "1234" gives an empty one; a value shorter than four
                    // characters makes Substring throw, which ends in the catch below.
                    string pw = pwd.Substring(0, pwd.Length - 4);
                    if (string.IsNullOrEmpty(pw))
                    {
                        // An empty remaining password imports the bytes without one.
                        collection.Import(bytes);
                    }
                    else
                    {
                        // MachineKeySet places any imported private key in the machine key store
                        // rather than the current user's.
                        collection.Import(bytes, pw, X509KeyStorageFlags.MachineKeySet);
                    }
                    // Every certificate in the imported file is added, so a file carrying a chain
                    // stores each of its certificates.
                    foreach (X509Certificate2 certificate in collection)
                    {
                        var certStore = new LfCertificateStore(m_repo.Session);
                        certStore.AddCertificate(certificate, null, true);
                    }
                }
            }
            catch (Exception e)
            {
                // The original exception is only logged; callers receive a generic localized
                // certificate error.
                Logger.LogInformationalException(e);
                throw new Exception(StringTable.GetString("MANAGEMENT_ERROR_CERTIFICATE"));
            }
        }

        public byte[] ExportCertificate(string thumbprint)
        {
            LfCertificateStore store = new LfCertificateStore(m_repo.Session);
            LfX509Certificate lfX509Certificate = store.GetCertificate(thumbprint);

            // RawData is the encoded certificate alone, so the export carries no private key.
            return lfX509Certificate.Certificate.RawData;
        }

        /// <summary>
        /// remove multiple certificates
        /// </summary>
        /// <param name="thumbprintList"></param>
        public void RemoveCertificates(string[] thumbprintList)
        {
            LfCertificateStore store = new LfCertificateStore(m_repo.Session);
            // Thumbprints are removed one by one on the same store; an exception stops the loop
            // and leaves later thumbprints in place while earlier removals stay done.
            foreach (string thumbprint in thumbprintList)
            {
                store.RemoveCertificate(thumbprint);
            }
        }
    }
}
