namespace Obnevio.LicenseManager.LMO.DirectoryServices {
    
   /// <summary>
   /// Constant attributes for query Auth API Issue Token based on ASP.Net Version
   /// </summary>
   public class AuthAPIIssueTokenAttributes {
        /// <summary>
        /// Verbatim string, so the backslashes are literal key separators. No hive is included, so
        /// the caller chooses it.
        /// </summary>
        public const string registryPath = @"Software\Obnevio\LicenseManager";
        /// <summary>
        /// Value name read under registryPath.
        /// </summary>
        public const string parameterName = "UseAuthAPIIssueToken";
    }
}
