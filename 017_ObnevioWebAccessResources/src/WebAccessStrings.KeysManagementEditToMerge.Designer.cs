namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string MANAGEMENT_EDIT_CLASSIFICATION_LEVEL {
            get {
                return ResourceManager.GetString("MANAGEMENT_EDIT_CLASSIFICATION_LEVEL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EDIT_EXTERNAL_TABLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_EDIT_EXTERNAL_TABLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EDIT_FIELD {
            get {
                return ResourceManager.GetString("MANAGEMENT_EDIT_FIELD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EDIT_FORMAT {
            get {
                return ResourceManager.GetString("MANAGEMENT_EDIT_FORMAT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EDIT_FREEZE {
            get {
                return ResourceManager.GetString("MANAGEMENT_EDIT_FREEZE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EDIT_TEMPLATE {
            get {
                return ResourceManager.GetString("MANAGEMENT_EDIT_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EFFECTIVE_TAGS {
            get {
                return ResourceManager.GetString("MANAGEMENT_EFFECTIVE_TAGS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EFFECTIVE_TAGS_TITLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_EFFECTIVE_TAGS_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EMPTY_STATE {
            get {
                return ResourceManager.GetString("MANAGEMENT_EMPTY_STATE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENABLE_ALT_RETENTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENABLE_ALT_RETENTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENABLE_ALT_RETENTION_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENABLE_ALT_RETENTION_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENABLE_NARA_COMMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENABLE_NARA_COMMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENABLE_RECYCLE_BIN {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENABLE_RECYCLE_BIN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENABLE_TRANSFER_ACCESSION_NARA {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENABLE_TRANSFER_ACCESSION_NARA", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_END_TASK_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_END_TASK_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENFORCE_PASSWORD_HISTORY {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENFORCE_PASSWORD_HISTORY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENTER_USER_NAME {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENTER_USER_NAME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENTRY {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENTRY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENTRY_CONFLICT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENTRY_CONFLICT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENTRY_LISTING {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENTRY_LISTING", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENTRY_LOCKS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENTRY_LOCKS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ENVELOPE_STATUS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ENVELOPE_STATUS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ERROR_CERTIFICATE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ERROR_CERTIFICATE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ERROR_NOTIFICATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_ERROR_NOTIFICATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EVENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_EVENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EVENT_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_EVENT_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EVENT_LOG_LEVEL {
            get {
                return ResourceManager.GetString("MANAGEMENT_EVENT_LOG_LEVEL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EVERYONE_AUTHENTICATION_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_EVERYONE_AUTHENTICATION_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXCLUDE_SYSTEM_USERS {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXCLUDE_SYSTEM_USERS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXPIRATION_TIME {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXPIRATION_TIME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXPIRED_SHARES {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXPIRED_SHARES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXPORT {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXPORT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXPORT_BRIEFCASE {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXPORT_BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXPORT_DOCUMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXPORT_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXPORTING_BRIEFCASE {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXPORTING_BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXPORTING_VOLUME {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXPORTING_VOLUME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXTERNAL_TABLE_ADDED {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXTERNAL_TABLE_ADDED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXTERNAL_TABLE_UPDATED {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXTERNAL_TABLE_UPDATED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_EXTERNAL_TABLES_DELETED {
            get {
                return ResourceManager.GetString("MANAGEMENT_EXTERNAL_TABLES_DELETED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_DELETE {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_DELETE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_DELETE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_DELETE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_EDIT {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_EDIT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_EDIT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_EDIT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_EXPORT {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_EXPORT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_EXPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_EXPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_EXTENDED {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_EXTENDED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_EXTENDED_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_EXTENDED_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_IMPORT {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_IMPORT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_IMPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_IMPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_MIGRATE {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_MIGRATE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_MIGRATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_MIGRATE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_MOVE {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_MOVE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_MOVE_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_MOVE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_OPTIONALWATERMARK {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_OPTIONALWATERMARK", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_OPTIONALWATERMARK_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_OPTIONALWATERMARK_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_PRINT {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_PRINT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_PRINT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_PRINT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_PRINT_EXPORT {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_PRINT_EXPORT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_PRINT_EXPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_PRINT_EXPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_PROCESS {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_PROCESS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_PROCESS_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_PROCESS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_PROCESS_DESCRIPTION_CLOUD {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_PROCESS_DESCRIPTION_CLOUD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_RIGHTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_RIGHTS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_SCAN {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_SCAN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_SCAN_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_SCAN_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_SEARCH {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_SEARCH", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FEATURE_SEARCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FEATURE_SEARCH_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FIELD_ASSOCIATIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_FIELD_ASSOCIATIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FIELD_DELETED {
            get {
                return ResourceManager.GetString("MANAGEMENT_FIELD_DELETED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FIELD_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_FIELD_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FIELD_MAPPING {
            get {
                return ResourceManager.GetString("MANAGEMENT_FIELD_MAPPING", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FIELD_MERGED {
            get {
                return ResourceManager.GetString("MANAGEMENT_FIELD_MERGED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_ACCESSED {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_ACCESSED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_DELETION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_DELETION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_DISTRIBUTION_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_DISTRIBUTION_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_LOCATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_LOCATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_NAME {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_NAME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_NAMES {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_NAMES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_OWNERSHIP {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_OWNERSHIP", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_PLAN {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_PLAN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_SEPARATELY {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_SEPARATELY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FILE_SHARE {
            get {
                return ResourceManager.GetString("MANAGEMENT_FILE_SHARE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FOLDER_PATH {
            get {
                return ResourceManager.GetString("MANAGEMENT_FOLDER_PATH", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FORM_ID {
            get {
                return ResourceManager.GetString("MANAGEMENT_FORM_ID", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FORM_RESTRICTION_INSTRUCTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_FORM_RESTRICTION_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FORM_RESTRICTIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_FORM_RESTRICTIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FREEZES {
            get {
                return ResourceManager.GetString("MANAGEMENT_FREEZES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FULL_CONNECTION_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_FULL_CONNECTION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_FULL_FEATURED_USER {
            get {
                return ResourceManager.GetString("MANAGEMENT_FULL_FEATURED_USER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERAL_ANNOTATION_REASON {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERAL_ANNOTATION_REASON", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERAL_CLASSIFICATION_LEVEL {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERAL_CLASSIFICATION_LEVEL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERAL_GROUP_WATERMARK {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERAL_GROUP_WATERMARK", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERAL_REDACTION_REASON {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERAL_REDACTION_REASON", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERAL_SETTINGS {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERAL_SETTINGS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERATE_THUMBNAILS {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERATE_THUMBNAILS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERATE_THUMBNAILS_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERATE_THUMBNAILS_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GENERATEING_THUMBNAILS {
            get {
                return ResourceManager.GetString("MANAGEMENT_GENERATEING_THUMBNAILS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GLOBAL_COUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_GLOBAL_COUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GROUP_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_GROUP_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GROUP_TYPE {
            get {
                return ResourceManager.GetString("MANAGEMENT_GROUP_TYPE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_GROUPS {
            get {
                return ResourceManager.GetString("MANAGEMENT_GROUPS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_HIDE_TRUSTEES {
            get {
                return ResourceManager.GetString("MANAGEMENT_HIDE_TRUSTEES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_HIGH {
            get {
                return ResourceManager.GetString("MANAGEMENT_HIGH", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IDLE_DISCONNECT {
            get {
                return ResourceManager.GetString("MANAGEMENT_IDLE_DISCONNECT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IGNORE_PASSWORD_AGE {
            get {
                return ResourceManager.GetString("MANAGEMENT_IGNORE_PASSWORD_AGE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IMPORT_CERTIFICATE {
            get {
                return ResourceManager.GetString("MANAGEMENT_IMPORT_CERTIFICATE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IMPORT_FILE {
            get {
                return ResourceManager.GetString("MANAGEMENT_IMPORT_FILE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IMPORT_OPTIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_IMPORT_OPTIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IMPORT_XML_FILE {
            get {
                return ResourceManager.GetString("MANAGEMENT_IMPORT_XML_FILE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IMPORTING_BRIEFCASE {
            get {
                return ResourceManager.GetString("MANAGEMENT_IMPORTING_BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_IMPORTING_VOLUME {
            get {
                return ResourceManager.GetString("MANAGEMENT_IMPORTING_VOLUME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INACTIVE_BEFORE_ACCOUNT_LOCKED {
            get {
                return ResourceManager.GetString("MANAGEMENT_INACTIVE_BEFORE_ACCOUNT_LOCKED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INACTIVE_DURATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_INACTIVE_DURATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INACTIVITY_MINUTE {
            get {
                return ResourceManager.GetString("MANAGEMENT_INACTIVITY_MINUTE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INFORMATIONAL {
            get {
                return ResourceManager.GetString("MANAGEMENT_INFORMATIONAL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INHERIT {
            get {
                return ResourceManager.GetString("MANAGEMENT_INHERIT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INHERIT_AUTH {
            get {
                return ResourceManager.GetString("MANAGEMENT_INHERIT_AUTH", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INHERITED_FROM {
            get {
                return ResourceManager.GetString("MANAGEMENT_INHERITED_FROM", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INSTRUCTIONS_DELETE {
            get {
                return ResourceManager.GetString("MANAGEMENT_INSTRUCTIONS_DELETE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INSTRUCTIONS_RETAINALL {
            get {
                return ResourceManager.GetString("MANAGEMENT_INSTRUCTIONS_RETAINALL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INSTRUCTIONS_RETAINMETADATAONLY {
            get {
                return ResourceManager.GetString("MANAGEMENT_INSTRUCTIONS_RETAINMETADATAONLY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INTEGRATIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_INTEGRATIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INVALID_DOMAIN_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_INVALID_DOMAIN_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_INVALID_XML_FILE {
            get {
                return ResourceManager.GetString("MANAGEMENT_INVALID_XML_FILE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ISSUED_BY {
            get {
                return ResourceManager.GetString("MANAGEMENT_ISSUED_BY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ISSUED_TO {
            get {
                return ResourceManager.GetString("MANAGEMENT_ISSUED_TO", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_KEY_SIZE {
            get {
                return ResourceManager.GetString("MANAGEMENT_KEY_SIZE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LASERAPP_TOKEN_INSTRUCTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_LASERAPP_TOKEN_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_OBNEVIO_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_OBNEVIO_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LAST_LOGIN {
            get {
                return ResourceManager.GetString("MANAGEMENT_LAST_LOGIN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LAST_LOGOUT {
            get {
                return ResourceManager.GetString("MANAGEMENT_LAST_LOGOUT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LDAP_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_LDAP_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LDAP_ACCOUNT_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_LDAP_ACCOUNT_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LDAP_ACCOUNT_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_LDAP_ACCOUNT_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LDAP_SERVER {
            get {
                return ResourceManager.GetString("MANAGEMENT_LDAP_SERVER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LDAP_SERVER_PROFILES {
            get {
                return ResourceManager.GetString("MANAGEMENT_LDAP_SERVER_PROFILES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LEAST_LENGTH_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_LEAST_LENGTH_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LEAVE_IN_AND_FILE_A_COPY {
            get {
                return ResourceManager.GetString("MANAGEMENT_LEAVE_IN_AND_FILE_A_COPY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LEAVE_IN_EMAIL_DOCUMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_LEAVE_IN_EMAIL_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LFDS_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_LFDS_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LFDS_ACCOUNT_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_LFDS_ACCOUNT_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LICENSE {
            get {
                return ResourceManager.GetString("MANAGEMENT_LICENSE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LINK_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_LINK_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LINK_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_LINK_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LIST_DOMAIN_ACCOUNTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_LIST_DOMAIN_ACCOUNTS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOCATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOCATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOCATION_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOCATION_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOCKED {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOCKED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOCKED_BY {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOCKED_BY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOCKED_CHECKED_OUT {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOCKED_CHECKED_OUT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOCKED_DOCUMENT_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOCKED_DOCUMENT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOCKED_TIME {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOCKED_TIME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_LOWERCASE_CHARACTERS {
            get {
                return ResourceManager.GetString("MANAGEMENT_LOWERCASE_CHARACTERS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_MAXIMUM_PASSWORD_AGE {
            get {
                return ResourceManager.GetString("MANAGEMENT_MAXIMUM_PASSWORD_AGE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_MEMBERS {
            get {
                return ResourceManager.GetString("MANAGEMENT_MEMBERS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_MEMBERS_LOWER {
            get {
                return ResourceManager.GetString("MANAGEMENT_MEMBERS_LOWER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_MERGE_FIELD {
            get {
                return ResourceManager.GetString("MANAGEMENT_MERGE_FIELD", resourceCulture);
            }
        }
    }
}
