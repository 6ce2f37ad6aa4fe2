using System;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Feature names compared against the license; the strings must match the licensed names
    /// exactly.
    /// </summary>
    [Serializable()]
    public class FEATURE
    {
        public static string FEATURE_STARTERAUDITTRAIL = "Starter Audit Trail"; // this information is also used in LA.
        public static string FEATURE_AUDITTRAIL = "Standard Audit Trail"; // this information is also used in LA.
        public static string FEATURE_ADVANCEDAUDITTRAIL = "Advanced Audit Trail"; // this information is also used in LA.
        public static string FEATURE_WATERMARK = "Watermark"; // this information is also used in LA.
        public static string FEATURE_MAPI = "Mapi"; // this information is also used in LA.
        public static string FEATURE_DONGLE = "Dongle"; // this information is also used in LA.
        public static string FEATURE_DEMO = "Demo"; // this information is also used in LA.
        public static string FEATURE_RECORDS_MANAGEMENT = "Records Management";
        public static string FEATURE_DIGITAL_SIGNATURE = "Digital Signature";
        /// <summary>
        /// The license is checked under this name while the UI shows DocuSign.
        /// </summary>
        public static string FEATURE_LASERAPP_INTEGRATION = "LaserApp"; // Check for LaserApp feature, but display DocuSign in UI
        public static string FEATURE_DOCUSIGN_INTEGRATION = "DocuSign";
    }
}
