namespace Obnevio.WebAccess.Resources {
    using System.Web;
        
        
    internal partial class WebAccessStrings {
            
            internal static string SIGNED_DOCUMENT_FORMATTER {
                get {
                    return ResourceManager.GetString("SIGNED_DOCUMENT_FORMATTER", resourceCulture);
                }
            }
            
            internal static string SIGNED_DOCUMENTS_FORMATTER {
                get {
                    return ResourceManager.GetString("SIGNED_DOCUMENTS_FORMATTER", resourceCulture);
                }
            }
            
            internal static string SIGNED_ON_THE_FOLLOWING_DATE {
                get {
                    return ResourceManager.GetString("SIGNED_ON_THE_FOLLOWING_DATE", resourceCulture);
                }
            }
            
            internal static string SIGNED_VERSION {
                get {
                    return ResourceManager.GetString("SIGNED_VERSION", resourceCulture);
                }
            }
            
            internal static string SIGNED_VERSION_PROMPT {
                get {
                    return ResourceManager.GetString("SIGNED_VERSION_PROMPT", resourceCulture);
                }
            }
            
            internal static string SIGNER {
                get {
                    return ResourceManager.GetString("SIGNER", resourceCulture);
                }
            }
            
            internal static string SIGNER_COUNTERSIGNED_FOLLOWING_SIGS {
                get {
                    return ResourceManager.GetString("SIGNER_COUNTERSIGNED_FOLLOWING_SIGS", resourceCulture);
                }
            }
            
            internal static string SIGNER_NAME {
                get {
                    return ResourceManager.GetString("SIGNER_NAME", resourceCulture);
                }
            }
            
            internal static string SIGNER_NAME_REQUIRED {
                get {
                    return ResourceManager.GetString("SIGNER_NAME_REQUIRED", resourceCulture);
                }
            }
            
            internal static string SIGNERS_SIGNATURE_WAS_COUNTERSIGNED_BY {
                get {
                    return ResourceManager.GetString("SIGNERS_SIGNATURE_WAS_COUNTERSIGNED_BY", resourceCulture);
                }
            }
            
            internal static string SIGNING {
                get {
                    return ResourceManager.GetString("SIGNING", resourceCulture);
                }
            }
            
            internal static string SIGNING_IMAGE {
                get {
                    return ResourceManager.GetString("SIGNING_IMAGE", resourceCulture);
                }
            }
            
            internal static string SIGNING_NOT_SUPPORTED_ON_IE_X64 {
                get {
                    return ResourceManager.GetString("SIGNING_NOT_SUPPORTED_ON_IE_X64", resourceCulture);
                }
            }
            
            internal static string SIGNING_OUT {
                get {
                    return ResourceManager.GetString("SIGNING_OUT", resourceCulture);
                }
            }
            
            internal static string SIGNING_PUBLISH_NOTE_ONE {
                get {
                    return ResourceManager.GetString("SIGNING_PUBLISH_NOTE_ONE", resourceCulture);
                }
            }
            
            internal static string SIGNING_PUBLISH_TITLE {
                get {
                    return ResourceManager.GetString("SIGNING_PUBLISH_TITLE", resourceCulture);
                }
            }
            
            internal static string SIGNING_REASON {
                get {
                    return ResourceManager.GetString("SIGNING_REASON", resourceCulture);
                }
            }
            
            internal static string SIGNING_RUNNING_BODY {
                get {
                    return ResourceManager.GetString("SIGNING_RUNNING_BODY", resourceCulture);
                }
            }
            
            internal static string SIGNING_RUNNING_TITLE {
                get {
                    return ResourceManager.GetString("SIGNING_RUNNING_TITLE", resourceCulture);
                }
            }
            
            internal static string SIGNING_TOOL_IE_ONLY {
                get {
                    return ResourceManager.GetString("SIGNING_TOOL_IE_ONLY", resourceCulture);
                }
            }
            
            internal static string SIGNUP_LINK {
                get {
                    return ResourceManager.GetString("SIGNUP_LINK", resourceCulture);
                }
            }
            
            internal static string SILVER {
                get {
                    return ResourceManager.GetString("SILVER", resourceCulture);
                }
            }
            
