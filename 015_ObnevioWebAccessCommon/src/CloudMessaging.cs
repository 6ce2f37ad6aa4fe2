namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The hosted service's messaging between servers: its connection string (appSettings
    /// CloudMessagingConnectionString), set at start-up.
    /// </summary>
    public static class CloudMessaging
    {
        public static string ConnectionString { get; set; }
    }
}
