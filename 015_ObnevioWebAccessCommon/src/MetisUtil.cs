namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The import engine's (Metis) settings of the web app, read at start-up from the MetisSettings
    /// element of the configuration.
    /// </summary>
    public static class MetisUtil
    {
        public static IMetisSettings Settings { get; private set; }

        public static void InitializeConfig()
        {
            Settings = Configuration.GetConfiguration().MetisSettings;
        }
    }
}
