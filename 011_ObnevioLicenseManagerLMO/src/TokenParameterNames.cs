using System;
using System.Xml.Serialization;

namespace Obnevio.LicenseManager.LMO
{
    /// <summary>
    /// Class containing the context item names for token parameter names
    /// </summary>
    public static class TokenParameterNames
    {
        /// <summary>
        /// Name of the client IP to set as the source IP in the token
        /// </summary>
        public static String SourceIP = "SourceIP";
    }
}
