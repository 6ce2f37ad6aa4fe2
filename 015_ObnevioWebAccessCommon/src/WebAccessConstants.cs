namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Fixed texts of the web app.
    /// </summary>
    public static class WebAccessConstants
    {
        /// <summary>
        /// The account shown for data migration operations (copy, move, register), which run
        /// under no user session.
        /// </summary>
        public const string DATA_MIGRATION_ASSISTANT_USER_TEXT = "Data Migration Assistant";
    }
}
