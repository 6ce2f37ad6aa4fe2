/*
 * Three wrappers each hold one generated WCF client proxy and close it through
 * Utils.CloseWcfObject when disposed, so a caller can use the proxy inside a using block. All
 * three follow the same dispose pattern: the public Dispose runs Dispose(true) and suppresses
 * finalization, and a disposed flag turns any later call into a no-op. Once disposed, the Client
 * property returns null.
 */
namespace Obnevio.LicenseManager.LMO
{
    using System;

    /// <summary>
    /// A wrapper class around the WsHttpServicesClient generated proxy
    /// </summary>
    internal class LicenseManagerClientWrapper : IDisposable
    {
        /// <summary>
        /// Set once by the constructor and cleared to null on disposal; Client exposes it directly,
        /// so callers must not keep using it after Dispose.
        /// </summary>
        private LicenseManagerService.LicenseManagerClient m_client;
        public LicenseManagerService.LicenseManagerClient Client
        {
            get { return m_client; }
        }

        internal LicenseManagerClientWrapper(LicenseManagerService.LicenseManagerClient client)
        {
            m_client = client;
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime not to finalize this object, since its proxy has already been
            // closed.
            GC.SuppressFinalize(this);
        }

        bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes a second Dispose skip the close, so the proxy is closed at most once.
            if (!this.disposed)
            {
                // Only an explicit Dispose closes the proxy; a call with false merely marks the
                // object disposed.
                if (disposing)
                {
                    Utils.CloseWcfObject(m_client);
                    m_client = null;
                }

                disposed = true;
            }
        }
    }
    /// <summary>
    /// A wrapper class around the WsHttpServicesClient generated proxy
    /// </summary>
    internal class LicenseManager2ClientWrapper : IDisposable
    {
        private LicenseManagerService.LicenseManager2Client m_client;
        public LicenseManagerService.LicenseManager2Client Client
        {
            get { return m_client; }
        }

        internal LicenseManager2ClientWrapper(LicenseManagerService.LicenseManager2Client client)
        {
            m_client = client;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    Utils.CloseWcfObject(m_client);
                    m_client = null;
                }

                disposed = true;
            }
        }
    }

    /// <summary>
    /// A wrapper class around the WsHttpServicesClient generated proxy
    /// </summary>
    internal class LFSecurityTokenServiceClientWrapper : IDisposable
    {
        private LicenseManagerSTS.LFSecurityTokenServiceClient m_client;
        public LicenseManagerSTS.LFSecurityTokenServiceClient Client
        {
            get { return m_client; }
        }

        internal LFSecurityTokenServiceClientWrapper(LicenseManagerSTS.LFSecurityTokenServiceClient client)
        {
            m_client = client;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    Utils.CloseWcfObject(m_client);
                    m_client = null;
                }

                disposed = true;
            }
        }
    }
}