            internal static string SINCE_YESTERDAY {
                get {
                    return ResourceManager.GetString("SINCE_YESTERDAY", resourceCulture);
                }
            }
            
            internal static string SINCE_YESTERDAY_LOWERCASE {
                get {
                    return ResourceManager.GetString("SINCE_YESTERDAY_LOWERCASE", resourceCulture);
                }
            }
            
            internal static string SINGLE_ENTRY_FAILED_TO_RESTORE_FORMATTER {
                get {
                    return ResourceManager.GetString("SINGLE_ENTRY_FAILED_TO_RESTORE_FORMATTER", resourceCulture);
                }
            }
            
            internal static string SINGLE_PAGE_FAILED_TO_RESTORE_FORMATTER {
                get {
                    return ResourceManager.GetString("SINGLE_PAGE_FAILED_TO_RESTORE_FORMATTER", resourceCulture);
                }
            }
            
            internal static string SIZE {
                get {
                    return ResourceManager.GetString("SIZE", resourceCulture);
                }
            }
            
            internal static string SIZE_PROMPT {
                get {
                    return ResourceManager.GetString("SIZE_PROMPT", resourceCulture);
                }
            }
            
            internal static string SKIP_FILE {
                get {
                    return ResourceManager.GetString("SKIP_FILE", resourceCulture);
                }
            }
            
            internal static string SKIP_THIS_FILE {
                get {
                    return ResourceManager.GetString("SKIP_THIS_FILE", resourceCulture);
                }
            }
            
            internal static string SKIPPED_LARGE_BRIEFCASE {
                get {
                    return ResourceManager.GetString("SKIPPED_LARGE_BRIEFCASE", resourceCulture);
                }
            }
            
            internal static string SKIPPED_MULTIPLE_LARGE_BRIEFCASES {
                get {
                    return ResourceManager.GetString("SKIPPED_MULTIPLE_LARGE_BRIEFCASES", resourceCulture);
                }
            }
            
            internal static string SLASH {
                get {
                    return ResourceManager.GetString("SLASH", resourceCulture);
                }
            }
            
            internal static string SMALL_TEXT_EDIT_WITH_OFFICE_ONLINE {
                get {
                    return ResourceManager.GetString("SMALL_TEXT_EDIT_WITH_OFFICE_ONLINE", resourceCulture);
                }
            }
            
            internal static string SMALL_TEXT_EDIT_WITH_OFFICE_PLUGIN {
                get {
                    return ResourceManager.GetString("SMALL_TEXT_EDIT_WITH_OFFICE_PLUGIN", resourceCulture);
                }
            }
            
            internal static string SMTP_CONFIG_HELPER_TEXT {
                get {
                    return ResourceManager.GetString("SMTP_CONFIG_HELPER_TEXT", resourceCulture);
                }
            }
            
            internal static string SMTP_PASSWORD_REQUIRED_HEADER {
                get {
                    return ResourceManager.GetString("SMTP_PASSWORD_REQUIRED_HEADER", resourceCulture);
                }
            }
            
            internal static string SMTP_SERVER_ERROR_MESSAGE {
                get {
                    return ResourceManager.GetString("SMTP_SERVER_ERROR_MESSAGE", resourceCulture);
                }
            }
            
            internal static string SMTP_SERVER_HEADER {
                get {
                    return ResourceManager.GetString("SMTP_SERVER_HEADER", resourceCulture);
                }
            }
            
            internal static string SOCIAL_BPM_BASE_URL {
                get {
                    return ResourceManager.GetString("SOCIAL_BPM_BASE_URL", resourceCulture);
                }
            }
            
            internal static string SOCIAL_BPM_CONFIG_NEED_SIGNIN_ALERT {
                get {
                    return ResourceManager.GetString("SOCIAL_BPM_CONFIG_NEED_SIGNIN_ALERT", resourceCulture);
                }
            }
            
            internal static string SOCIAL_BPM_CONNECT_REMINDER {
                get {
                    return ResourceManager.GetString("SOCIAL_BPM_CONNECT_REMINDER", resourceCulture);
                }
            }
            
