namespace Obnevio.WebAccess.Resources {
    
    
    internal partial class WebAccessStrings {
        
        internal static string RECEIVER_UNKNOWN_COMMAND {
            get {
                return ResourceManager.GetString("RECEIVER_UNKNOWN_COMMAND", resourceCulture);
            }
        }
        
        internal static string RECENT {
            get {
                return ResourceManager.GetString("RECENT", resourceCulture);
            }
        }
        
        internal static string RECENT_CUSTOM_COLOR {
            get {
                return ResourceManager.GetString("RECENT_CUSTOM_COLOR", resourceCulture);
            }
        }
        
        internal static string RECENT_SEARCHES {
            get {
                return ResourceManager.GetString("RECENT_SEARCHES", resourceCulture);
            }
        }
        
        internal static string RECENT_VIEW {
            get {
                return ResourceManager.GetString("RECENT_VIEW", resourceCulture);
            }
        }
        
        internal static string RECENTLY_RESTORED {
            get {
                return ResourceManager.GetString("RECENTLY_RESTORED", resourceCulture);
            }
        }
        
        internal static string RECIPIENT_EMAIL {
            get {
                return ResourceManager.GetString("RECIPIENT_EMAIL", resourceCulture);
            }
        }
        
        internal static string RECIPIENTS {
            get {
                return ResourceManager.GetString("RECIPIENTS", resourceCulture);
            }
        }
        
        internal static string RECORD {
            get {
                return ResourceManager.GetString("RECORD", resourceCulture);
            }
        }
        
        internal static string RECORD_ACTIONS {
            get {
                return ResourceManager.GetString("RECORD_ACTIONS", resourceCulture);
            }
        }
        
        internal static string RECORD_ACTIONS_PERFORMED {
            get {
                return ResourceManager.GetString("RECORD_ACTIONS_PERFORMED", resourceCulture);
            }
        }
        
        internal static string RECORD_CUTOFF_SEARCH {
            get {
                return ResourceManager.GetString("RECORD_CUTOFF_SEARCH", resourceCulture);
            }
        }
        
        internal static string RECORD_FOLDER {
            get {
                return ResourceManager.GetString("RECORD_FOLDER", resourceCulture);
            }
        }
        
        internal static string RECORD_FOLDER_CUTOFF {
            get {
                return ResourceManager.GetString("RECORD_FOLDER_CUTOFF", resourceCulture);
            }
        }
        
        internal static string RECORD_FOLDER_NAME {
            get {
                return ResourceManager.GetString("RECORD_FOLDER_NAME", resourceCulture);
            }
        }
        
