using Obnevio.RepositoryAccess.Common;
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Management
{
    /// <summary>
    /// Repository-wide settings edited on the options page.
    /// </summary>
    [Serializable()]
    public class WebRepositoryOption
    {
        // Indicates client has privilege to configure secure repository specific settings
        public bool HasPriConfigureSettings;

        // Should Repository overwrite same named entry in the same folder
        public bool OverWrite;

        // Repository will write 0xff to delete entry/file this many number of time
        public int NumberOfWipePasses;

        // Repository will put this number of width in conflict number, ex. 001
        public int ConflictNumberWidth;

        /// <summary>
        /// Keeps earlier versions of sticky notes when set.
        /// </summary>
        public bool SaveStickyNoteHistory;

        // How repository server will sort search result
        // Implemented using COLLATE clause
        public string SearchCollationRule;

        // Repository will generate thumbnail in the background
        public bool BackgroundThumbnailGenerator;

        // Information of new entry owner of the default entry
        public AccessControlTrusee DefaultEntryOwner;

        // Can client remove Classification Level in record series?
        public bool HasManageRMPrivilege;

        /// <summary>
        /// Requires each record series code to be unique.
        /// </summary>
        public bool RequireUniqueSeriesCode;

        // Will the retention schedulers transfer or accession the record
        public bool TransferOrAccessionToNARA;

        // Is user allowed to change fields in closed record series?
        public bool ForbidRecordInstructionsOutsideSeries;

        // Is user allowed to change pages in closed record volume?
        public bool AllowPageChangesInClosedRecords;

        // Is user allowed to change fields in closed record volume?
        public bool AllowFieldChangesOnClosedRecords;

        // Disconnect idle client
        public bool IdleDisconnect;

        // The length of inactivity to consider a user idled out
        public int NumberOfInactivityMinute;

        // Will the client display last login information
        public bool DisplayLastLogin;

        // Is repository version tracking currently turned on
        public bool VersionTracking;

        // Will repository server strip out restricted data for all web link action
        public bool AlwaysRedactForWebLink;

        // Will repository server search for full text search against the search index
        public bool SearchProcessor;

        /// <summary>
        /// Deleted entries go to the recycle bin when set.
        /// </summary>
        public bool EnableRecycleBin;

        /// <summary>
        /// Limit and count below apply only when this is true.
        /// </summary>
        public bool HasAgeLimit;

        /// <summary>
        /// Age in days after which recycle bin items are removed.
        /// </summary>
        public int LimitDays;

        /// <summary>
        /// Total count setting for the recycle bin.
        /// </summary>
        public int GlobalCount;

        /// <summary>
        /// Address of the web client used for links.
        /// </summary>
        public string WebClientUrl;

        /// <summary>
        /// When set, audit data is kept only for AuditDataRetentionDays.
        /// </summary>
        public bool AuditDataEnableRetentionPeriod;

        public int AuditDataRetentionDays;

        /// <summary>
        /// Language setting of the repository.
        /// </summary>
        public string Language;
    }

    /// <summary>
    /// Email import settings for the repository.
    /// </summary>
    [Serializable()]
    public class WebOutlookOption
    {
        // Indicates client has privilege to configure secure repository specific settings
        public bool HasPriConfigureSettings;

        // Attachment restore option
        public AttachmentOption AttachOption;

        // Apply email metadata
        public bool ApplyEMailField;

        // Allow file distribution list
        public bool FileDistributionList;

        // Default Mapi Email Template name
        public string DefaultTemplate;

        // Array of Mapi properties for specified email template name
        public WebProperty[] Properties;

        // List of Mapi Email Templates and Corresponding Import Paths for current repository
        public string[] TemplateNames;

        // The default import path for importing emails in the Repository
        public string DefaultEmailImportFolder;
    }

    /// <summary>
    /// A mail property mapped to a field in an email template.
    /// </summary>
    [Serializable()]
    public class WebProperty
    {
        public string ID;
        public string Name;
        public EmailProperty Value;
        public EmailFieldType Type;
    }
}
