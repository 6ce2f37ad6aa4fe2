using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class MailServer
    {
        public int Flags { get; set; }
        public string Host { get; set; }
        public int ID { get; set; }
        public string Name { get; set; }
        public int Port { get; set; }
        public string Sender { get; set; }
        public string Username { get; set; }
    }
}
