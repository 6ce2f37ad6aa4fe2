// Stand-in for the repository client SDK: the general repository options of the management page, kept in the store's settings.json and written by Save.
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public partial class RepositoryOptions
    {
        private string GetText(string key, string fallback)
        {
            string v;
            return m_changes.TryGetValue(key, out v) ? v : Text(key, fallback);
        }

        private bool GetFlag(string key, bool fallback)
        {
            return string.Equals(GetText(key, fallback ? "true" : "false"), "true", StringComparison.OrdinalIgnoreCase);
        }

        private void SetFlag(string key, bool value)
        {
            m_changes[key] = value ? "true" : "false";
        }

        public int NumberOfWipePasses { get { return Get("NumberOfWipePasses", 0); } set { Set("NumberOfWipePasses", value); } }
        public int ConflictNumberWidth { get { return Get("ConflictNumberWidth", 1); } set { Set("ConflictNumberWidth", value); } }
        public bool SaveStickyNoteHistory { get { return GetFlag("SaveStickyNoteHistory", false); } set { SetFlag("SaveStickyNoteHistory", value); } }
        public string SearchCollationRule { get { return GetText("SearchCollationRule", ""); } set { m_changes["SearchCollationRule"] = value ?? ""; } }
        public bool BackgroundThumbnailGenerator { get { return GetFlag("BackgroundThumbnailGenerator", false); } set { SetFlag("BackgroundThumbnailGenerator", value); } }
        /// <summary>The owner of new entries; empty for their creator.</summary>
        public string DefaultEntryOwnerSid { get { return GetText("DefaultEntryOwnerSid", ""); } set { m_changes["DefaultEntryOwnerSid"] = value ?? ""; } }
        public int IdleLogoutMinutes { get { return Get("IdleLogoutMinutes", 0); } set { Set("IdleLogoutMinutes", value); } }
        public bool DisplayLastLogin { get { return GetFlag("DisplayLastLogin", false); } set { SetFlag("DisplayLastLogin", value); } }
        public bool RequireUniqueSeriesCode { get { return GetFlag("RequireUniqueSeriesCode", false); } set { SetFlag("RequireUniqueSeriesCode", value); } }
        public bool RetentionOutsideRecordSeriesDisabled { get { return GetFlag("RetentionOutsideRecordSeriesDisabled", false); } set { SetFlag("RetentionOutsideRecordSeriesDisabled", value); } }
        public bool AllowModifyPageMetadataWhenClosed { get { return GetFlag("AllowModifyPageMetadataWhenClosed", false); } set { SetFlag("AllowModifyPageMetadataWhenClosed", value); } }
        public bool AllowModifyPropMetadataWhenClosed { get { return GetFlag("AllowModifyPropMetadataWhenClosed", false); } set { SetFlag("AllowModifyPropMetadataWhenClosed", value); } }
        public bool VersionTrackingDisabled { get { return GetFlag("VersionTrackingDisabled", false); } set { SetFlag("VersionTrackingDisabled", value); } }
        /// <summary>Days deleted entries stay in the recycle bin; 0 keeps them until purged.</summary>
        public int RecycleBinRetentionDays { get { return Get("RecycleBinRetentionDays", 0); } set { Set("RecycleBinRetentionDays", value); } }
        /// <summary>Days audit data is kept; -1 keeps it for good.</summary>
        public int AuditDataRetentionPeriod { get { return Get("AuditDataRetentionPeriod", -1); } set { Set("AuditDataRetentionPeriod", value); } }
        public string Language { get { return GetText("Language", ""); } set { m_changes["Language"] = value ?? ""; } }

        /// <summary>An option by name; null when it is not set.</summary>
        public static string GetOption(string name, ISession session)
        {
            return new RepositoryOptions(session)[name];
        }

        /// <summary>Sets one option at once; needs the configuration privilege.</summary>
        public static void SetOption(string name, string value, ISession session)
        {
            Session s = Entries.Of(session);
            if (!s.HasAnyPrivileges(Privileges.ConfigurationAdmin | Privileges.Administrator))
                throw new AccessDeniedException("Changing the repository options needs the configuration privilege.");
            s.Store.WriteSettings(new Dictionary<string, string> { { name, value ?? "" } });
        }
    }
}
