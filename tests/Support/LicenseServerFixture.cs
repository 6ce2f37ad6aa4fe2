using System;
using System.IO;

namespace Obnevio.Tests.Support
{
    /// <summary>
    /// Runs the licence/directory stand-in (stubs/LicenseServer) with its seed directory for the
    /// tests of one class: realm "Obnevio", users admin/admin-pass, jsmith/smith-pass and the
    /// application account service, groups Staff and Administrators.
    /// </summary>
    public class LicenseServerFixture : IDisposable
    {
        public const string Realm = "Obnevio";

        private readonly ServerProcess m_Server;

        /// <summary>The server's address as the client library takes it ("host:port").</summary>
        public string Address => "127.0.0.1:" + m_Server.Port;

        public LicenseServerFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenseServer.exe");
            m_Server = new ServerProcess("mono", port => "\"" + exe + "\" --port " + port);
        }

        public void Dispose()
        {
            m_Server.Dispose();
        }
    }
}
