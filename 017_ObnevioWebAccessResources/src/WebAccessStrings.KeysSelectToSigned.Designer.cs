namespace Obnevio.WebAccess.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class WebAccessStrings {
        
        internal static string SELECT_VOLUMES {
            get {
                return ResourceManager.GetString("SELECT_VOLUMES", resourceCulture);
            }
        }
        
        internal static string SELECTED {
            get {
                return ResourceManager.GetString("SELECTED", resourceCulture);
            }
        }
        
        internal static string SELECTED_BP {
            get {
                return ResourceManager.GetString("SELECTED_BP", resourceCulture);
            }
        }
        
        internal static string SELECTED_COLUMNS {
            get {
                return ResourceManager.GetString("SELECTED_COLUMNS", resourceCulture);
            }
        }
        
        internal static string SELECTED_DOCUMENTS_HAVE_NO_IMAGES_PAGES {
            get {
                return ResourceManager.GetString("SELECTED_DOCUMENTS_HAVE_NO_IMAGES_PAGES", resourceCulture);
            }
        }
        
        internal static string SELECTED_ENTRIES {
            get {
                return ResourceManager.GetString("SELECTED_ENTRIES", resourceCulture);
            }
        }
        
        internal static string SELECTED_ENTRIES_CONTAIN_NON_RECORDS {
            get {
                return ResourceManager.GetString("SELECTED_ENTRIES_CONTAIN_NON_RECORDS", resourceCulture);
            }
        }
        
        internal static string SELECTED_ENTRY {
            get {
                return ResourceManager.GetString("SELECTED_ENTRY", resourceCulture);
            }
        }
        
        internal static string SELECTED_ENTRY_IS_NOT_A_RECORD_SERIES_FOLDER {
            get {
                return ResourceManager.GetString("SELECTED_ENTRY_IS_NOT_A_RECORD_SERIES_FOLDER", resourceCulture);
            }
        }
        
        internal static string SELECTED_ENTRY_NEITHER_DOCUMENT_NOR_SHORTCUT_ERROR {
            get {
                return ResourceManager.GetString("SELECTED_ENTRY_NEITHER_DOCUMENT_NOR_SHORTCUT_ERROR", resourceCulture);
            }
        }
        
        internal static string SELECTED_FOLDERS_PROMPT {
            get {
                return ResourceManager.GetString("SELECTED_FOLDERS_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECTED_IMAGE_TOO_LARGE {
            get {
                return ResourceManager.GetString("SELECTED_IMAGE_TOO_LARGE", resourceCulture);
            }
        }
        
        internal static string SELECTED_LOGIN_PROFILE_NOT_AUTO_LOGIN {
            get {
                return ResourceManager.GetString("SELECTED_LOGIN_PROFILE_NOT_AUTO_LOGIN", resourceCulture);
            }
        }
        
        internal static string SELECTED_LOWERCASE {
            get {
                return ResourceManager.GetString("SELECTED_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string SELECTED_PAGE_RANGE {
            get {
                return ResourceManager.GetString("SELECTED_PAGE_RANGE", resourceCulture);
            }
        }
        
        internal static string SELECTED_USERS {
            get {
                return ResourceManager.GetString("SELECTED_USERS", resourceCulture);
            }
        }
        
        internal static string SELECTION {
            get {
                return ResourceManager.GetString("SELECTION", resourceCulture);
            }
        }
        
        internal static string SELECTION_TOOL {
            get {
                return ResourceManager.GetString("SELECTION_TOOL", resourceCulture);
            }
        }
        
        internal static string SEND {
            get {
                return ResourceManager.GetString("SEND", resourceCulture);
            }
        }
        
        internal static string SEND_AS_EMAIL {
            get {
                return ResourceManager.GetString("SEND_AS_EMAIL", resourceCulture);
            }
        }
        
        internal static string SEND_AS_PAGES {
            get {
                return ResourceManager.GetString("SEND_AS_PAGES", resourceCulture);
            }
        }
        
        internal static string SEND_AS_PROMPT {
            get {
                return ResourceManager.GetString("SEND_AS_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEND_DOC_IN_EMAIL {
            get {
                return ResourceManager.GetString("SEND_DOC_IN_EMAIL", resourceCulture);
            }
        }
        
        internal static string SEND_DOC_IN_EMAIL_LBL_DOCUMENT {
            get {
                return ResourceManager.GetString("SEND_DOC_IN_EMAIL_LBL_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string SEND_EMAIL {
            get {
                return ResourceManager.GetString("SEND_EMAIL", resourceCulture);
            }
        }
        
        internal static string SEND_PAGE_IN_EMAIL {
            get {
                return ResourceManager.GetString("SEND_PAGE_IN_EMAIL", resourceCulture);
            }
        }
        
        internal static string SEND_PAGES_IN_EMAIL {
            get {
                return ResourceManager.GetString("SEND_PAGES_IN_EMAIL", resourceCulture);
            }
        }
        
        internal static string SEND_TO_BACK {
            get {
                return ResourceManager.GetString("SEND_TO_BACK", resourceCulture);
            }
        }
        
        internal static string SEND_USING_OUTLOOK {
            get {
                return ResourceManager.GetString("SEND_USING_OUTLOOK", resourceCulture);
            }
        }
        
        internal static string SEND_USING_WEB_ACCESS {
            get {
                return ResourceManager.GetString("SEND_USING_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string SENDER {
            get {
                return ResourceManager.GetString("SENDER", resourceCulture);
            }
        }
        
        internal static string SENDER_ADDRESS_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("SENDER_ADDRESS_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        internal static string SENDER_EMAIL {
            get {
                return ResourceManager.GetString("SENDER_EMAIL", resourceCulture);
            }
        }
        
        internal static string SENDING_EMAIL {
            get {
                return ResourceManager.GetString("SENDING_EMAIL", resourceCulture);
            }
        }
        
        internal static string SENDING_ENVELOPE {
            get {
                return ResourceManager.GetString("SENDING_ENVELOPE", resourceCulture);
            }
        }
        
        internal static string SENT {
            get {
                return ResourceManager.GetString("SENT", resourceCulture);
            }
        }
        
        internal static string SENT_BY_USER_TOKEN_FROM_LFWA {
            get {
                return ResourceManager.GetString("SENT_BY_USER_TOKEN_FROM_LFWA", resourceCulture);
            }
        }
        
        internal static string SENT_BY_WEB_ACCESS {
            get {
                return ResourceManager.GetString("SENT_BY_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string SENTENCES_OF_LOWERCASE {
            get {
                return ResourceManager.GetString("SENTENCES_OF_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string SEPTEMBER {
            get {
                return ResourceManager.GetString("SEPTEMBER", resourceCulture);
            }
        }
        
        internal static string SERVER {
            get {
                return ResourceManager.GetString("SERVER", resourceCulture);
            }
        }
        
        internal static string SERVER_DO_NOT_HAVE_RM_FEATURE {
            get {
                return ResourceManager.GetString("SERVER_DO_NOT_HAVE_RM_FEATURE", resourceCulture);
            }
        }
        
        internal static string SERVER_INFORMATION_RETRIEVAL_ERROR {
            get {
                return ResourceManager.GetString("SERVER_INFORMATION_RETRIEVAL_ERROR", resourceCulture);
            }
        }
        
        internal static string SERVER_NAME {
            get {
                return ResourceManager.GetString("SERVER_NAME", resourceCulture);
            }
        }
        
        internal static string SERVER_NAME_IS_NOT_FQDN_WARNING {
            get {
                return ResourceManager.GetString("SERVER_NAME_IS_NOT_FQDN_WARNING", resourceCulture);
            }
        }
        
        internal static string SERVER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("SERVER_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string SERVER_SERIAL_PROMPT_LOWERCASE {
            get {
                return ResourceManager.GetString("SERVER_SERIAL_PROMPT_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string SERVER_VERSION_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("SERVER_VERSION_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string SERVER_WRONG_VERSION_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("SERVER_WRONG_VERSION_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string SERVICE_UNAVAILABLE_NO_CLAIMS {
            get {
                return ResourceManager.GetString("SERVICE_UNAVAILABLE_NO_CLAIMS", resourceCulture);
            }
        }
        
        internal static string SERVICES {
            get {
                return ResourceManager.GetString("SERVICES", resourceCulture);
            }
        }
        
        internal static string SESSION_COUNT_TOKEN_PROMPT {
            get {
                return ResourceManager.GetString("SESSION_COUNT_TOKEN_PROMPT", resourceCulture);
            }
        }
        
        internal static string SESSION_TIMEOUT_ERROR_RELOG_WARNING_FORMATTER {
            get {
                return ResourceManager.GetString("SESSION_TIMEOUT_ERROR_RELOG_WARNING_FORMATTER", resourceCulture);
            }
        }
        
        internal static string SET {
            get {
                return ResourceManager.GetString("SET", resourceCulture);
            }
        }
        
        internal static string SET_A_PASSWORD {
            get {
                return ResourceManager.GetString("SET_A_PASSWORD", resourceCulture);
            }
        }
        
        internal static string SET_AUDIT_REASON_ERROR {
            get {
                return ResourceManager.GetString("SET_AUDIT_REASON_ERROR", resourceCulture);
            }
        }
        
        internal static string SET_AUDIT_REASON_FAILED_ERROR {
            get {
                return ResourceManager.GetString("SET_AUDIT_REASON_FAILED_ERROR", resourceCulture);
            }
        }
        
        internal static string SET_EVENT {
            get {
                return ResourceManager.GetString("SET_EVENT", resourceCulture);
            }
        }
        
        internal static string SET_EVENT_DATE {
            get {
                return ResourceManager.GetString("SET_EVENT_DATE", resourceCulture);
            }
        }
        
        internal static string SET_EVENT_DATE_CTRL_ALL_MSG {
            get {
                return ResourceManager.GetString("SET_EVENT_DATE_CTRL_ALL_MSG", resourceCulture);
            }
        }
        
        internal static string SET_EVENT_DATE_CTRL_ANY_MSG {
            get {
                return ResourceManager.GetString("SET_EVENT_DATE_CTRL_ANY_MSG", resourceCulture);
            }
        }
        
        internal static string SET_EVENT_DATE_STRING {
            get {
                return ResourceManager.GetString("SET_EVENT_DATE_STRING", resourceCulture);
            }
        }
        
        internal static string SET_REVIEW_DATE {
            get {
                return ResourceManager.GetString("SET_REVIEW_DATE", resourceCulture);
            }
        }
        
        internal static string SET_SHARE_EXPIRATION {
            get {
                return ResourceManager.GetString("SET_SHARE_EXPIRATION", resourceCulture);
            }
        }
        
        internal static string SET_TRANSFER_TO_NARA {
            get {
                return ResourceManager.GetString("SET_TRANSFER_TO_NARA", resourceCulture);
            }
        }
        
        internal static string SETTING_IMAGE_FORMAT_PROMPT {
            get {
                return ResourceManager.GetString("SETTING_IMAGE_FORMAT_PROMPT", resourceCulture);
            }
        }
        
        internal static string SETTING_REQUIRES_EMAIL_PLUGIN_NOTE {
            get {
                return ResourceManager.GetString("SETTING_REQUIRES_EMAIL_PLUGIN_NOTE", resourceCulture);
            }
        }
        
        internal static string SETTINGS {
            get {
                return ResourceManager.GetString("SETTINGS", resourceCulture);
            }
        }
        
        internal static string SETTINGS_CHANGE_READONLY_CONN_MSG {
            get {
                return ResourceManager.GetString("SETTINGS_CHANGE_READONLY_CONN_MSG", resourceCulture);
            }
        }
        
        internal static string SETTINGS_LOCKDOWN_OPTIONS {
            get {
                return ResourceManager.GetString("SETTINGS_LOCKDOWN_OPTIONS", resourceCulture);
            }
        }
        
        internal static string SETTINGS_SAVED {
            get {
                return ResourceManager.GetString("SETTINGS_SAVED", resourceCulture);
            }
        }
        
        internal static string SETTINGSMODULES_EMAIL_COMBINECHECK {
            get {
                return ResourceManager.GetString("SETTINGSMODULES_EMAIL_COMBINECHECK", resourceCulture);
            }
        }
        
        internal static string SETTINGSMODULES_EMAIL_WARNCHECK {
            get {
                return ResourceManager.GetString("SETTINGSMODULES_EMAIL_WARNCHECK", resourceCulture);
            }
        }
        
        internal static string SHAPE {
            get {
                return ResourceManager.GetString("SHAPE", resourceCulture);
            }
        }
        
        internal static string SHAPES {
            get {
                return ResourceManager.GetString("SHAPES", resourceCulture);
            }
        }
        
        internal static string SHARE {
            get {
                return ResourceManager.GetString("SHARE", resourceCulture);
            }
        }
        
        internal static string SHARE_LINK_DESCRIPTION {
            get {
                return ResourceManager.GetString("SHARE_LINK_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string SHARE_SIZE_EXCEEDED {
            get {
                return ResourceManager.GetString("SHARE_SIZE_EXCEEDED", resourceCulture);
            }
        }
        
        internal static string SHARE_SIZE_WARNING {
            get {
                return ResourceManager.GetString("SHARE_SIZE_WARNING", resourceCulture);
            }
        }
        
        internal static string SHARE_STATUS_1 {
            get {
                return ResourceManager.GetString("SHARE_STATUS_1", resourceCulture);
            }
        }
        
        internal static string SHARE_STATUS_2 {
            get {
                return ResourceManager.GetString("SHARE_STATUS_2", resourceCulture);
            }
        }
        
        internal static string SHARE_STATUS_3 {
            get {
                return ResourceManager.GetString("SHARE_STATUS_3", resourceCulture);
            }
        }
        
        internal static string SHARE_STATUS_4 {
            get {
                return ResourceManager.GetString("SHARE_STATUS_4", resourceCulture);
            }
        }
        
        internal static string SHARE_STATUS_5 {
            get {
                return ResourceManager.GetString("SHARE_STATUS_5", resourceCulture);
            }
        }
        
        internal static string SHARE_STATUS_6 {
            get {
                return ResourceManager.GetString("SHARE_STATUS_6", resourceCulture);
            }
        }
        
        internal static string SHARE_SUCCESSFULLY_SENT {
            get {
                return ResourceManager.GetString("SHARE_SUCCESSFULLY_SENT", resourceCulture);
            }
        }
        
        internal static string SHARE_VIA {
            get {
                return ResourceManager.GetString("SHARE_VIA", resourceCulture);
            }
        }
        
        internal static string SHARED_ITEMS {
            get {
                return ResourceManager.GetString("SHARED_ITEMS", resourceCulture);
            }
        }
        
        internal static string SHARPNESS {
            get {
                return ResourceManager.GetString("SHARPNESS", resourceCulture);
            }
        }
        
        internal static string SHORT_FIELD_VALIDATOR_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("SHORT_FIELD_VALIDATOR_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        internal static string SHORT_STRING_FIELD_VALIDATOR_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("SHORT_STRING_FIELD_VALIDATOR_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        internal static string SHORTCUT {
            get {
                return ResourceManager.GetString("SHORTCUT", resourceCulture);
            }
        }
        
        internal static string SHORTCUT_ENTRY_FORMATTER {
            get {
                return ResourceManager.GetString("SHORTCUT_ENTRY_FORMATTER", resourceCulture);
            }
        }
        
        internal static string SHORTCUT_TO {
            get {
                return ResourceManager.GetString("SHORTCUT_TO", resourceCulture);
            }
        }
        
        internal static string SHORTCUTS {
            get {
                return ResourceManager.GetString("SHORTCUTS", resourceCulture);
            }
        }
        
        internal static string SHORTCUTS_FORMATTER {
            get {
                return ResourceManager.GetString("SHORTCUTS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string SHORTCUTS_PROMPT {
            get {
                return ResourceManager.GetString("SHORTCUTS_PROMPT", resourceCulture);
            }
        }
        
        internal static string SHORTER_THAN_AVERAGE_LOWERCASE {
            get {
                return ResourceManager.GetString("SHORTER_THAN_AVERAGE_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string SHOW {
            get {
                return ResourceManager.GetString("SHOW", resourceCulture);
            }
        }
        
        internal static string SHOW_ADVANCED {
            get {
                return ResourceManager.GetString("SHOW_ADVANCED", resourceCulture);
            }
        }
        
        internal static string SHOW_ADVANCED_SEARCH {
            get {
                return ResourceManager.GetString("SHOW_ADVANCED_SEARCH", resourceCulture);
            }
        }
        
        internal static string SHOW_ALL {
            get {
                return ResourceManager.GetString("SHOW_ALL", resourceCulture);
            }
        }
        
        internal static string SHOW_ALL_BP {
            get {
                return ResourceManager.GetString("SHOW_ALL_BP", resourceCulture);
            }
        }
        
        internal static string SHOW_ALL_MATCHED {
            get {
                return ResourceManager.GetString("SHOW_ALL_MATCHED", resourceCulture);
            }
        }
        
        internal static string SHOW_ANNOTATION_PROPERTIES {
            get {
                return ResourceManager.GetString("SHOW_ANNOTATION_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string SHOW_ANNOTATIONS {
            get {
                return ResourceManager.GetString("SHOW_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string SHOW_ANNOTATIONS_FOR_PROMPT {
            get {
                return ResourceManager.GetString("SHOW_ANNOTATIONS_FOR_PROMPT", resourceCulture);
            }
        }
        
        internal static string SHOW_ANNOTATIONS_PANE {
            get {
                return ResourceManager.GetString("SHOW_ANNOTATIONS_PANE", resourceCulture);
            }
        }
        
        internal static string SHOW_ANNOTATIONS_PROMPT {
            get {
                return ResourceManager.GetString("SHOW_ANNOTATIONS_PROMPT", resourceCulture);
            }
        }
        
        internal static string SHOW_BPS {
            get {
                return ResourceManager.GetString("SHOW_BPS", resourceCulture);
            }
        }
        
        internal static string SHOW_CHANGES {
            get {
                return ResourceManager.GetString("SHOW_CHANGES", resourceCulture);
            }
        }
        
        internal static string SHOW_CONTEXT_LINES {
            get {
                return ResourceManager.GetString("SHOW_CONTEXT_LINES", resourceCulture);
            }
        }
        
        internal static string SHOW_CUSTOM_PROPERTIES_OPTIONAL {
            get {
                return ResourceManager.GetString("SHOW_CUSTOM_PROPERTIES_OPTIONAL", resourceCulture);
            }
        }
        
        internal static string SHOW_CUSTOM_TAB_BASED_ON_FOLDER {
            get {
                return ResourceManager.GetString("SHOW_CUSTOM_TAB_BASED_ON_FOLDER", resourceCulture);
            }
        }
        
        internal static string SHOW_CUSTOM_TAB_BASED_ON_METADATA {
            get {
                return ResourceManager.GetString("SHOW_CUSTOM_TAB_BASED_ON_METADATA", resourceCulture);
            }
        }
        
        internal static string SHOW_CUSTOM_TAB_BASED_ON_USER {
            get {
                return ResourceManager.GetString("SHOW_CUSTOM_TAB_BASED_ON_USER", resourceCulture);
            }
        }
        
        internal static string SHOW_DETAILS {
            get {
                return ResourceManager.GetString("SHOW_DETAILS", resourceCulture);
            }
        }
        
        internal static string SHOW_FIELDS {
            get {
                return ResourceManager.GetString("SHOW_FIELDS", resourceCulture);
            }
        }
        
        internal static string SHOW_FULL_RESULTS {
            get {
                return ResourceManager.GetString("SHOW_FULL_RESULTS", resourceCulture);
            }
        }
        
        internal static string SHOW_GEO_LOCATION {
            get {
                return ResourceManager.GetString("SHOW_GEO_LOCATION", resourceCulture);
            }
        }
        
        internal static string SHOW_HIDE_ANNOTATIONS {
            get {
                return ResourceManager.GetString("SHOW_HIDE_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string SHOW_HIDE_FOCUS_LEFT_PANE {
            get {
                return ResourceManager.GetString("SHOW_HIDE_FOCUS_LEFT_PANE", resourceCulture);
            }
        }
        
        internal static string SHOW_HIDE_FOCUS_METADATA_PANE {
            get {
                return ResourceManager.GetString("SHOW_HIDE_FOCUS_METADATA_PANE", resourceCulture);
            }
        }
        
        internal static string SHOW_HIDE_FOCUS_THUMBNAIL_PANE {
            get {
                return ResourceManager.GetString("SHOW_HIDE_FOCUS_THUMBNAIL_PANE", resourceCulture);
            }
        }
        
        internal static string SHOW_HITS {
            get {
                return ResourceManager.GetString("SHOW_HITS", resourceCulture);
            }
        }
        
        internal static string SHOW_IMAGE {
            get {
                return ResourceManager.GetString("SHOW_IMAGE", resourceCulture);
            }
        }
        
        internal static string SHOW_INHERITED_RIGHTS {
            get {
                return ResourceManager.GetString("SHOW_INHERITED_RIGHTS", resourceCulture);
            }
        }
        
        internal static string SHOW_LATEST_ONLY {
            get {
                return ResourceManager.GetString("SHOW_LATEST_ONLY", resourceCulture);
            }
        }
        
        internal static string SHOW_LEFT_PANE {
            get {
                return ResourceManager.GetString("SHOW_LEFT_PANE", resourceCulture);
            }
        }
        
        internal static string SHOW_MAP {
            get {
                return ResourceManager.GetString("SHOW_MAP", resourceCulture);
            }
        }
        
        internal static string SHOW_ME_HOW {
            get {
                return ResourceManager.GetString("SHOW_ME_HOW", resourceCulture);
            }
        }
        
        internal static string SHOW_METADATA {
            get {
                return ResourceManager.GetString("SHOW_METADATA", resourceCulture);
            }
        }
        
        internal static string SHOW_METADATA_DIALOG_ALWAYS {
            get {
                return ResourceManager.GetString("SHOW_METADATA_DIALOG_ALWAYS", resourceCulture);
            }
        }
        
        internal static string SHOW_METADATA_LINK {
            get {
                return ResourceManager.GetString("SHOW_METADATA_LINK", resourceCulture);
            }
        }
        
        internal static string SHOW_METADATA_LINK_EXPLANATION {
            get {
                return ResourceManager.GetString("SHOW_METADATA_LINK_EXPLANATION", resourceCulture);
            }
        }
        
        internal static string SHOW_MORE {
            get {
                return ResourceManager.GetString("SHOW_MORE", resourceCulture);
            }
        }
        
        internal static string SHOW_ON_SCREEN {
            get {
                return ResourceManager.GetString("SHOW_ON_SCREEN", resourceCulture);
            }
        }
        
        internal static string SHOW_ONE_COLUMN {
            get {
                return ResourceManager.GetString("SHOW_ONE_COLUMN", resourceCulture);
            }
        }
        
        internal static string SHOW_PREVIEW {
            get {
                return ResourceManager.GetString("SHOW_PREVIEW", resourceCulture);
            }
        }
        
        internal static string SHOW_RANKED_SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("SHOW_RANKED_SEARCH_RESULTS", resourceCulture);
            }
        }
        
        internal static string SHOW_REPOSITORY_PICKER {
            get {
                return ResourceManager.GetString("SHOW_REPOSITORY_PICKER", resourceCulture);
            }
        }
        
        internal static string SHOW_RIGHT_PANE {
            get {
                return ResourceManager.GetString("SHOW_RIGHT_PANE", resourceCulture);
            }
        }
        
        internal static string SHOW_RIGHTS {
            get {
                return ResourceManager.GetString("SHOW_RIGHTS", resourceCulture);
            }
        }
        
        internal static string SHOW_SEARCH_OPTIONS {
            get {
                return ResourceManager.GetString("SHOW_SEARCH_OPTIONS", resourceCulture);
            }
        }
        
        internal static string SHOW_SYNTAX {
            get {
                return ResourceManager.GetString("SHOW_SYNTAX", resourceCulture);
            }
        }
        
        internal static string SHOW_TEXT {
            get {
                return ResourceManager.GetString("SHOW_TEXT", resourceCulture);
            }
        }
        
        internal static string SHOW_THUMBNAILS {
            get {
                return ResourceManager.GetString("SHOW_THUMBNAILS", resourceCulture);
            }
        }
        
        internal static string SHOW_TO_ALL_USERS {
            get {
                return ResourceManager.GetString("SHOW_TO_ALL_USERS", resourceCulture);
            }
        }
        
        internal static string SHOW_TWO_COLUMNS {
            get {
                return ResourceManager.GetString("SHOW_TWO_COLUMNS", resourceCulture);
            }
        }
        
        internal static string SHOW_WINAUTH_CHECK {
            get {
                return ResourceManager.GetString("SHOW_WINAUTH_CHECK", resourceCulture);
            }
        }
        
        internal static string SHOWING_FIRST_X_PAGES {
            get {
                return ResourceManager.GetString("SHOWING_FIRST_X_PAGES", resourceCulture);
            }
        }
        
        internal static string SHOWING_PARTIAL_RESULTS {
            get {
                return ResourceManager.GetString("SHOWING_PARTIAL_RESULTS", resourceCulture);
            }
        }
        
        internal static string SIGCOUNT_IN_VERSION_FORMATTER {
            get {
                return ResourceManager.GetString("SIGCOUNT_IN_VERSION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string SIGN {
            get {
                return ResourceManager.GetString("SIGN", resourceCulture);
            }
        }
        
        internal static string SIGN_BRIEFCASE {
            get {
                return ResourceManager.GetString("SIGN_BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string SIGN_DOC_IE_32_BIT_ONLY {
            get {
                return ResourceManager.GetString("SIGN_DOC_IE_32_BIT_ONLY", resourceCulture);
            }
        }
        
        internal static string SIGN_DOC_IE_ONLY {
            get {
                return ResourceManager.GetString("SIGN_DOC_IE_ONLY", resourceCulture);
            }
        }
        
        internal static string SIGN_DOCUMENT {
            get {
                return ResourceManager.GetString("SIGN_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string SIGN_DOCUMENT_EXPAND {
            get {
                return ResourceManager.GetString("SIGN_DOCUMENT_EXPAND", resourceCulture);
            }
        }
        
        internal static string SIGN_DOCUMENT_PROMPT {
            get {
                return ResourceManager.GetString("SIGN_DOCUMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string SIGN_DOWNLOAD_TITLE {
            get {
                return ResourceManager.GetString("SIGN_DOWNLOAD_TITLE", resourceCulture);
            }
        }
        
        internal static string SIGN_EXPAND {
            get {
                return ResourceManager.GetString("SIGN_EXPAND", resourceCulture);
            }
        }
        
        internal static string SIGN_IN {
            get {
                return ResourceManager.GetString("SIGN_IN", resourceCulture);
            }
        }
        
        internal static string SIGN_OUT {
            get {
                return ResourceManager.GetString("SIGN_OUT", resourceCulture);
            }
        }
        
        internal static string SIGN_OUT_ALL_REPOSITORIES {
            get {
                return ResourceManager.GetString("SIGN_OUT_ALL_REPOSITORIES", resourceCulture);
            }
        }
        
        internal static string SIGN_OUT_CURRENT_REPOSITORY {
            get {
                return ResourceManager.GetString("SIGN_OUT_CURRENT_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string SIGN_OUT_LFDS {
            get {
                return ResourceManager.GetString("SIGN_OUT_LFDS", resourceCulture);
            }
        }
        
        internal static string SIGN_OUT_MULTIPLE_REPOSITORIES {
            get {
                return ResourceManager.GetString("SIGN_OUT_MULTIPLE_REPOSITORIES", resourceCulture);
            }
        }
        
        internal static string SIGN_VERSION {
            get {
                return ResourceManager.GetString("SIGN_VERSION", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_APPLIED {
            get {
                return ResourceManager.GetString("SIGNATURE_APPLIED", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_COMMENT {
            get {
                return ResourceManager.GetString("SIGNATURE_COMMENT", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_COUNT {
            get {
                return ResourceManager.GetString("SIGNATURE_COUNT", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_DELETE_RIGHT_ALERT {
            get {
                return ResourceManager.GetString("SIGNATURE_DELETE_RIGHT_ALERT", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_DELETED {
            get {
                return ResourceManager.GetString("SIGNATURE_DELETED", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_FAILURE_REASON_FORMATTER {
            get {
                return ResourceManager.GetString("SIGNATURE_FAILURE_REASON_FORMATTER", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_VERIFICATION_INVALID_SIGNATURE_MSG {
            get {
                return ResourceManager.GetString("SIGNATURE_VERIFICATION_INVALID_SIGNATURE_MSG", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_VERIFICATION_UNKNOWN {
            get {
                return ResourceManager.GetString("SIGNATURE_VERIFICATION_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string SIGNATURE_VERIFICATION_UNTRUSTED_SIGNATURE {
            get {
                return ResourceManager.GetString("SIGNATURE_VERIFICATION_UNTRUSTED_SIGNATURE", resourceCulture);
            }
        }
        
        internal static string SIGNATURES {
            get {
                return ResourceManager.GetString("SIGNATURES", resourceCulture);
            }
        }
        
        internal static string SIGNATURES_COUNTERSIGNED_BY_PROMPT {
            get {
                return ResourceManager.GetString("SIGNATURES_COUNTERSIGNED_BY_PROMPT", resourceCulture);
            }
        }
        
        internal static string SIGNED {
            get {
                return ResourceManager.GetString("SIGNED", resourceCulture);
            }
        }
        
        internal static string SIGNED_BY {
            get {
                return ResourceManager.GetString("SIGNED_BY", resourceCulture);
            }
        }
        
        internal static string SIGNED_BY_PROMPT {
            get {
                return ResourceManager.GetString("SIGNED_BY_PROMPT", resourceCulture);
            }
        }
        
        internal static string SIGNED_DATE_PROMPT {
            get {
                return ResourceManager.GetString("SIGNED_DATE_PROMPT", resourceCulture);
            }
        }
        
        internal static string SIGNED_DATE_TIME {
            get {
                return ResourceManager.GetString("SIGNED_DATE_TIME", resourceCulture);
            }
        }
        
        internal static string SIGNED_DATE_TIME_PROMPT {
            get {
                return ResourceManager.GetString("SIGNED_DATE_TIME_PROMPT", resourceCulture);
            }
        }
    }
}
