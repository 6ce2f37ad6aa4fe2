namespace Obnevio.WebAccess.WebStorage
{
    /// <summary>
    /// The persistent web storage's (DynamoDB) tables and its session upkeep, which the web app's
    /// timers run in that mode.
    /// </summary>
    public static partial class WebStorageUtil
    {
        /// <summary>The table's name in the database: the application's name, then the table's.</summary>
        public static string GetRawTableName(WebStorageTable table)
        {
            string application = GetDynamoDBConfigSettings().Application;
            return string.IsNullOrEmpty(application) ? table.ToString() : application + "_" + table;
        }

        /// <summary>Moves the sessions that timed out to the expired sessions, signing their connections out.</summary>
        public static void ExpireSessions()
        {
            DynamoDBBase.ExpireSessions();
        }

        /// <summary>Deletes the stored data of sessions that expired (a share of it each run).</summary>
        public static void CleanupExpiredSessions()
        {
            DynamoDBBase.CleanupExpiredSessions(true);
        }

        /// <summary>Renews the expiry of the sessions that were in use since the last run.</summary>
        public static void UpdateSessionTimeouts()
        {
            DynamoDBBase.UpdateSessionTimeouts();
        }
    }
}
