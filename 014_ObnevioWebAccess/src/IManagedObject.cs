using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess
{
    /// <summary>
    /// Scan messages
    /// </summary>
    public static class ScanMessage
    {
        /// <summary>
        /// Event dispatched when scanning disconnects
        /// </summary>
        public const string ScanDisconnect = "ScanDisconnect";

        /// <summary>
        /// Event dispatched when contents of the working folder is modified
        /// </summary>
        public const string ContentsModified = "ContentsModified";

        /// <summary>
        ///  Event dispatched as a heartbeats to signal
        /// </summary>
        public const string KeepAlive = "KeepAlive";

        /// <summary>
        /// Event dispatched when the addin starts a new page.
        /// </summary>
        public const string NewPage = "NewPage";
    } // ScanMessage

    /// <summary>
    /// These feature rights mirror the DataStructures.FeatureRight enum
    /// but are meant to abstract the consumption of BP features rights 
    /// </summary>
    public enum Legacy_Feature_Right
    {
        /// <summary>
        /// The numbering has gaps (7, 8 and 12 are unused), so values must not be treated as
        /// consecutive.
        /// </summary>
        FEATURE_RIGHT_SCAN = 1,
        FEATURE_RIGHT_EXPORT = 2,
        FEATURE_RIGHT_PRINT = 3,
        FEATURE_RIGHT_SEARCH = 4,
        FEATURE_RIGHT_DELETE = 5,
        FEATURE_RIGHT_IMPORT = 6,
        FEATURE_RIGHT_MOVE = 9,
        FEATURE_RIGHT_PROCESS = 10,
        FEATURE_RIGHT_EDIT = 11,
        FEATURE_RIGHT_MIGRATE = 13,
        FEATURE_RIGHT_GETINFO = 14,
        FEATURE_RIGHT_APPLY_WATERMARKS = 15,
        FEATURE_RIGHT_ALL = 16,
    } // Legacy_Feature_Right
} // Obnevio.WebAccess
