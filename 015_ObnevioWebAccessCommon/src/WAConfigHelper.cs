namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The web app's configuration under the name its newer callers use: Configuration's members,
    /// with the settings file's configuration typed as WAConfiguration for the settings that only
    /// the file has.
    /// </summary>
    public partial class WAConfigHelper : Configuration
    {
        public static new WAConfiguration GetConfiguration()
        {
            return (WAConfiguration)Configuration.GetConfiguration();
        }

        /// <summary>The help pages that dialogs open (relative paths for GetHelpUrl).</summary>
        public static class HelpPage
        {
            public const string ERROR_DLG = "#Error%20Messages.htm";
        }
    }
}
