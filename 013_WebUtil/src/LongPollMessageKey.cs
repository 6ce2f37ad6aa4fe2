/*
 * Holds the fixed string keys that identify kinds of long-poll messages.
 */
namespace Web.Util
{
    public static class LongPollMessageKey
    {
        public const string ScanMessage = "ScanMessage";
        public const string SignMessage = "SignMessage";
        public const string MetadataService = "MetadataService";
        public const string OfficePluginMessage = "OfficePluginMessage";
        /// <summary>
        /// The value is SessionShutdown, without the Message suffix the name carries.
        /// </summary>
        public const string SessionShutdownMessage = "SessionShutdown";
    }
}
