namespace Obnevio.WebAccess.Common.Util
{
    /// <summary>
    /// The browser-side programs the web app offers to install (PluginUtil gives their installers
    /// and versions).
    /// </summary>
    public enum Plugin
    {
        OfficePlugin,
        Scanning,
        ScanningService,
        Webtools,
        Signing,
    }

    /// <summary>Where a plugin's version (and installer) comes from: this server's files, or the cloud's content network (S3).</summary>
    public enum PluginSource
    {
        Local,
        S3,
    }
}
