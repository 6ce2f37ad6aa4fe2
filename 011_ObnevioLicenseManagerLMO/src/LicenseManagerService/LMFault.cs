using System.Collections.Generic;

namespace Obnevio.LicenseManager.LMO.LicenseManagerService
{
    /// <summary>
    /// Error body of a failed request.
    /// </summary>
    public class LMFault
    {
        public int ErrorCode { get; set; }
        public string Message { get; set; }
        public Dictionary<string, string> Data { get; set; }
    }
}