            internal static string SOCIAL_BPM_LOADING {
                get {
                    return ResourceManager.GetString("SOCIAL_BPM_LOADING", resourceCulture);
                }
            }
            
            internal static string SOCIAL_BPM_METADATA_HEADER {
                get {
                    return ResourceManager.GetString("SOCIAL_BPM_METADATA_HEADER", resourceCulture);
                }
            }
            
            internal static string SOCIAL_BPM_VERIFY_ALERT {
                get {
                    return ResourceManager.GetString("SOCIAL_BPM_VERIFY_ALERT", resourceCulture);
                }
            }
            
            internal static string SOCIAL_SECURITY_NUMBER_CONSTRAINT_VIOLATION {
                get {
                    return ResourceManager.GetString("SOCIAL_SECURITY_NUMBER_CONSTRAINT_VIOLATION", resourceCulture);
                }
            }
            
            internal static string SOME_PAGES {
                get {
                    return ResourceManager.GetString("SOME_PAGES", resourceCulture);
                }
            }
            
            internal static string SOME_RECORDS_ELIGIBLE_FOR_ACCESSION {
                get {
                    return ResourceManager.GetString("SOME_RECORDS_ELIGIBLE_FOR_ACCESSION", resourceCulture);
                }
            }
            
            internal static string SOME_RECORDS_ELIGIBLE_FOR_DESTRUCTION {
                get {
                    return ResourceManager.GetString("SOME_RECORDS_ELIGIBLE_FOR_DESTRUCTION", resourceCulture);
                }
            }
            
            internal static string SOME_RECORDS_ELIGIBLE_FOR_DISPOSITION {
                get {
                    return ResourceManager.GetString("SOME_RECORDS_ELIGIBLE_FOR_DISPOSITION", resourceCulture);
                }
            }
            
            internal static string SORT_ASCENDING {
                get {
                    return ResourceManager.GetString("SORT_ASCENDING", resourceCulture);
                }
            }
            
            internal static string SORT_BY_THIS_COLUMN {
                get {
                    return ResourceManager.GetString("SORT_BY_THIS_COLUMN", resourceCulture);
                }
            }
            
            internal static string SORT_COLUMN {
                get {
                    return ResourceManager.GetString("SORT_COLUMN", resourceCulture);
                }
            }
            
            internal static string SORT_COLUMNS_TITLE {
                get {
                    return ResourceManager.GetString("SORT_COLUMNS_TITLE", resourceCulture);
                }
            }
            
            internal static string SORT_DESCENDING {
                get {
                    return ResourceManager.GetString("SORT_DESCENDING", resourceCulture);
                }
            }
            
            internal static string SORT_ORDER {
                get {
                    return ResourceManager.GetString("SORT_ORDER", resourceCulture);
                }
            }
            
            internal static string SOUTH_ABBREVIATION {
                get {
                    return ResourceManager.GetString("SOUTH_ABBREVIATION", resourceCulture);
                }
            }
            
            internal static string SPAN_PERCENT_NOT_VALID_MSG {
                get {
                    return ResourceManager.GetString("SPAN_PERCENT_NOT_VALID_MSG", resourceCulture);
                }
            }
            
            internal static string SPECIFIED_NAME_CONTAINS_INVALID_CHARACTERS {
                get {
                    return ResourceManager.GetString("SPECIFIED_NAME_CONTAINS_INVALID_CHARACTERS", resourceCulture);
                }
            }
            
            internal static string SPECIFIED_WINDOWS_GROUP {
                get {
                    return ResourceManager.GetString("SPECIFIED_WINDOWS_GROUP", resourceCulture);
                }
            }
            
            internal static string SPECIFY_WINDOWS_LOGIN_DOMAIN {
                get {
                    return ResourceManager.GetString("SPECIFY_WINDOWS_LOGIN_DOMAIN", resourceCulture);
                }
            }
            
            internal static string SQUARE {
                get {
                    return ResourceManager.GetString("SQUARE", resourceCulture);
                }
            }
            
            internal static string STAMP {
                get {
                    return ResourceManager.GetString("STAMP", resourceCulture);
                }
            }
            