        internal static string RECORD_FOLDER_PROPERTIES {
            get {
                return ResourceManager.GetString("RECORD_FOLDER_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string RECORD_FOLDER_TYPE {
            get {
                return ResourceManager.GetString("RECORD_FOLDER_TYPE", resourceCulture);
            }
        }
        
        internal static string RECORD_MANAGEMENT {
            get {
                return ResourceManager.GetString("RECORD_MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string RECORD_MANAGEMENT_ACTIONS {
            get {
                return ResourceManager.GetString("RECORD_MANAGEMENT_ACTIONS", resourceCulture);
            }
        }
        
        internal static string RECORD_MANAGEMENT_HEADER {
            get {
                return ResourceManager.GetString("RECORD_MANAGEMENT_HEADER", resourceCulture);
            }
        }
        
        internal static string RECORD_MANAGEMENT_PROPERTIES {
            get {
                return ResourceManager.GetString("RECORD_MANAGEMENT_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string RECORD_NAME_SEARCH {
            get {
                return ResourceManager.GetString("RECORD_NAME_SEARCH", resourceCulture);
            }
        }
        
        internal static string RECORD_PROPERTIES {
            get {
                return ResourceManager.GetString("RECORD_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string RECORD_SERIES {
            get {
                return ResourceManager.GetString("RECORD_SERIES", resourceCulture);
            }
        }
        
        internal static string RECORD_SERIES_PROP_SEARCH {
            get {
                return ResourceManager.GetString("RECORD_SERIES_PROP_SEARCH", resourceCulture);
            }
        }
        
        internal static string RECORD_SERIES_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("RECORD_SERIES_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        internal static string RECORD_SERIES_SEARCH {
            get {
                return ResourceManager.GetString("RECORD_SERIES_SEARCH", resourceCulture);
            }
        }
        
        internal static string RECORD_SERIES_TYPE {
            get {
                return ResourceManager.GetString("RECORD_SERIES_TYPE", resourceCulture);
            }
        }
        
        internal static string RECORDS {
            get {
                return ResourceManager.GetString("RECORDS", resourceCulture);
            }
        }
        
        internal static string RECORDS_FOR_NARA {
            get {
                return ResourceManager.GetString("RECORDS_FOR_NARA", resourceCulture);
            }
        }
        
        internal static string RECORDS_MANAGEMENT {
            get {
                return ResourceManager.GetString("RECORDS_MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string RECORDS_MANAGEMENT_COLUMN_GROUP_NAME {
            get {
                return ResourceManager.GetString("RECORDS_MANAGEMENT_COLUMN_GROUP_NAME", resourceCulture);
            }
        }
        
        internal static string RECTANGLE {
            get {
                return ResourceManager.GetString("RECTANGLE", resourceCulture);
            }
        }
        
        internal static string RECTANGLE_PROPERTIES {
            get {
                return ResourceManager.GetString("RECTANGLE_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string RECYCLE_APP_POOL_ALERT {
            get {
                return ResourceManager.GetString("RECYCLE_APP_POOL_ALERT", resourceCulture);
            }
        }
        
        internal static string RECYCLE_BIN {
            get {
                return ResourceManager.GetString("RECYCLE_BIN", resourceCulture);
            }
        }
        
        internal static string RECYCLE_BIN_RESTORE_FAILED {
            get {
                return ResourceManager.GetString("RECYCLE_BIN_RESTORE_FAILED", resourceCulture);
            }
        }
        
        internal static string RECYCLE_BIN_SEARCH {
            get {
                return ResourceManager.GetString("RECYCLE_BIN_SEARCH", resourceCulture);
            }
        }
        
        internal static string RECYCLE_BIN_SEARCH_PROMPT {
            get {
                return ResourceManager.GetString("RECYCLE_BIN_SEARCH_PROMPT", resourceCulture);
            }
        }
        
        internal static string RECYCLE_BIN_SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("RECYCLE_BIN_SEARCH_RESULTS", resourceCulture);
            }
        }
        
        internal static string RECYCLE_EFILE_CONFIRM {
            get {
                return ResourceManager.GetString("RECYCLE_EFILE_CONFIRM", resourceCulture);
            }
        }
        
        internal static string RECYCLED_ITEMS_EXPAND {
            get {
                return ResourceManager.GetString("RECYCLED_ITEMS_EXPAND", resourceCulture);
            }
        }
        
        internal static string RED {
            get {
                return ResourceManager.GetString("RED", resourceCulture);
            }
        }
        
        internal static string REDACT {
            get {
                return ResourceManager.GetString("REDACT", resourceCulture);
            }
        }
        
        internal static string REDACTION {
            get {
                return ResourceManager.GetString("REDACTION", resourceCulture);
            }
        }
        
        internal static string REDACTION_PROPERTIES {
            get {
                return ResourceManager.GetString("REDACTION_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string REDACTIONS {
            get {
                return ResourceManager.GetString("REDACTIONS", resourceCulture);
            }
        }
        
        internal static string REDIRECT_URI {
            get {
                return ResourceManager.GetString("REDIRECT_URI", resourceCulture);
            }
        }
        
        internal static string REDO {
            get {
                return ResourceManager.GetString("REDO", resourceCulture);
            }
        }
        
        internal static string REDO_MESSAGE {
            get {
                return ResourceManager.GetString("REDO_MESSAGE", resourceCulture);
            }
        }
        
        internal static string REENTER_PASSWORD_PROMPT {
            get {
                return ResourceManager.GetString("REENTER_PASSWORD_PROMPT", resourceCulture);
            }
        }
        
        internal static string REFERENCE_ID {
            get {
                return ResourceManager.GetString("REFERENCE_ID", resourceCulture);
            }
        }
        
        internal static string REFERRER_CHECK_FAILED {
            get {
                return ResourceManager.GetString("REFERRER_CHECK_FAILED", resourceCulture);
            }
        }
        
        internal static string REFINE_RESULTS {
            get {
                return ResourceManager.GetString("REFINE_RESULTS", resourceCulture);
            }
        }
        
        internal static string REFRESH {
            get {
                return ResourceManager.GetString("REFRESH", resourceCulture);
            }
        }
        
        internal static string REFRESH_FOR_DEFAULT {
            get {
                return ResourceManager.GetString("REFRESH_FOR_DEFAULT", resourceCulture);
            }
        }
        
        internal static string REFRESH_JOURNAL {
            get {
                return ResourceManager.GetString("REFRESH_JOURNAL", resourceCulture);
            }
        }
        
        internal static string REGENERATE {
            get {
                return ResourceManager.GetString("REGENERATE", resourceCulture);
            }
        }
        
        internal static string REGION {
            get {
                return ResourceManager.GetString("REGION", resourceCulture);
            }
        }
        
        internal static string REGULAR_EXPRESSION_CONSTRAINT {
            get {
                return ResourceManager.GetString("REGULAR_EXPRESSION_CONSTRAINT", resourceCulture);
            }
        }
        
        internal static string REGULAR_EXPRESSION_CONSTRAINT_EXAMPLE {
            get {
                return ResourceManager.GetString("REGULAR_EXPRESSION_CONSTRAINT_EXAMPLE", resourceCulture);
            }
        }
        
        internal static string RELATED {
            get {
                return ResourceManager.GetString("RELATED", resourceCulture);
            }
        }
        
        internal static string RELATED_CASES {
            get {
                return ResourceManager.GetString("RELATED_CASES", resourceCulture);
            }
        }
        
        internal static string RELATIONSHIP_PROMPT {
            get {
                return ResourceManager.GetString("RELATIONSHIP_PROMPT", resourceCulture);
            }
        }
        
        internal static string RELATIONSHIP_TYPE_PROMPT {
            get {
                return ResourceManager.GetString("RELATIONSHIP_TYPE_PROMPT", resourceCulture);
            }
        }
        
        internal static string RELATIONSHIPS {
            get {
                return ResourceManager.GetString("RELATIONSHIPS", resourceCulture);
            }
        }
        
        internal static string RELEASE_LOCK_DESCRIPTION {
            get {
                return ResourceManager.GetString("RELEASE_LOCK_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string RELEASE_LOCK_DESCRIPTION_FORMATTER {
            get {
                return ResourceManager.GetString("RELEASE_LOCK_DESCRIPTION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RELEASE_LOCK_PLURAL_SUCCESS {
            get {
                return ResourceManager.GetString("RELEASE_LOCK_PLURAL_SUCCESS", resourceCulture);
            }
        }
        
        internal static string RELEASE_LOCK_SINGULAR_SUCCESS_FORMATTER {
            get {
                return ResourceManager.GetString("RELEASE_LOCK_SINGULAR_SUCCESS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMIND_ME_LATER {
            get {
                return ResourceManager.GetString("REMIND_ME_LATER", resourceCulture);
            }
        }
        
        internal static string REMOTE_ACCESS_WARNING {
            get {
                return ResourceManager.GetString("REMOTE_ACCESS_WARNING", resourceCulture);
            }
        }
        
        internal static string REMOVABLE {
            get {
                return ResourceManager.GetString("REMOVABLE", resourceCulture);
            }
        }
        
        internal static string REMOVE {
            get {
                return ResourceManager.GetString("REMOVE", resourceCulture);
            }
        }
        
        internal static string REMOVE_ALL {
            get {
                return ResourceManager.GetString("REMOVE_ALL", resourceCulture);
            }
        }
        
        internal static string REMOVE_ANNOTATION_ERROR_TEXT_EDIT_ENABLED {
            get {
                return ResourceManager.GetString("REMOVE_ANNOTATION_ERROR_TEXT_EDIT_ENABLED", resourceCulture);
            }
        }
        
        internal static string REMOVE_ANNOTATION_ERROR_TEXT_MODIFIED {
            get {
                return ResourceManager.GetString("REMOVE_ANNOTATION_ERROR_TEXT_MODIFIED", resourceCulture);
            }
        }
        
        internal static string REMOVE_BP {
            get {
                return ResourceManager.GetString("REMOVE_BP", resourceCulture);
            }
        }
        
        internal static string REMOVE_BP_FROM_TOOLBAR {
            get {
                return ResourceManager.GetString("REMOVE_BP_FROM_TOOLBAR", resourceCulture);
            }
        }
        
        internal static string REMOVE_ENTRY_PLURAL_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_ENTRY_PLURAL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_ENTRY_SINGULAR_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_ENTRY_SINGULAR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_EVENT {
            get {
                return ResourceManager.GetString("REMOVE_EVENT", resourceCulture);
            }
        }
        
        internal static string REMOVE_FOLDER {
            get {
                return ResourceManager.GetString("REMOVE_FOLDER", resourceCulture);
            }
        }
        
        internal static string REMOVE_FREEZE {
            get {
                return ResourceManager.GetString("REMOVE_FREEZE", resourceCulture);
            }
        }
        
        internal static string REMOVE_LINK {
            get {
                return ResourceManager.GetString("REMOVE_LINK", resourceCulture);
            }
        }
        
        internal static string REMOVE_MULTI_VALUE_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_MULTI_VALUE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_PAGE {
            get {
                return ResourceManager.GetString("REMOVE_PAGE", resourceCulture);
            }
        }
        
        internal static string REMOVE_RELATIONSHIP {
            get {
                return ResourceManager.GetString("REMOVE_RELATIONSHIP", resourceCulture);
            }
        }
        
        internal static string REMOVE_RULE {
            get {
                return ResourceManager.GetString("REMOVE_RULE", resourceCulture);
            }
        }
        
        internal static string REMOVE_SEARCH {
            get {
                return ResourceManager.GetString("REMOVE_SEARCH", resourceCulture);
            }
        }
        
        internal static string REMOVE_SHORTCUT_PLURAL_ENTRY_PLURAL_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_SHORTCUT_PLURAL_ENTRY_PLURAL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_SHORTCUT_PLURAL_ENTRY_SINGULAR_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_SHORTCUT_PLURAL_ENTRY_SINGULAR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_SHORTCUT_PLURAL_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_SHORTCUT_PLURAL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_SHORTCUT_SINGULAR_ENTRY_PLURAL_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_SHORTCUT_SINGULAR_ENTRY_PLURAL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_SHORTCUT_SINGULAR_ENTRY_SINGULAR_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_SHORTCUT_SINGULAR_ENTRY_SINGULAR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_SHORTCUT_SINGULAR_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVE_SHORTCUT_SINGULAR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REMOVE_SIGNATURE {
            get {
                return ResourceManager.GetString("REMOVE_SIGNATURE", resourceCulture);
            }
        }
        
        internal static string REMOVE_SIGNATURE_EXPANDO {
            get {
                return ResourceManager.GetString("REMOVE_SIGNATURE_EXPANDO", resourceCulture);
            }
        }
        
        internal static string REMOVE_SIGNER {
            get {
                return ResourceManager.GetString("REMOVE_SIGNER", resourceCulture);
            }
        }
        
        internal static string REMOVE_STAR {
            get {
                return ResourceManager.GetString("REMOVE_STAR", resourceCulture);
            }
        }
        
        internal static string REMOVE_TAG {
            get {
                return ResourceManager.GetString("REMOVE_TAG", resourceCulture);
            }
        }
        
        internal static string REMOVE_VOLUME {
            get {
                return ResourceManager.GetString("REMOVE_VOLUME", resourceCulture);
            }
        }
        
        internal static string REMOVED_MULTIPLE_ENTRIES {
            get {
                return ResourceManager.GetString("REMOVED_MULTIPLE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string REMOVED_STAR_CONFIRMATION {
            get {
                return ResourceManager.GetString("REMOVED_STAR_CONFIRMATION", resourceCulture);
            }
        }
        
        internal static string REMOVED_USERS_FORMATTER {
            get {
                return ResourceManager.GetString("REMOVED_USERS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RENAME {
            get {
                return ResourceManager.GetString("RENAME", resourceCulture);
            }
        }
        
        internal static string RENAME_FOLDER_FORMATTER {
            get {
                return ResourceManager.GetString("RENAME_FOLDER_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RENAME_FORMATTER {
            get {
                return ResourceManager.GetString("RENAME_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RENAME_STAMP {
            get {
                return ResourceManager.GetString("RENAME_STAMP", resourceCulture);
            }
        }
        
        internal static string RENAMED_COLUMN_PROFILE_FORMATTER {
            get {
                return ResourceManager.GetString("RENAMED_COLUMN_PROFILE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RENEW_CONNECTION_TITLE {
            get {
                return ResourceManager.GetString("RENEW_CONNECTION_TITLE", resourceCulture);
            }
        }
        
        internal static string REOPEN {
            get {
                return ResourceManager.GetString("REOPEN", resourceCulture);
            }
        }
        
        internal static string REOPEN_DESCRIPTION {
            get {
                return ResourceManager.GetString("REOPEN_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string REOPEN_DOCUMENT_AFTER_INSTALL {
            get {
                return ResourceManager.GetString("REOPEN_DOCUMENT_AFTER_INSTALL", resourceCulture);
            }
        }
        
        internal static string REOPEN_DOCUMENT_AFTER_UPGRADE {
            get {
                return ResourceManager.GetString("REOPEN_DOCUMENT_AFTER_UPGRADE", resourceCulture);
            }
        }
        
        internal static string REORDER_DISABLED_PROMPT {
            get {
                return ResourceManager.GetString("REORDER_DISABLED_PROMPT", resourceCulture);
            }
        }
        
        internal static string REPLACE {
            get {
                return ResourceManager.GetString("REPLACE", resourceCulture);
            }
        }
        
        internal static string REPLACE_AN_EXISTING_COLUMN_PROFILE {
            get {
                return ResourceManager.GetString("REPLACE_AN_EXISTING_COLUMN_PROFILE", resourceCulture);
            }
        }
        
        internal static string REPLACE_AS_EXISTING_SEARCH {
            get {
                return ResourceManager.GetString("REPLACE_AS_EXISTING_SEARCH", resourceCulture);
            }
        }
        
        internal static string REPLACE_EXISTING_FILTER {
            get {
                return ResourceManager.GetString("REPLACE_EXISTING_FILTER", resourceCulture);
            }
        }
        
        internal static string REPLY_ADDRESS_HEADER {
            get {
                return ResourceManager.GetString("REPLY_ADDRESS_HEADER", resourceCulture);
            }
        }
        
        internal static string REPLY_DISPLAY_NAME_HEADER {
            get {
                return ResourceManager.GetString("REPLY_DISPLAY_NAME_HEADER", resourceCulture);
            }
        }
        
        internal static string REPO_DISPLAY {
            get {
                return ResourceManager.GetString("REPO_DISPLAY", resourceCulture);
            }
        }
        
        internal static string REPORT_FORMAT {
            get {
                return ResourceManager.GetString("REPORT_FORMAT", resourceCulture);
            }
        }
        
        internal static string REPORT_TYPE {
            get {
                return ResourceManager.GetString("REPORT_TYPE", resourceCulture);
            }
        }
        
        internal static string REPOS_NAME {
            get {
                return ResourceManager.GetString("REPOS_NAME", resourceCulture);
            }
        }
        
        internal static string REPOSITORIES {
            get {
                return ResourceManager.GetString("REPOSITORIES", resourceCulture);
            }
        }
        
        internal static string REPOSITORIES_LOWERCASE {
            get {
                return ResourceManager.GetString("REPOSITORIES_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string REPOSITORY {
            get {
                return ResourceManager.GetString("REPOSITORY", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_GROUP {
            get {
                return ResourceManager.GetString("REPOSITORY_GROUP", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_LOWERCASE {
            get {
                return ResourceManager.GetString("REPOSITORY_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_NAME_ALREADY_EXIST_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("REPOSITORY_NAME_ALREADY_EXIST_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_NAMED_USER {
            get {
                return ResourceManager.GetString("REPOSITORY_NAMED_USER", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_NOT_FOUND_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("REPOSITORY_NOT_FOUND_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_PICKER {
            get {
                return ResourceManager.GetString("REPOSITORY_PICKER", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_USER {
            get {
                return ResourceManager.GetString("REPOSITORY_USER", resourceCulture);
            }
        }
        
        internal static string REQUEST_CANCELLED {
            get {
                return ResourceManager.GetString("REQUEST_CANCELLED", resourceCulture);
            }
        }
        
        internal static string REQUEST_OBJECT_IS_NULL {
            get {
                return ResourceManager.GetString("REQUEST_OBJECT_IS_NULL", resourceCulture);
            }
        }
        
        internal static string REQUEST_SIGNATURE {
            get {
                return ResourceManager.GetString("REQUEST_SIGNATURE", resourceCulture);
            }
        }
        
        internal static string REQUESTED_OPERATION_FAILED_ACCESS_OR_FEATURE_RIGHTS_ERROR {
            get {
                return ResourceManager.GetString("REQUESTED_OPERATION_FAILED_ACCESS_OR_FEATURE_RIGHTS_ERROR", resourceCulture);
            }
        }
        
        internal static string REQUIRE_HTTPS_WITH_HTTPS_REDIRECTION {
            get {
                return ResourceManager.GetString("REQUIRE_HTTPS_WITH_HTTPS_REDIRECTION", resourceCulture);
            }
        }
        
        internal static string REQUIRE_HTTPS_WITH_LFDS {
            get {
                return ResourceManager.GetString("REQUIRE_HTTPS_WITH_LFDS", resourceCulture);
            }
        }
        
        internal static string REQUIRED {
            get {
                return ResourceManager.GetString("REQUIRED", resourceCulture);
            }
        }
        
        internal static string REQUIRED_FIELD {
            get {
                return ResourceManager.GetString("REQUIRED_FIELD", resourceCulture);
            }
        }
        
        internal static string REQUIRED_FIELD_EMPTY {
            get {
                return ResourceManager.GetString("REQUIRED_FIELD_EMPTY", resourceCulture);
            }
        }
        
        internal static string REQUIRED_FOR_ALL_TEMPLATES {
            get {
                return ResourceManager.GetString("REQUIRED_FOR_ALL_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string REQUIRED_FOR_THIS_TEMPLATE {
            get {
                return ResourceManager.GetString("REQUIRED_FOR_THIS_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string REQUIRED_LOWERCASE {
            get {
                return ResourceManager.GetString("REQUIRED_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string REQUIRES_DIG_SIG_ACTIVEX {
            get {
                return ResourceManager.GetString("REQUIRES_DIG_SIG_ACTIVEX", resourceCulture);
            }
        }
        
        internal static string RESET {
            get {
                return ResourceManager.GetString("RESET", resourceCulture);
            }
        }
        
        internal static string RESET_ALL {
            get {
                return ResourceManager.GetString("RESET_ALL", resourceCulture);
            }
        }
        
        internal static string RESET_COLUMNS_TITLE {
            get {
                return ResourceManager.GetString("RESET_COLUMNS_TITLE", resourceCulture);
            }
        }
        
        internal static string RESET_CONFIRMATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("RESET_CONFIRMATION_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string RESET_ORDER {
            get {
                return ResourceManager.GetString("RESET_ORDER", resourceCulture);
            }
        }
        
        internal static string RESET_SEARCH {
            get {
                return ResourceManager.GetString("RESET_SEARCH", resourceCulture);
            }
        }
        
        internal static string RESET_SEARCH_FILTERS_TO_DEFAULT {
            get {
                return ResourceManager.GetString("RESET_SEARCH_FILTERS_TO_DEFAULT", resourceCulture);
            }
        }
        
        internal static string RESET_SEARCH_TYPES {
            get {
                return ResourceManager.GetString("RESET_SEARCH_TYPES", resourceCulture);
            }
        }
        
        internal static string RESET_TOOLBAR {
            get {
                return ResourceManager.GetString("RESET_TOOLBAR", resourceCulture);
            }
        }
        
        internal static string RESET_ZOOM {
            get {
                return ResourceManager.GetString("RESET_ZOOM", resourceCulture);
            }
        }
        
        internal static string RESETTING_TO_DESCRIPTION {
            get {
                return ResourceManager.GetString("RESETTING_TO_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string RESETTING_TO_DESCRIPTION_NO_BP {
            get {
                return ResourceManager.GetString("RESETTING_TO_DESCRIPTION_NO_BP", resourceCulture);
            }
        }
        
        internal static string RESOLVE_SHORTCUT_WARNING {
            get {
                return ResourceManager.GetString("RESOLVE_SHORTCUT_WARNING", resourceCulture);
            }
        }
        
        internal static string RESPONSIVE_COLUMN_PICKER_NOTE {
            get {
                return ResourceManager.GetString("RESPONSIVE_COLUMN_PICKER_NOTE", resourceCulture);
            }
        }
        
        internal static string RESTORE {
            get {
                return ResourceManager.GetString("RESTORE", resourceCulture);
            }
        }
        
        internal static string RESTORE_DEFAULT_SETTINGS {
            get {
                return ResourceManager.GetString("RESTORE_DEFAULT_SETTINGS", resourceCulture);
            }
        }
        
        internal static string RESTORE_DEFAULT_SETTINGS_PROMPT {
            get {
                return ResourceManager.GetString("RESTORE_DEFAULT_SETTINGS_PROMPT", resourceCulture);
            }
        }
        
        internal static string RESTORE_ENTRY_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("RESTORE_ENTRY_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RESTORE_FAILED {
            get {
                return ResourceManager.GetString("RESTORE_FAILED", resourceCulture);
            }
        }
        
        internal static string RESTORE_PAGE_ORIGINAL_LOCATION {
            get {
                return ResourceManager.GetString("RESTORE_PAGE_ORIGINAL_LOCATION", resourceCulture);
            }
        }
        
        internal static string RESTORE_SUCCEEDED {
            get {
                return ResourceManager.GetString("RESTORE_SUCCEEDED", resourceCulture);
            }
        }
        
        internal static string RESTORE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("RESTORE_SUCCESSFUL", resourceCulture);
            }
        }
        
        internal static string RESTORE_TO_ENTRYS_ORIGINAL_LOCATION {
            get {
                return ResourceManager.GetString("RESTORE_TO_ENTRYS_ORIGINAL_LOCATION", resourceCulture);
            }
        }
        
        internal static string RESTORE_TO_ENTRYS_ORIGINAL_LOCATION_NOT_ACCESSIBLE {
            get {
                return ResourceManager.GetString("RESTORE_TO_ENTRYS_ORIGINAL_LOCATION_NOT_ACCESSIBLE", resourceCulture);
            }
        }
        
        internal static string RESTORE_TO_THE_SPECIFIED_FOLDER {
            get {
                return ResourceManager.GetString("RESTORE_TO_THE_SPECIFIED_FOLDER", resourceCulture);
            }
        }
        
        internal static string RESTORED_ALL_DELETED_ITEM {
            get {
                return ResourceManager.GetString("RESTORED_ALL_DELETED_ITEM", resourceCulture);
            }
        }
        
        internal static string RESTORED_DELETED_ITEM {
            get {
                return ResourceManager.GetString("RESTORED_DELETED_ITEM", resourceCulture);
            }
        }
        
        internal static string RESTORES_DEFAULT_ZOOM {
            get {
                return ResourceManager.GetString("RESTORES_DEFAULT_ZOOM", resourceCulture);
            }
        }
        
        internal static string RESTORING {
            get {
                return ResourceManager.GetString("RESTORING", resourceCulture);
            }
        }
        
        internal static string RESTORING_ENTRIES_FORMATTER {
            get {
                return ResourceManager.GetString("RESTORING_ENTRIES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RESTORING_PAGE_FORMATTER {
            get {
                return ResourceManager.GetString("RESTORING_PAGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RESTRICT_VALUES {
            get {
                return ResourceManager.GetString("RESTRICT_VALUES", resourceCulture);
            }
        }
        
        internal static string RESTRICTED {
            get {
                return ResourceManager.GetString("RESTRICTED", resourceCulture);
            }
        }
        
        internal static string RESTRICTION_PROMPT {
            get {
                return ResourceManager.GetString("RESTRICTION_PROMPT", resourceCulture);
            }
        }
        
        internal static string RESULT_DISPLAY {
            get {
                return ResourceManager.GetString("RESULT_DISPLAY", resourceCulture);
            }
        }
        
        internal static string RESULT_PROMPT_X_FORMATTER {
            get {
                return ResourceManager.GetString("RESULT_PROMPT_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string RESULTS_TRUNCATED {
            get {
                return ResourceManager.GetString("RESULTS_TRUNCATED", resourceCulture);
            }
        }
    }
}
