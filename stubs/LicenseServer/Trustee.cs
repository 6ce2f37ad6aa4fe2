// Stand-in for the licence/directory server: a user or group of its directory.
using System.Collections.Generic;

namespace LicenseServer
{
    public class Trustee
    {
        public int ID { get; set; }
        public string SIDString { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Password { get; set; }
        public int Flags { get; set; }
        public List<string> Members { get; set; } = new List<string>();
    }
}