            internal static string STAMP_CUSTOM_STAMP {
                get {
                    return ResourceManager.GetString("STAMP_CUSTOM_STAMP", resourceCulture);
                }
            }
            
            internal static string STAMP_DELETE_CONFIRM {
                get {
                    return ResourceManager.GetString("STAMP_DELETE_CONFIRM", resourceCulture);
                }
            }
            
            internal static string STAMP_IMPORT_FROM_FILE {
                get {
                    return ResourceManager.GetString("STAMP_IMPORT_FROM_FILE", resourceCulture);
                }
            }
            
            internal static string STAMP_NAME {
                get {
                    return ResourceManager.GetString("STAMP_NAME", resourceCulture);
                }
            }
            
            internal static string STAMP_PROPERTIES {
                get {
                    return ResourceManager.GetString("STAMP_PROPERTIES", resourceCulture);
                }
            }
            
            internal static string STAMP_TEXT_PROMPT {
                get {
                    return ResourceManager.GetString("STAMP_TEXT_PROMPT", resourceCulture);
                }
            }
            
            internal static string STAMP_TOO_BIG_FOR_TARGET_PAGE {
                get {
                    return ResourceManager.GetString("STAMP_TOO_BIG_FOR_TARGET_PAGE", resourceCulture);
                }
            }
            
            internal static string STAMP_TYPE_PROMPT {
                get {
                    return ResourceManager.GetString("STAMP_TYPE_PROMPT", resourceCulture);
                }
            }
            
            internal static string STAMPS {
                get {
                    return ResourceManager.GetString("STAMPS", resourceCulture);
                }
            }
            
            internal static string STANDARD {
                get {
                    return ResourceManager.GetString("STANDARD", resourceCulture);
                }
            }
            
            internal static string STANDARD_SCANNING_MODE_DESCRIPTION {
                get {
                    return ResourceManager.GetString("STANDARD_SCANNING_MODE_DESCRIPTION", resourceCulture);
                }
            }
            
            internal static string STAR_ALL {
                get {
                    return ResourceManager.GetString("STAR_ALL", resourceCulture);
                }
            }
            
            internal static string STARRED_ITEMS {
                get {
                    return ResourceManager.GetString("STARRED_ITEMS", resourceCulture);
                }
            }
            
            internal static string START {
                get {
                    return ResourceManager.GetString("START", resourceCulture);
                }
            }
            
            internal static string START_BP {
                get {
                    return ResourceManager.GetString("START_BP", resourceCulture);
                }
            }
            
            internal static string START_BP_NAME {
                get {
                    return ResourceManager.GetString("START_BP_NAME", resourceCulture);
                }
            }
            
            internal static string START_BP_SENTENCE {
                get {
                    return ResourceManager.GetString("START_BP_SENTENCE", resourceCulture);
                }
            }
            
            internal static string START_BP_SUCCESS {
                get {
                    return ResourceManager.GetString("START_BP_SUCCESS", resourceCulture);
                }
            }
            
            internal static string START_BP_UNSAVED {
                get {
                    return ResourceManager.GetString("START_BP_UNSAVED", resourceCulture);
                }
            }
            
            internal static string START_DATE {
                get {
                    return ResourceManager.GetString("START_DATE", resourceCulture);
                }
            }
            
            internal static string START_STARRED_BP_LABEL {
                get {
                    return ResourceManager.GetString("START_STARRED_BP_LABEL", resourceCulture);
                }
            }
            
            internal static string START_TRACKING {
                get {
                    return ResourceManager.GetString("START_TRACKING", resourceCulture);
                }
            }
            
            internal static string START_TRACKING_FOLDER_VERSIONS {
                get {
                    return ResourceManager.GetString("START_TRACKING_FOLDER_VERSIONS", resourceCulture);
                }
            }
            
            internal static string START_TRACKING_VERSIONS {
                get {
                    return ResourceManager.GetString("START_TRACKING_VERSIONS", resourceCulture);
                }
            }
            
            internal static string START_TRACKING_VERSIONS_DESC {
                get {
                    return ResourceManager.GetString("START_TRACKING_VERSIONS_DESC", resourceCulture);
                }
            }
            
