using System;
using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class DirectorySearchResult
    {
        public Dictionary<string, byte[][]> BinaryProperties { get; set; }
        public int ID { get; set; }
        public Dictionary<string, string[]> StringProperties { get; set; }
        public int Type { get; set; }
        public string Path { get; set; }
    }
}
