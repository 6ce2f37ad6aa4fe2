namespace Obnevio.WebAccess.Common
{
    /// <summary>The watermarks the web app puts on page images and exports.</summary>
    public static class WatermarkSpecHelper
    {
        /// <summary>
        /// Whether pages carry the demonstration watermark: the web app runs on a demonstration
        /// licence. Throws LicenseException when there is no valid licence.
        /// </summary>
        public static bool HasDemoLicense(LFSO91Lib.LFDatabase db)
        {
            return License.GetLicense().IsDemo;
        }
    }
}