            internal static string START_TRACKING_VERSIONS_TITLE {
                get {
                    return ResourceManager.GetString("START_TRACKING_VERSIONS_TITLE", resourceCulture);
                }
            }
            
            internal static string STARTED {
                get {
                    return ResourceManager.GetString("STARTED", resourceCulture);
                }
            }
            
            internal static string STARTED_OR_ENDED {
                get {
                    return ResourceManager.GetString("STARTED_OR_ENDED", resourceCulture);
                }
            }
            
            internal static string STARTING_FOLDER_ID_DESCRIPTION {
                get {
                    return ResourceManager.GetString("STARTING_FOLDER_ID_DESCRIPTION", resourceCulture);
                }
            }
            
            internal static string STARTING_FOLDER_ID_FRIENDLY_NAME {
                get {
                    return ResourceManager.GetString("STARTING_FOLDER_ID_FRIENDLY_NAME", resourceCulture);
                }
            }
            
            internal static string STATISTICS {
                get {
                    return ResourceManager.GetString("STATISTICS", resourceCulture);
                }
            }
            
            internal static string STATUS {
                get {
                    return ResourceManager.GetString("STATUS", resourceCulture);
                }
            }
            
            internal static string STATUS_FILTER {
                get {
                    return ResourceManager.GetString("STATUS_FILTER", resourceCulture);
                }
            }
            
            internal static string STATUS_HEADING {
                get {
                    return ResourceManager.GetString("STATUS_HEADING", resourceCulture);
                }
            }
            
            internal static string STATUS_PROMPT {
                get {
                    return ResourceManager.GetString("STATUS_PROMPT", resourceCulture);
                }
            }
            
            internal static string STAY_SIGNED_IN {
                get {
                    return ResourceManager.GetString("STAY_SIGNED_IN", resourceCulture);
                }
            }
            
            internal static string STAY_SIGNED_IN_WARNING {
                get {
                    return ResourceManager.GetString("STAY_SIGNED_IN_WARNING", resourceCulture);
                }
            }
            
            internal static string STICKY {
                get {
                    return ResourceManager.GetString("STICKY", resourceCulture);
                }
            }
            
            internal static string STICKY_NOTE {
                get {
                    return ResourceManager.GetString("STICKY_NOTE", resourceCulture);
                }
            }
            
            internal static string STICKY_NOTE_DEFAULT_TEXT {
                get {
                    return ResourceManager.GetString("STICKY_NOTE_DEFAULT_TEXT", resourceCulture);
                }
            }
            
            internal static string STICKY_NOTE_PROPERTIES {
                get {
                    return ResourceManager.GetString("STICKY_NOTE_PROPERTIES", resourceCulture);
                }
            }
            
            internal static string STICKY_NOTE_PROTECTED_DEFAULT_TEXT {
                get {
                    return ResourceManager.GetString("STICKY_NOTE_PROTECTED_DEFAULT_TEXT", resourceCulture);
                }
            }
            
            internal static string STOP {
                get {
                    return ResourceManager.GetString("STOP", resourceCulture);
                }
            }
            
            internal static string STOP_REFRESHING {
                get {
                    return ResourceManager.GetString("STOP_REFRESHING", resourceCulture);
                }
            }
            
            internal static string STOP_TRACKING_VERSIONS {
                get {
                    return ResourceManager.GetString("STOP_TRACKING_VERSIONS", resourceCulture);
                }
            }
            
            internal static string STOP_TRACKING_VERSIONS_DESC {
                get {
                    return ResourceManager.GetString("STOP_TRACKING_VERSIONS_DESC", resourceCulture);
                }
            }
            
            internal static string STOP_TRACKING_VERSIONS_TITLE {
                get {
                    return ResourceManager.GetString("STOP_TRACKING_VERSIONS_TITLE", resourceCulture);
                }
            }
            
            internal static string STOP_TRACKING_WARNING {
                get {
                    return ResourceManager.GetString("STOP_TRACKING_WARNING", resourceCulture);
                }
            }
            
