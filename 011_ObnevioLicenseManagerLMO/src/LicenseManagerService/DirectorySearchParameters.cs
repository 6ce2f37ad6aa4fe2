using System;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    public class DirectorySearchParameters
    {
        public string[] PropertiesToLoad { get; set; }
        public int RootObjectID { get; set; }
        public string RootObjectPath { get; set; }
        public int RootObjectType { get; set; }
        public string SearchFilter { get; set; }
        public int SearchScope { get; set; }
        public int SearchType { get; set; }
    }
}
