// Stand-in for the licence/directory server: one sign-in, named by its session key, with the assertions issued for it.
using System;
using System.Collections.Generic;

namespace LicenseServer
{
    public class Session
    {
        public string Key { get; set; }
        public Trustee User { get; set; }
        public bool Cancelled { get; set; }
        public int InactivityMinutes { get; set; }
        public string Assertion { get; set; }
        public DateTime NotOnOrAfter { get; set; }
        public HashSet<string> AssertionIDs { get; } = new HashSet<string>();
    }
}
