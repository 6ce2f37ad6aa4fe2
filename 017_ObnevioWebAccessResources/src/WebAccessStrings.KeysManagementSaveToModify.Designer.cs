namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string MANAGEMENT_SAVE_METADATA_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_SAVE_METADATA_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SAVE_USER_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_SAVE_USER_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SCHEMA_TYPE {
            get {
                return ResourceManager.GetString("MANAGEMENT_SCHEMA_TYPE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEARCH {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEARCH", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEARCH_COLLATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEARCH_COLLATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEARCH_COLLATION_CI_AI {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEARCH_COLLATION_CI_AI", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEARCH_COLLATION_CI_AS {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEARCH_COLLATION_CI_AS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEARCH_COLLATION_CS_AS {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEARCH_COLLATION_CS_AS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEARCH_COLLATION_DEFAULT {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEARCH_COLLATION_DEFAULT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEARCHING {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEARCHING", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SECURITY {
            get {
                return ResourceManager.GetString("MANAGEMENT_SECURITY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SECURITY_TAG {
            get {
                return ResourceManager.GetString("MANAGEMENT_SECURITY_TAG", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SECURITY_TAGS {
            get {
                return ResourceManager.GetString("MANAGEMENT_SECURITY_TAGS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SECURITYIDENTIFIER_ID_IS_NULL {
            get {
                return ResourceManager.GetString("MANAGEMENT_SECURITYIDENTIFIER_ID_IS_NULL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SELECT_EVENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_SELECT_EVENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SELECT_TRUSTEE {
            get {
                return ResourceManager.GetString("MANAGEMENT_SELECT_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SELECTED_ATTRIBUTES {
            get {
                return ResourceManager.GetString("MANAGEMENT_SELECTED_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SEND_ERROR_NOTIFICATIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_SEND_ERROR_NOTIFICATIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SENDER {
            get {
                return ResourceManager.GetString("MANAGEMENT_SENDER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SENDER_EMAIL {
            get {
                return ResourceManager.GetString("MANAGEMENT_SENDER_EMAIL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SENDING_EMAILS {
            get {
                return ResourceManager.GetString("MANAGEMENT_SENDING_EMAILS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SESSION {
            get {
                return ResourceManager.GetString("MANAGEMENT_SESSION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SESSIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_SESSIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SET_CYCLE_BY {
            get {
                return ResourceManager.GetString("MANAGEMENT_SET_CYCLE_BY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SET_MINIMUM_PASSWORD_LENGTH {
            get {
                return ResourceManager.GetString("MANAGEMENT_SET_MINIMUM_PASSWORD_LENGTH", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SETTINGS_SAVED {
            get {
                return ResourceManager.GetString("MANAGEMENT_SETTINGS_SAVED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SHARE_DETAILS_HEADER {
            get {
                return ResourceManager.GetString("MANAGEMENT_SHARE_DETAILS_HEADER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SHARE_STATUS {
            get {
                return ResourceManager.GetString("MANAGEMENT_SHARE_STATUS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SHARE_WITH {
            get {
                return ResourceManager.GetString("MANAGEMENT_SHARE_WITH", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SHARED_BY {
            get {
                return ResourceManager.GetString("MANAGEMENT_SHARED_BY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SHARES_STATS_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_SHARES_STATS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SHOW_SYSTEM_ATTRIBUTES {
            get {
                return ResourceManager.GetString("MANAGEMENT_SHOW_SYSTEM_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SHOW_TRUSTEES {
            get {
                return ResourceManager.GetString("MANAGEMENT_SHOW_TRUSTEES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SIGNIN_SYSMANAGER_LINK {
            get {
                return ResourceManager.GetString("MANAGEMENT_SIGNIN_SYSMANAGER_LINK", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SOME {
            get {
                return ResourceManager.GetString("MANAGEMENT_SOME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_STICKY_NOTES_HISTORY {
            get {
                return ResourceManager.GetString("MANAGEMENT_STICKY_NOTES_HISTORY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SUBJECT {
            get {
                return ResourceManager.GetString("MANAGEMENT_SUBJECT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SUMMARY {
            get {
                return ResourceManager.GetString("MANAGEMENT_SUMMARY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SYSTEM_MANAGER_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_SYSTEM_MANAGER_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SYSTEM_MANAGER_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_SYSTEM_MANAGER_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_SYSTEM_MANAGER_SIGNED_IN {
            get {
                return ResourceManager.GetString("MANAGEMENT_SYSTEM_MANAGER_SIGNED_IN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TAG_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_TAG_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TAG_TRUSTEE_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_TAG_TRUSTEE_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TAG_WATERMARK {
            get {
                return ResourceManager.GetString("MANAGEMENT_TAG_WATERMARK", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TAGS {
            get {
                return ResourceManager.GetString("MANAGEMENT_TAGS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TEMPLATE_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_TEMPLATE_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TEMPLATE_NAME {
            get {
                return ResourceManager.GetString("MANAGEMENT_TEMPLATE_NAME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TEMPLATES {
            get {
                return ResourceManager.GetString("MANAGEMENT_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TEMPORARY_PASSWORD_AGE {
            get {
                return ResourceManager.GetString("MANAGEMENT_TEMPORARY_PASSWORD_AGE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TEN_DIGITS {
            get {
                return ResourceManager.GetString("MANAGEMENT_TEN_DIGITS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_THUMBPRINT {
            get {
                return ResourceManager.GetString("MANAGEMENT_THUMBPRINT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TIME_RECEIVED {
            get {
                return ResourceManager.GetString("MANAGEMENT_TIME_RECEIVED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TIME_SENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_TIME_SENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TIME_STARTED {
            get {
                return ResourceManager.GetString("MANAGEMENT_TIME_STARTED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_ACTIVITIES {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_ACTIVITIES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_AUDIT {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_AUDIT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_GENERAL {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_GENERAL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_INTEGRATIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_INTEGRATIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_METADATA {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_METADATA", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_OVERVIEW {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_OVERVIEW", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_RECORDS {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_RECORDS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_USERS {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_USERS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TITLE_VOLUMES {
            get {
                return ResourceManager.GetString("MANAGEMENT_TITLE_VOLUMES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TOKEN {
            get {
                return ResourceManager.GetString("MANAGEMENT_TOKEN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TOTAL_MEMBERS_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_TOTAL_MEMBERS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TRACK_STICKY_NOTES {
            get {
                return ResourceManager.GetString("MANAGEMENT_TRACK_STICKY_NOTES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TRANSFER_TO {
            get {
                return ResourceManager.GetString("MANAGEMENT_TRANSFER_TO", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TRIES_BEFORE_ACCOUNT_LOCKED {
            get {
                return ResourceManager.GetString("MANAGEMENT_TRIES_BEFORE_ACCOUNT_LOCKED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TRUST {
            get {
                return ResourceManager.GetString("MANAGEMENT_TRUST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TRUST_ALLOW_ACCESS {
            get {
                return ResourceManager.GetString("MANAGEMENT_TRUST_ALLOW_ACCESS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TRUSTEES {
            get {
                return ResourceManager.GetString("MANAGEMENT_TRUSTEES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_TYPE {
            get {
                return ResourceManager.GetString("MANAGEMENT_TYPE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_UNDO_CHECK_OUT_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_UNDO_CHECK_OUT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_UNIQUE_NAME_ATTRIBUTE {
            get {
                return ResourceManager.GetString("MANAGEMENT_UNIQUE_NAME_ATTRIBUTE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_UNKNOWN {
            get {
                return ResourceManager.GetString("MANAGEMENT_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_UPDATE_EXISTING_OBJECTS_OR_CREATE_NEW_OBJECTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_UPDATE_EXISTING_OBJECTS_OR_CREATE_NEW_OBJECTS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_UPDATING_VOLUME {
            get {
                return ResourceManager.GetString("MANAGEMENT_UPDATING_VOLUME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_UPPERCASE_CHARACTERS {
            get {
                return ResourceManager.GetString("MANAGEMENT_UPPERCASE_CHARACTERS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USE_DEFAULT_SETTING {
            get {
                return ResourceManager.GetString("MANAGEMENT_USE_DEFAULT_SETTING", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USER {
            get {
                return ResourceManager.GetString("MANAGEMENT_USER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USER_CREATOR {
            get {
                return ResourceManager.GetString("MANAGEMENT_USER_CREATOR", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USER_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_USER_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USER_NAME {
            get {
                return ResourceManager.GetString("MANAGEMENT_USER_NAME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USER_TYPE {
            get {
                return ResourceManager.GetString("MANAGEMENT_USER_TYPE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USERS {
            get {
                return ResourceManager.GetString("MANAGEMENT_USERS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_USERS_AND_GROUPS {
            get {
                return ResourceManager.GetString("MANAGEMENT_USERS_AND_GROUPS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VALID_FROM {
            get {
                return ResourceManager.GetString("MANAGEMENT_VALID_FROM", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VALID_TO {
            get {
                return ResourceManager.GetString("MANAGEMENT_VALID_TO", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VERIFYING_CHECKSUMS {
            get {
                return ResourceManager.GetString("MANAGEMENT_VERIFYING_CHECKSUMS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VERSION_TRACKING {
            get {
                return ResourceManager.GetString("MANAGEMENT_VERSION_TRACKING", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VERSION_TRACKING_COMMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_VERSION_TRACKING_COMMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VIEW {
            get {
                return ResourceManager.GetString("MANAGEMENT_VIEW", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VIEW_SUBSET {
            get {
                return ResourceManager.GetString("MANAGEMENT_VIEW_SUBSET", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_VOLUME {
            get {
                return ResourceManager.GetString("MANAGEMENT_VOLUME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WATERMARK_FONT_SIZE {
            get {
                return ResourceManager.GetString("MANAGEMENT_WATERMARK_FONT_SIZE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WATERMARK_FOOTER_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_WATERMARK_FOOTER_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WATERMARK_HEADER_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_WATERMARK_HEADER_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WATERMARK_TEXT {
            get {
                return ResourceManager.GetString("MANAGEMENT_WATERMARK_TEXT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WATERMARK_USE_FOOTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_WATERMARK_USE_FOOTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WATERMARK_USE_HEADER {
            get {
                return ResourceManager.GetString("MANAGEMENT_WATERMARK_USE_HEADER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WATERMARKS {
            get {
                return ResourceManager.GetString("MANAGEMENT_WATERMARKS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WEB_CLIENT_COMMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_WEB_CLIENT_COMMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WEB_CLIENT_URL {
            get {
                return ResourceManager.GetString("MANAGEMENT_WEB_CLIENT_URL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WINDOWS_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_WINDOWS_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WINDOWS_ACCOUNT_INVALID {
            get {
                return ResourceManager.GetString("MANAGEMENT_WINDOWS_ACCOUNT_INVALID", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_WINDOWS_ACCOUNT_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_WINDOWS_ACCOUNT_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGER_ALIVE_PROMPT_X_EXPIRE_AT_PROMPT_Y_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGER_ALIVE_PROMPT_X_EXPIRE_AT_PROMPT_Y_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGER_ALIVE_PROMPT_X_EXPIRE_IN_PROMPT_Y_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGER_ALIVE_PROMPT_X_EXPIRE_IN_PROMPT_Y_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAMGEMENT_NO_TRUSTEE_ASSIGNED {
            get {
                return ResourceManager.GetString("MANAMGEMENT_NO_TRUSTEE_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string MANUALLY_ENTER_LOCATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANUALLY_ENTER_LOCATION_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MARCH {
            get {
                return ResourceManager.GetString("MARCH", resourceCulture);
            }
        }
        
        internal static string MAROON {
            get {
                return ResourceManager.GetString("MAROON", resourceCulture);
            }
        }
        
        internal static string MATCH {
            get {
                return ResourceManager.GetString("MATCH", resourceCulture);
            }
        }
        
        internal static string MATCH_FOUND_LOWERCASE {
            get {
                return ResourceManager.GetString("MATCH_FOUND_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string MATCHES_FOUND_LOWERCASE {
            get {
                return ResourceManager.GetString("MATCHES_FOUND_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string MATCHING_ENTRIES {
            get {
                return ResourceManager.GetString("MATCHING_ENTRIES", resourceCulture);
            }
        }
        
        internal static string MATCHING_ENTRY {
            get {
                return ResourceManager.GetString("MATCHING_ENTRY", resourceCulture);
            }
        }
        
        internal static string MAX_RECIPIENT_COUNT_EXCEEDED {
            get {
                return ResourceManager.GetString("MAX_RECIPIENT_COUNT_EXCEEDED", resourceCulture);
            }
        }
        
        internal static string MAY {
            get {
                return ResourceManager.GetString("MAY", resourceCulture);
            }
        }
        
        internal static string MEGABYTES_FORMATTER {
            get {
                return ResourceManager.GetString("MEGABYTES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MERGE {
            get {
                return ResourceManager.GetString("MERGE", resourceCulture);
            }
        }
        
        internal static string MERGE_FIELD {
            get {
                return ResourceManager.GetString("MERGE_FIELD", resourceCulture);
            }
        }
        
        internal static string MERGE_FIELD_CONSTRAINT_CHANGE_PROMPT {
            get {
                return ResourceManager.GetString("MERGE_FIELD_CONSTRAINT_CHANGE_PROMPT", resourceCulture);
            }
        }
        
        internal static string MERGE_SELECTED_FIELD_RIGHTS {
            get {
                return ResourceManager.GetString("MERGE_SELECTED_FIELD_RIGHTS", resourceCulture);
            }
        }
        
        internal static string MESSAGE {
            get {
                return ResourceManager.GetString("MESSAGE", resourceCulture);
            }
        }
        
        internal static string MESSAGE_PROMPT {
            get {
                return ResourceManager.GetString("MESSAGE_PROMPT", resourceCulture);
            }
        }
        
        internal static string METADATA {
            get {
                return ResourceManager.GetString("METADATA", resourceCulture);
            }
        }
        
        internal static string METADATA_FOR {
            get {
                return ResourceManager.GetString("METADATA_FOR", resourceCulture);
            }
        }
        
        internal static string METADATA_FOR_MULTIPLE_ENTRIES {
            get {
                return ResourceManager.GetString("METADATA_FOR_MULTIPLE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string METADATA_MULTIPLE_TEMPLATES_SELECTED {
            get {
                return ResourceManager.GetString("METADATA_MULTIPLE_TEMPLATES_SELECTED", resourceCulture);
            }
        }
        
        internal static string METADATA_PANE {
            get {
                return ResourceManager.GetString("METADATA_PANE", resourceCulture);
            }
        }
        
        internal static string METADATA_PREVIEW_CHANGED_DISCARD_PROMPT {
            get {
                return ResourceManager.GetString("METADATA_PREVIEW_CHANGED_DISCARD_PROMPT", resourceCulture);
            }
        }
        
        internal static string METADATA_PREVIEW_CHANGED_PROMPT {
            get {
                return ResourceManager.GetString("METADATA_PREVIEW_CHANGED_PROMPT", resourceCulture);
            }
        }
        
        internal static string METADATA_PROPERTIES {
            get {
                return ResourceManager.GetString("METADATA_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string METADATA_REPORT {
            get {
                return ResourceManager.GetString("METADATA_REPORT", resourceCulture);
            }
        }
        
        internal static string METADATA_REPORT_ADDED {
            get {
                return ResourceManager.GetString("METADATA_REPORT_ADDED", resourceCulture);
            }
        }
        
        internal static string METADATA_REPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("METADATA_REPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string METADATA_SUMMARY {
            get {
                return ResourceManager.GetString("METADATA_SUMMARY", resourceCulture);
            }
        }
        
        internal static string METERS_ABBREVIATION {
            get {
                return ResourceManager.GetString("METERS_ABBREVIATION", resourceCulture);
            }
        }
        
        internal static string METIS_CLICK_TO_DOWNLOAD {
            get {
                return ResourceManager.GetString("METIS_CLICK_TO_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string METIS_FIRST_PAGES_LOADED {
            get {
                return ResourceManager.GetString("METIS_FIRST_PAGES_LOADED", resourceCulture);
            }
        }
        
        internal static string METIS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("METIS_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string MIDDLE {
            get {
                return ResourceManager.GetString("MIDDLE", resourceCulture);
            }
        }
        
        internal static string MIGRATE {
            get {
                return ResourceManager.GetString("MIGRATE", resourceCulture);
            }
        }
        
        internal static string MIGRATE_ENTRIES {
            get {
                return ResourceManager.GetString("MIGRATE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string MIGRATE_ERROR_9039_FORMATTER {
            get {
                return ResourceManager.GetString("MIGRATE_ERROR_9039_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MIGRATE_ERROR_PROMPT {
            get {
                return ResourceManager.GetString("MIGRATE_ERROR_PROMPT", resourceCulture);
            }
        }
        
        internal static string MIGRATING_TO_TARGET_FORMATTER {
            get {
                return ResourceManager.GetString("MIGRATING_TO_TARGET_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MIGRATION_COMPLETE {
            get {
                return ResourceManager.GetString("MIGRATION_COMPLETE", resourceCulture);
            }
        }
        
        internal static string MILES_ABBREVIATION {
            get {
                return ResourceManager.GetString("MILES_ABBREVIATION", resourceCulture);
            }
        }
        
        internal static string MIME_TYPE {
            get {
                return ResourceManager.GetString("MIME_TYPE", resourceCulture);
            }
        }
        
        internal static string MINUS_CLICK_TO_DOCK {
            get {
                return ResourceManager.GetString("MINUS_CLICK_TO_DOCK", resourceCulture);
            }
        }
        
        internal static string MINUTE_PLURAL {
            get {
                return ResourceManager.GetString("MINUTE_PLURAL", resourceCulture);
            }
        }
        
        internal static string MINUTE_SINGULAR {
            get {
                return ResourceManager.GetString("MINUTE_SINGULAR", resourceCulture);
            }
        }
        
        internal static string MISSING_ACS_EMAIL_CLAIM {
            get {
                return ResourceManager.GetString("MISSING_ACS_EMAIL_CLAIM", resourceCulture);
            }
        }
        
        internal static string MISSING_SIGNATURES_TARGET {
            get {
                return ResourceManager.GetString("MISSING_SIGNATURES_TARGET", resourceCulture);
            }
        }
        
        internal static string MIXED_CYCLES {
            get {
                return ResourceManager.GetString("MIXED_CYCLES", resourceCulture);
            }
        }
        
        internal static string MIXED_REVIEW_INTERVALS {
            get {
                return ResourceManager.GetString("MIXED_REVIEW_INTERVALS", resourceCulture);
            }
        }
        
        internal static string MOBILE_ADD_ANNOTATION_HELP {
            get {
                return ResourceManager.GetString("MOBILE_ADD_ANNOTATION_HELP", resourceCulture);
            }
        }
        
        internal static string MOBILE_MOVE_ANNOTATION_HELP {
            get {
                return ResourceManager.GetString("MOBILE_MOVE_ANNOTATION_HELP", resourceCulture);
            }
        }
        
        internal static string MOBILE_SEARCH_HITS_TOOLTIP {
            get {
                return ResourceManager.GetString("MOBILE_SEARCH_HITS_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string MOBILE_SERVER {
            get {
                return ResourceManager.GetString("MOBILE_SERVER", resourceCulture);
            }
        }
        
        internal static string MOBILE_SERVER_URL_PROMPT {
            get {
                return ResourceManager.GetString("MOBILE_SERVER_URL_PROMPT", resourceCulture);
            }
        }
        
        internal static string MODERN_BROWSER_EXPLANATION {
            get {
                return ResourceManager.GetString("MODERN_BROWSER_EXPLANATION", resourceCulture);
            }
        }
        
        internal static string MODIFIED {
            get {
                return ResourceManager.GetString("MODIFIED", resourceCulture);
            }
        }
        
        internal static string MODIFIED_PROMPT {
            get {
                return ResourceManager.GetString("MODIFIED_PROMPT", resourceCulture);
            }
        }
        
        internal static string MODIFY {
            get {
                return ResourceManager.GetString("MODIFY", resourceCulture);
            }
        }
        
        internal static string MODIFY_ANNOTATION_ERROR_TEXT_EDIT_ENABLED {
            get {
                return ResourceManager.GetString("MODIFY_ANNOTATION_ERROR_TEXT_EDIT_ENABLED", resourceCulture);
            }
        }
        
        internal static string MODIFY_ANNOTATION_ERROR_TEXT_MODIFIED {
            get {
                return ResourceManager.GetString("MODIFY_ANNOTATION_ERROR_TEXT_MODIFIED", resourceCulture);
            }
        }
        
        internal static string MODIFY_DEFINITION {
            get {
                return ResourceManager.GetString("MODIFY_DEFINITION", resourceCulture);
            }
        }
    }
}
