// Stand-in for the product usage reporting client: the application and files it reports with.
using System;

namespace Obnevio.ProductEnrichmentProgram.ClientLibrary
{
    public class PEPParameters
    {
        public PEP.ApplicationCode AppCode { get; set; }
        public Version AppVersion { get; set; }
        public string dbFilePath { get; set; }
        public string submitTempFilePath { get; set; }
    }
}