            internal static string STOP_VERSIONING_ENTRIES_FORMATTER {
                get {
                    return ResourceManager.GetString("STOP_VERSIONING_ENTRIES_FORMATTER", resourceCulture);
                }
            }
            
            internal static string STREAM_MEDIA_FILES {
                get {
                    return ResourceManager.GetString("STREAM_MEDIA_FILES", resourceCulture);
                }
            }
            
            internal static string STRIKE_DASH_THROUGH {
                get {
                    return ResourceManager.GetString("STRIKE_DASH_THROUGH", resourceCulture);
                }
            }
            
            internal static string STRIKETHROUGH {
                get {
                    return ResourceManager.GetString("STRIKETHROUGH", resourceCulture);
                }
            }
            
            internal static string STRIKETHROUGH_PROPERTIES {
                get {
                    return ResourceManager.GetString("STRIKETHROUGH_PROPERTIES", resourceCulture);
                }
            }
            
            internal static string STRING {
                get {
                    return ResourceManager.GetString("STRING", resourceCulture);
                }
            }
            
            internal static string STRING_FIELD_VALIDATOR_INVALID_MESSAGE_LENGTH_FORMATTER {
                get {
                    return ResourceManager.GetString("STRING_FIELD_VALIDATOR_INVALID_MESSAGE_LENGTH_FORMATTER", resourceCulture);
                }
            }
            
            internal static string STRING_GENERIC_ERROR_MESSAGE {
                get {
                    return ResourceManager.GetString("STRING_GENERIC_ERROR_MESSAGE", resourceCulture);
                }
            }
            
            internal static string STYLE {
                get {
                    return ResourceManager.GetString("STYLE", resourceCulture);
                }
            }
            
            internal static string SUBFOLDERS {
                get {
                    return ResourceManager.GetString("SUBFOLDERS", resourceCulture);
                }
            }
            
            internal static string SUBJECT {
                get {
                    return ResourceManager.GetString("SUBJECT", resourceCulture);
                }
            }
            
            internal static string SUBJECT_PROMPT {
                get {
                    return ResourceManager.GetString("SUBJECT_PROMPT", resourceCulture);
                }
            }
            
            internal static string SUBMENU_EXPANDED {
                get {
                    return ResourceManager.GetString("SUBMENU_EXPANDED", resourceCulture);
                }
            }
            
            internal static string SUCCESS {
                get {
                    return ResourceManager.GetString("SUCCESS", resourceCulture);
                }
            }
            
            internal static string SUCCESS_PROMPT_X_FORMATTER {
                get {
                    return ResourceManager.GetString("SUCCESS_PROMPT_X_FORMATTER", resourceCulture);
                }
            }
            
            internal static string SUNDAY {
                get {
                    return ResourceManager.GetString("SUNDAY", resourceCulture);
                }
            }
            
            internal static string SUPERSEDED {
                get {
                    return ResourceManager.GetString("SUPERSEDED", resourceCulture);
                }
            }
            
            internal static string SUPPORT {
                get {
                    return ResourceManager.GetString("SUPPORT", resourceCulture);
                }
            }
            
            internal static string SYNTAX {
                get {
                    return ResourceManager.GetString("SYNTAX", resourceCulture);
                }
            }
            
            internal static string SYSTEM_COLUMN_GROUP_NAME {
                get {
                    return ResourceManager.GetString("SYSTEM_COLUMN_GROUP_NAME", resourceCulture);
                }
            }
            
            internal static string SYSTEM_MANAGER {
                get {
                    return ResourceManager.GetString("SYSTEM_MANAGER", resourceCulture);
                }
            }
            
            internal static string TAB {
                get {
                    return ResourceManager.GetString("TAB", resourceCulture);
                }
            }
            
            internal static string TAB_NAME {
                get {
                    return ResourceManager.GetString("TAB_NAME", resourceCulture);
                }
            }
            
            internal static string TABLE {
                get {
                    return ResourceManager.GetString("TABLE", resourceCulture);
                }
            }
            
            internal static string TABLE_NAME {
                get {
                    return ResourceManager.GetString("TABLE_NAME", resourceCulture);
                }
            }
            
