#pragma warning disable 1591

namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {

        internal static string MANAGEMENT_MESSAGE_ID {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_MESSAGE_ID", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_METADATA {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_METADATA", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_MIGRATING_ENTRIES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_MIGRATING_ENTRIES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_MINIMUM_PASSWORD_LENGTH {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_MINIMUM_PASSWORD_LENGTH", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_MININUM_CHARACTER_SETS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_MININUM_CHARACTER_SETS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_MODERATE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_MODERATE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_MULTIPLE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_MULTIPLE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_MUST_CHANGE_PASSWORD {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_MUST_CHANGE_PASSWORD", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NAMED_USERS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NAMED_USERS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NAMED_USERS_DEVICES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NAMED_USERS_DEVICES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NO_CANTAIN_ACCOUNT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NO_CANTAIN_ACCOUNT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NO_FIELD_MAPPING {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NO_FIELD_MAPPING", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NO_MINIMUM {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NO_MINIMUM", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NO_PRIVILEGES_PROMPT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NO_PRIVILEGES_PROMPT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NO_SECURITY_LEVEL {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NO_SECURITY_LEVEL", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NONALPHANUMERIC_CHARACTERS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NONALPHANUMERIC_CHARACTERS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NONE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NONE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NOT_SET {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NOT_SET", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_NOT_SYSTEM_MANAGER {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_NOT_SYSTEM_MANAGER", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_OBJECT_ALREADY_EXISTS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_OBJECT_ALREADY_EXISTS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_OCR_LANGUAGE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_OCR_LANGUAGE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_ONLY_UPDATE_EXISTING_OBJECTSDO_NOT_CREATE_NEW_OBJECTS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_ONLY_UPDATE_EXISTING_OBJECTSDO_NOT_CREATE_NEW_OBJECTS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_OUTLOOK {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_OUTLOOK", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_OUTLOOK_IMPORT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_OUTLOOK_IMPORT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_OVERWRITE_BEFORE_DELETION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_OVERWRITE_BEFORE_DELETION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_OVERWRITE_PASSES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_OVERWRITE_PASSES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PAGE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PAGE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PASSWORD_EXPIRATION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PASSWORD_EXPIRATION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PASSWORD_EXPIRATION_WARNING_DAYS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PASSWORD_EXPIRATION_WARNING_DAYS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PASSWORD_HISTORY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PASSWORD_HISTORY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PASSWORD_NOT_MATCH {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PASSWORD_NOT_MATCH", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PASSWORD_POLICY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PASSWORD_POLICY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PASSWORD_REUSE_CHECK_DAYS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PASSWORD_REUSE_CHECK_DAYS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PASSWORD_WARNING {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PASSWORD_WARNING", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PERCENTAGE_COMPLETED {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PERCENTAGE_COMPLETED", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PERFORMING_LFQL_QUERY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PERFORMING_LFQL_QUERY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PREVENT_VERSION_TRACKING {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PREVENT_VERSION_TRACKING", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRINT_DOCUMENT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRINT_DOCUMENT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIORITY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIORITY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_AUDIT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_AUDIT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_AUDIT_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_AUDIT_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_AUDITSETTING {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_AUDITSETTING", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_AUDITSETTING_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_AUDITSETTING_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_BROWSE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_BROWSE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_BROWSE_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_BROWSE_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_BYPASSFILTER {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_BYPASSFILTER", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_BYPASSFILTER_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_BYPASSFILTER_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_CONFIGURE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_CONFIGURE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_CONFIGURE_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_CONFIGURE_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_CONNECTIONS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_CONNECTIONS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_CONNECTIONS_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_CONNECTIONS_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_CREATEMETADATA {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_CREATEMETADATA", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_CREATEMETADATA_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_CREATEMETADATA_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_DELETEDOCUMENTVERSIONS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_DELETEDOCUMENTVERSIONS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_DELETEDOCUMENTVERSIONS_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_DELETEDOCUMENTVERSIONS_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_ENTRY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_ENTRY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_ENTRY_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_ENTRY_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_LINKS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_LINKS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_LINKS_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_LINKS_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_LOG {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_LOG", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_LOG_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_LOG_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGE_CLASSIFICATION_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGE_CLASSIFICATION_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGE_CLASSIFICATION_LEVELS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGE_CLASSIFICATION_LEVELS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGECERTIFICATE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGECERTIFICATE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGECERTIFICATE_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGECERTIFICATE_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGEEXTERNAL {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGEEXTERNAL", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGEEXTERNAL_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGEEXTERNAL_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGEFILTER {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGEFILTER", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_MANAGEFILTER_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_MANAGEFILTER_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_METADATA {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_METADATA", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_METADATA_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_METADATA_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_PURGE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_PURGE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_PURGE_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_PURGE_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_REPOSITORY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_REPOSITORY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_REPOSITORY_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_REPOSITORY_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_REPOSITORY_DESCRIPTION_CLOUD {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_REPOSITORY_DESCRIPTION_CLOUD", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_RM {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_RM", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_RM_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_RM_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_SETCOMMENT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_SETCOMMENT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_SETCOMMENT_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_SETCOMMENT_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_SETTRUSTEE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_SETTRUSTEE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_SETTRUSTEE_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_SETTRUSTEE_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_STAMPS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_STAMPS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_STAMPS_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_STAMPS_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_TAGS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_TAGS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_TAGS_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_TAGS_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_TRUSTEE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_TRUSTEE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_TRUSTEE_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_TRUSTEE_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_VOLUME {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_VOLUME", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGE_VOLUME_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGE_VOLUME_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PRIVILEGED_OPERATION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PRIVILEGED_OPERATION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PROFILE_LDAP_EXIST {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PROFILE_LDAP_EXIST", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PROPERTIES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PROPERTIES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PROPERTIES_SECURITY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PROPERTIES_SECURITY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PURGING_ENTRIES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PURGING_ENTRIES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_PWD_REQUIREMENTS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_PWD_REQUIREMENTS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_QUERYING_LDAP {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_QUERYING_LDAP", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_QUERYING_LDAP_FOR_CHILDREN {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_QUERYING_LDAP_FOR_CHILDREN", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_READONLY_ACCESS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_READONLY_ACCESS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REASON_DELETE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REASON_DELETE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REASON_EXPORT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REASON_EXPORT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REASON_PRINT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REASON_PRINT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RECIPIENT_EMIAL {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RECIPIENT_EMIAL", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RECIPIENTS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RECIPIENTS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RECORD_PROPERTIES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RECORD_PROPERTIES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RECORDS_MANAGEMENT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RECORDS_MANAGEMENT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RECORDS_SETTINGS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RECORDS_SETTINGS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RECYCLE_BIN {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RECYCLE_BIN", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REDACTION_REASON_DESCRIPTION {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REDACTION_REASON_DESCRIPTION", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REDACTION_REASON_IN_USE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REDACTION_REASON_IN_USE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REDACTION_REASON_PROMPT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REDACTION_REASON_PROMPT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REDACTIONS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REDACTIONS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REDACTIONS_PROMPT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REDACTIONS_PROMPT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REJECT_NAME_IN_PASSWORD {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REJECT_NAME_IN_PASSWORD", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REMOVING_EXPIRED_LOCKS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REMOVING_EXPIRED_LOCKS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REPOSITORY_GROUPS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REPOSITORY_GROUPS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REPOSITORY_ID {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REPOSITORY_ID", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REPOSITORY_NAME {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REPOSITORY_NAME", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REPOSITORY_NAMED_USER {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REPOSITORY_NAMED_USER", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REPOSITORY_NAMED_USERS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REPOSITORY_NAMED_USERS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REPOSITORY_SIZE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REPOSITORY_SIZE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REQUIRE_PASSWORD_CHANGE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REQUIRE_PASSWORD_CHANGE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REQUIRE_UNIQUE_SERIES_CODE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REQUIRE_UNIQUE_SERIES_CODE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RESTORING_ENTRIES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RESTORING_ENTRIES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RESTRICT_ELIGIBLE_FORMS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RESTRICT_ELIGIBLE_FORMS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETAIN {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETAIN", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETAIN_FORMATTER {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETAIN_FORMATTER", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETAIN_METADATA {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETAIN_METADATA", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETAIN_MONTHS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETAIN_MONTHS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETAIN_MONTHS_COL_TOOLTIP {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETAIN_MONTHS_COL_TOOLTIP", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETENTION_DURATION_PROMPT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETENTION_DURATION_PROMPT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETENTION_FOR {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETENTION_FOR", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETENTION_SCHEDULE_LIST {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETENTION_SCHEDULE_LIST", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETENTION_SCHEDULES {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETENTION_SCHEDULES", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETRIEVAL_CONNECTION_FORMATTER {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETRIEVAL_CONNECTION_FORMATTER", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RETRIEVAL_USER {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RETRIEVAL_USER", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REVIEW_CYCLE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REVIEW_CYCLE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_REVOKE_SHARE {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_REVOKE_SHARE", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RIGHTS {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RIGHTS", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RM_ALLOW_FIELD_CHANGES_IN_CLOSED {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RM_ALLOW_FIELD_CHANGES_IN_CLOSED", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RM_ALLOW_PAGE_METADATA_CHANGES_IN_CLOSED {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RM_ALLOW_PAGE_METADATA_CHANGES_IN_CLOSED", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RM_IN_SERIES_ONLY {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RM_IN_SERIES_ONLY", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_RM_SERIES_ONLY_COMMENT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_RM_SERIES_ONLY_COMMENT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_SAVE_ADMIN_INFO_PROMPT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_SAVE_ADMIN_INFO_PROMPT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_SAVE_GENERAL_INFO_PROMPT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_SAVE_GENERAL_INFO_PROMPT", WebAccessStrings.resourceCulture);
            }
        }

        internal static string MANAGEMENT_SAVE_INTEGRATION_PROMPT {
            get {
                return WebAccessStrings.ResourceManager.GetString("MANAGEMENT_SAVE_INTEGRATION_PROMPT", WebAccessStrings.resourceCulture);
            }
        }
    }
}

#pragma warning restore 1591
