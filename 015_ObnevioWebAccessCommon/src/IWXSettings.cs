namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Interface to access Worldox single-sign on settings.
    /// </summary>
    public interface IWXSettings
    {
        /// <summary>
        /// Single sign-on settings; the shared secret is stored in protected form, and the timeout
        /// is in minutes.
        /// </summary>
        bool Enabled { get; set; }
        string BaseUrl { get; set; }
        int TimeoutMinutes { get; set; }
        string ProtectedSharedSecret { get; set; }
        bool LoadTestEnabled { get; set; }
    }
}