            internal static string TABLE_STYLE {
                get {
                    return ResourceManager.GetString("TABLE_STYLE", resourceCulture);
                }
            }
            
            internal static string TABS {
                get {
                    return ResourceManager.GetString("TABS", resourceCulture);
                }
            }
            
            internal static string TAG {
                get {
                    return ResourceManager.GetString("TAG", resourceCulture);
                }
            }
            
            internal static string TAG_COMMENT {
                get {
                    return ResourceManager.GetString("TAG_COMMENT", resourceCulture);
                }
            }
            
            internal static string TAG_NAME {
                get {
                    return ResourceManager.GetString("TAG_NAME", resourceCulture);
                }
            }
            
            internal static string TAG_SEARCH {
                get {
                    return ResourceManager.GetString("TAG_SEARCH", resourceCulture);
                }
            }
            
            internal static string TAGS {
                get {
                    return ResourceManager.GetString("TAGS", resourceCulture);
                }
            }
            
            internal static string TAGS_ASSIGNED {
                get {
                    return ResourceManager.GetString("TAGS_ASSIGNED", resourceCulture);
                }
            }
            
            internal static string TAGS_CONFLICTED {
                get {
                    return ResourceManager.GetString("TAGS_CONFLICTED", resourceCulture);
                }
            }
            
            internal static string TAGS_ONLY_APPLY_TO_LATEST_VERSION {
                get {
                    return ResourceManager.GetString("TAGS_ONLY_APPLY_TO_LATEST_VERSION", resourceCulture);
                }
            }
            
            internal static string TAGS_PROMPT {
                get {
                    return ResourceManager.GetString("TAGS_PROMPT", resourceCulture);
                }
            }
            
            internal static string TAIL_STYLE {
                get {
                    return ResourceManager.GetString("TAIL_STYLE", resourceCulture);
                }
            }
            
            internal static string TARGET_ENTRY_FORMATTER {
                get {
                    return ResourceManager.GetString("TARGET_ENTRY_FORMATTER", resourceCulture);
                }
            }
            
            internal static string TASKS {
                get {
                    return ResourceManager.GetString("TASKS", resourceCulture);
                }
            }
            
            internal static string TEAL {
                get {
                    return ResourceManager.GetString("TEAL", resourceCulture);
                }
            }
            
            internal static string TEMPLATE {
                get {
                    return ResourceManager.GetString("TEMPLATE", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_AND_FIELDS {
                get {
                    return ResourceManager.GetString("TEMPLATE_AND_FIELDS", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_COPIED {
                get {
                    return ResourceManager.GetString("TEMPLATE_COPIED", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_DELETED {
                get {
                    return ResourceManager.GetString("TEMPLATE_DELETED", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_DUPLICATED {
                get {
                    return ResourceManager.GetString("TEMPLATE_DUPLICATED", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_EFFECTIVE_RIGHTS_FOR {
                get {
                    return ResourceManager.GetString("TEMPLATE_EFFECTIVE_RIGHTS_FOR", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_EFFECTIVE_RIGHTS_GRID {
                get {
                    return ResourceManager.GetString("TEMPLATE_EFFECTIVE_RIGHTS_GRID", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_FIELD_EFFECTIVE_RIGHTS_FOR {
                get {
                    return ResourceManager.GetString("TEMPLATE_FIELD_EFFECTIVE_RIGHTS_FOR", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_FIELD_EFFECTIVE_RIGHTS_GRID {
                get {
                    return ResourceManager.GetString("TEMPLATE_FIELD_EFFECTIVE_RIGHTS_GRID", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_FIELD_RIGHTS_GRID {
                get {
                    return ResourceManager.GetString("TEMPLATE_FIELD_RIGHTS_GRID", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_FROM_BRIEFCASE {
                get {
                    return ResourceManager.GetString("TEMPLATE_FROM_BRIEFCASE", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_IS_FORMATTER {
                get {
                    return ResourceManager.GetString("TEMPLATE_IS_FORMATTER", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_IS_PROMPT {
                get {
                    return ResourceManager.GetString("TEMPLATE_IS_PROMPT", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_LOAD_FAILED {
                get {
                    return ResourceManager.GetString("TEMPLATE_LOAD_FAILED", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_PROMPT {
                get {
                    return ResourceManager.GetString("TEMPLATE_PROMPT", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_RIGHTS_CHANGE_SECURITY {
                get {
                    return ResourceManager.GetString("TEMPLATE_RIGHTS_CHANGE_SECURITY", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_RIGHTS_DELETE {
                get {
                    return ResourceManager.GetString("TEMPLATE_RIGHTS_DELETE", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_RIGHTS_GRID {
                get {
                    return ResourceManager.GetString("TEMPLATE_RIGHTS_GRID", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_RIGHTS_MODIFY {
                get {
                    return ResourceManager.GetString("TEMPLATE_RIGHTS_MODIFY", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_RIGHTS_READ {
                get {
                    return ResourceManager.GetString("TEMPLATE_RIGHTS_READ", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_RIGHTS_READ_SECURITY {
                get {
                    return ResourceManager.GetString("TEMPLATE_RIGHTS_READ_SECURITY", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_SAVED {
                get {
                    return ResourceManager.GetString("TEMPLATE_SAVED", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_SECTION {
                get {
                    return ResourceManager.GetString("TEMPLATE_SECTION", resourceCulture);
                }
            }
            
            internal static string TEMPLATE_THAT_FIELD_BELONG_TO {
                get {
                    return ResourceManager.GetString("TEMPLATE_THAT_FIELD_BELONG_TO", resourceCulture);
                }
            }
            
            internal static string TEMPLATES {
                get {
                    return ResourceManager.GetString("TEMPLATES", resourceCulture);
                }
            }
            
            internal static string TEMPLATES_AND_FIELDS {
                get {
                    return ResourceManager.GetString("TEMPLATES_AND_FIELDS", resourceCulture);
                }
            }
            
            internal static string TENANT {
                get {
                    return ResourceManager.GetString("TENANT", resourceCulture);
                }
            }
            
            internal static string TEST {
                get {
                    return ResourceManager.GetString("TEST", resourceCulture);
                }
            }
            
            internal static string TEXT {
                get {
                    return ResourceManager.GetString("TEXT", resourceCulture);
                }
            }
            
            internal static string TEXT_ANGLE_PROMPT {
                get {
                    return ResourceManager.GetString("TEXT_ANGLE_PROMPT", resourceCulture);
                }
            }
            
            internal static string TEXT_BOX {
                get {
                    return ResourceManager.GetString("TEXT_BOX", resourceCulture);
                }
            }
            
            internal static string TEXT_BOX_PROPERTIES {
                get {
                    return ResourceManager.GetString("TEXT_BOX_PROPERTIES", resourceCulture);
                }
            }
            
            internal static string TEXT_EXTRACT_IFILTER_NOT_INSTALLED_EXT {
                get {
                    return ResourceManager.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_EXT", resourceCulture);
                }
            }
            
            internal static string TEXT_EXTRACT_IFILTER_NOT_INSTALLED_NO_EXT {
                get {
                    return ResourceManager.GetString("TEXT_EXTRACT_IFILTER_NOT_INSTALLED_NO_EXT", resourceCulture);
                }
            }
            
            internal static string TEXT_EXTRACT_IMPORTING_FORMATTER {
                get {
                    return ResourceManager.GetString("TEXT_EXTRACT_IMPORTING_FORMATTER", resourceCulture);
                }
            }
            
            internal static string TEXT_EXTRACT_PROCESS_DOCUMENT_ERROR {
                get {
                    return ResourceManager.GetString("TEXT_EXTRACT_PROCESS_DOCUMENT_ERROR", resourceCulture);
                }
            }
            
            internal static string TEXT_EXTRACT_START_FAILURE_ERROR {
                get {
                    return ResourceManager.GetString("TEXT_EXTRACT_START_FAILURE_ERROR", resourceCulture);
                }
            }
            
            internal static string TEXT_EXTRACT_STATUS_FINISHED_FORMATTER {
                get {
                    return ResourceManager.GetString("TEXT_EXTRACT_STATUS_FINISHED_FORMATTER", resourceCulture);
                }
            }
        }
}
