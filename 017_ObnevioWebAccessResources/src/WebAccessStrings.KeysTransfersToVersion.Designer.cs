namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string TRANSFERS {
            get {
                return ResourceManager.GetString("TRANSFERS", resourceCulture);
            }
        }
        
        internal static string TRUE_UPPERCASE {
            get {
                return ResourceManager.GetString("TRUE_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string TRUSTEE {
            get {
                return ResourceManager.GetString("TRUSTEE", resourceCulture);
            }
        }
        
        internal static string TRUSTEE_AND_SCOPE_WERE_NOT_FOUND_IN_THE_LIST_ERROR {
            get {
                return ResourceManager.GetString("TRUSTEE_AND_SCOPE_WERE_NOT_FOUND_IN_THE_LIST_ERROR", resourceCulture);
            }
        }
        
        internal static string TRUSTEE_GRID {
            get {
                return ResourceManager.GetString("TRUSTEE_GRID", resourceCulture);
            }
        }
        
        internal static string TRUSTEE_LIST_HEADER {
            get {
                return ResourceManager.GetString("TRUSTEE_LIST_HEADER", resourceCulture);
            }
        }
        
        internal static string TRUSTEE_NAME {
            get {
                return ResourceManager.GetString("TRUSTEE_NAME", resourceCulture);
            }
        }
        
        internal static string TRUSTEE_PROMPT_X_COUNT_PROMPT_Y_FORMATTER {
            get {
                return ResourceManager.GetString("TRUSTEE_PROMPT_X_COUNT_PROMPT_Y_FORMATTER", resourceCulture);
            }
        }
        
        internal static string TRUSTEE_TYPE {
            get {
                return ResourceManager.GetString("TRUSTEE_TYPE", resourceCulture);
            }
        }
        
        internal static string TUESDAY {
            get {
                return ResourceManager.GetString("TUESDAY", resourceCulture);
            }
        }
        
        internal static string TWO_WEEKS_AGO {
            get {
                return ResourceManager.GetString("TWO_WEEKS_AGO", resourceCulture);
            }
        }
        
        internal static string TYPE {
            get {
                return ResourceManager.GetString("TYPE", resourceCulture);
            }
        }
        
        internal static string TYPE_GROUP_NAME {
            get {
                return ResourceManager.GetString("TYPE_GROUP_NAME", resourceCulture);
            }
        }
        
        internal static string TYPE_MISMATCH_BRIEFCASE_AS_NEW_VERSION {
            get {
                return ResourceManager.GetString("TYPE_MISMATCH_BRIEFCASE_AS_NEW_VERSION", resourceCulture);
            }
        }
        
        internal static string TYPE_PROMPT {
            get {
                return ResourceManager.GetString("TYPE_PROMPT", resourceCulture);
            }
        }
        
        internal static string TYPE_SEARCH {
            get {
                return ResourceManager.GetString("TYPE_SEARCH", resourceCulture);
            }
        }
        
        internal static string TYPE_TO_FILTER_RESULTS {
            get {
                return ResourceManager.GetString("TYPE_TO_FILTER_RESULTS", resourceCulture);
            }
        }
        
        internal static string TYPE_TRUSTEE_NAME {
            get {
                return ResourceManager.GetString("TYPE_TRUSTEE_NAME", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_BRING_ANNOTATION_TO_FRONT {
            get {
                return ResourceManager.GetString("UNABLE_TO_BRING_ANNOTATION_TO_FRONT", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_GET_THE_CURRENT_LOCATIONS {
            get {
                return ResourceManager.GetString("UNABLE_TO_GET_THE_CURRENT_LOCATIONS", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_GET_THE_CUTOFF_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("UNABLE_TO_GET_THE_CUTOFF_INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_GET_THE_EVENT_TYPES {
            get {
                return ResourceManager.GetString("UNABLE_TO_GET_THE_EVENT_TYPES", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_GET_THE_RETENTION_SCHEDULES {
            get {
                return ResourceManager.GetString("UNABLE_TO_GET_THE_RETENTION_SCHEDULES", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_GET_THE_REVIEW_CYCLE {
            get {
                return ResourceManager.GetString("UNABLE_TO_GET_THE_REVIEW_CYCLE", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_LOCATE_A_LICENSE_FILE_FOR_WEB_ACCESS {
            get {
                return ResourceManager.GetString("UNABLE_TO_LOCATE_A_LICENSE_FILE_FOR_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_RECONNECT {
            get {
                return ResourceManager.GetString("UNABLE_TO_RECONNECT", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_RETRIEVE_SHARE_CONTENTS {
            get {
                return ResourceManager.GetString("UNABLE_TO_RETRIEVE_SHARE_CONTENTS", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_SEND_ANNOTATION_TO_BACK {
            get {
                return ResourceManager.GetString("UNABLE_TO_SEND_ANNOTATION_TO_BACK", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_SEND_EMAIL_ERROR {
            get {
                return ResourceManager.GetString("UNABLE_TO_SEND_EMAIL_ERROR", resourceCulture);
            }
        }
        
        internal static string UNABLE_TO_SHARE_CONNECTION_KEY {
            get {
                return ResourceManager.GetString("UNABLE_TO_SHARE_CONNECTION_KEY", resourceCulture);
            }
        }
        
        internal static string UNAUTHORIZED {
            get {
                return ResourceManager.GetString("UNAUTHORIZED", resourceCulture);
            }
        }
        
        internal static string UNAUTHORIZED_SHARING_KEY_ACCESS_VIOLATION {
            get {
                return ResourceManager.GetString("UNAUTHORIZED_SHARING_KEY_ACCESS_VIOLATION", resourceCulture);
            }
        }
        
        internal static string UNAVAILABLE {
            get {
                return ResourceManager.GetString("UNAVAILABLE", resourceCulture);
            }
        }
        
        internal static string UNCUTOFF {
            get {
                return ResourceManager.GetString("UNCUTOFF", resourceCulture);
            }
        }
        
        internal static string UNCUTOFF_DESCRIPTION {
            get {
                return ResourceManager.GetString("UNCUTOFF_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string UNDEFINED {
            get {
                return ResourceManager.GetString("UNDEFINED", resourceCulture);
            }
        }
        
        internal static string UNDERLINE {
            get {
                return ResourceManager.GetString("UNDERLINE", resourceCulture);
            }
        }
        
        internal static string UNDERLINE_PROPERTIES {
            get {
                return ResourceManager.GetString("UNDERLINE_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string UNDO {
            get {
                return ResourceManager.GetString("UNDO", resourceCulture);
            }
        }
        
        internal static string UNDO_CHECK_OUT {
            get {
                return ResourceManager.GetString("UNDO_CHECK_OUT", resourceCulture);
            }
        }
        
        internal static string UNDO_CHECK_OUT_SUCCESS {
            get {
                return ResourceManager.GetString("UNDO_CHECK_OUT_SUCCESS", resourceCulture);
            }
        }
        
        internal static string UNDO_CHECKOUT_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("UNDO_CHECKOUT_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        internal static string UNDO_CHECKOUT_FAILED_FORMATTER {
            get {
                return ResourceManager.GetString("UNDO_CHECKOUT_FAILED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string UNDO_COULD_NOT_RENAME_ENTRY {
            get {
                return ResourceManager.GetString("UNDO_COULD_NOT_RENAME_ENTRY", resourceCulture);
            }
        }
        
        internal static string UNDO_RENAME_ENTRY {
            get {
                return ResourceManager.GetString("UNDO_RENAME_ENTRY", resourceCulture);
            }
        }
        
        internal static string UNFREEZE {
            get {
                return ResourceManager.GetString("UNFREEZE", resourceCulture);
            }
        }
        
        internal static string UNFREEZE_PLURAL_DESCRIPTION {
            get {
                return ResourceManager.GetString("UNFREEZE_PLURAL_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string UNFREEZE_X_DESCRIPTION {
            get {
                return ResourceManager.GetString("UNFREEZE_X_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string UNIQUE_MESSAGE_ID {
            get {
                return ResourceManager.GetString("UNIQUE_MESSAGE_ID", resourceCulture);
            }
        }
        
        internal static string UNKNOWN {
            get {
                return ResourceManager.GetString("UNKNOWN", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_CHECKIN_ERROR {
            get {
                return ResourceManager.GetString("UNKNOWN_CHECKIN_ERROR", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("UNKNOWN_ERROR", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_ERROR_MSG {
            get {
                return ResourceManager.GetString("UNKNOWN_ERROR_MSG", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_ERROR_OCCURED {
            get {
                return ResourceManager.GetString("UNKNOWN_ERROR_OCCURED", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_EXPORT_RETURN_CODE_EREROR {
            get {
                return ResourceManager.GetString("UNKNOWN_EXPORT_RETURN_CODE_EREROR", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_LOCATION {
            get {
                return ResourceManager.GetString("UNKNOWN_LOCATION", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_SEARCH {
            get {
                return ResourceManager.GetString("UNKNOWN_SEARCH", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_SENDER_EMAIL {
            get {
                return ResourceManager.GetString("UNKNOWN_SENDER_EMAIL", resourceCulture);
            }
        }
        
        internal static string UNKNOWN_SIGNER {
            get {
                return ResourceManager.GetString("UNKNOWN_SIGNER", resourceCulture);
            }
        }
        
        internal static string UNLINK {
            get {
                return ResourceManager.GetString("UNLINK", resourceCulture);
            }
        }
        
        internal static string UNLOCK_ENTRY_FAILED {
            get {
                return ResourceManager.GetString("UNLOCK_ENTRY_FAILED", resourceCulture);
            }
        }
        
        internal static string UNREGISTERED_VERSION {
            get {
                return ResourceManager.GetString("UNREGISTERED_VERSION", resourceCulture);
            }
        }
        
        internal static string UNSAVED_ANNOTATION {
            get {
                return ResourceManager.GetString("UNSAVED_ANNOTATION", resourceCulture);
            }
        }
        
        internal static string UNSET_EVENT {
            get {
                return ResourceManager.GetString("UNSET_EVENT", resourceCulture);
            }
        }
        
        internal static string UNSET_EVENT_DATE {
            get {
                return ResourceManager.GetString("UNSET_EVENT_DATE", resourceCulture);
            }
        }
        
        internal static string UNSIGNED {
            get {
                return ResourceManager.GetString("UNSIGNED", resourceCulture);
            }
        }
        
        internal static string UNSIGNED_DOCUMENT_FORMATTER {
            get {
                return ResourceManager.GetString("UNSIGNED_DOCUMENT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string UNSIGNED_DOCUMENTS_FORMATTER {
            get {
                return ResourceManager.GetString("UNSIGNED_DOCUMENTS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string UNSUPPORTED_AUDIO_VIDEO {
            get {
                return ResourceManager.GetString("UNSUPPORTED_AUDIO_VIDEO", resourceCulture);
            }
        }
        
        internal static string UNTITLED {
            get {
                return ResourceManager.GetString("UNTITLED", resourceCulture);
            }
        }
        
        internal static string UNTRUSTED_CERT_CHAIN_MSG {
            get {
                return ResourceManager.GetString("UNTRUSTED_CERT_CHAIN_MSG", resourceCulture);
            }
        }
        
        internal static string UNTRUSTED_SIGNATURE_MSG {
            get {
                return ResourceManager.GetString("UNTRUSTED_SIGNATURE_MSG", resourceCulture);
            }
        }
        
        internal static string UP {
            get {
                return ResourceManager.GetString("UP", resourceCulture);
            }
        }
        
        internal static string UP_FOLDER {
            get {
                return ResourceManager.GetString("UP_FOLDER", resourceCulture);
            }
        }
        
        internal static string UPDATE {
            get {
                return ResourceManager.GetString("UPDATE", resourceCulture);
            }
        }
        
        internal static string UPDATE_ALL_ENTRIES {
            get {
                return ResourceManager.GetString("UPDATE_ALL_ENTRIES", resourceCulture);
            }
        }
        
        internal static string UPDATE_DESCRIPTION {
            get {
                return ResourceManager.GetString("UPDATE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string UPDATE_FIELDS {
            get {
                return ResourceManager.GetString("UPDATE_FIELDS", resourceCulture);
            }
        }
        
        internal static string UPDATE_GEO_LOCATION {
            get {
                return ResourceManager.GetString("UPDATE_GEO_LOCATION", resourceCulture);
            }
        }
        
        internal static string UPDATE_LOCATION {
            get {
                return ResourceManager.GetString("UPDATE_LOCATION", resourceCulture);
            }
        }
        
        internal static string UPDATE_THIS_ENTRY {
            get {
                return ResourceManager.GetString("UPDATE_THIS_ENTRY", resourceCulture);
            }
        }
        
        internal static string UPGRADE {
            get {
                return ResourceManager.GetString("UPGRADE", resourceCulture);
            }
        }
        
        internal static string UPGRADE_AVAILABLE {
            get {
                return ResourceManager.GetString("UPGRADE_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string UPGRADE_OFFICE_INTEGRATION {
            get {
                return ResourceManager.GetString("UPGRADE_OFFICE_INTEGRATION", resourceCulture);
            }
        }
        
        internal static string UPLOAD {
            get {
                return ResourceManager.GetString("UPLOAD", resourceCulture);
            }
        }
        
        internal static string UPLOAD_ATTACHMENT_FORM_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_ATTACHMENT_FORM_TITLE", resourceCulture);
            }
        }
        
        internal static string UPLOAD_BITMAP_FORM_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_BITMAP_FORM_TITLE", resourceCulture);
            }
        }
        
        internal static string UPLOAD_FILE_PAGE_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_FILE_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string UPLOAD_FILE_TO_CHECK_IN {
            get {
                return ResourceManager.GetString("UPLOAD_FILE_TO_CHECK_IN", resourceCulture);
            }
        }
        
        internal static string UPLOAD_FILE_TOOLTIP {
            get {
                return ResourceManager.GetString("UPLOAD_FILE_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string UPLOAD_FILES {
            get {
                return ResourceManager.GetString("UPLOAD_FILES", resourceCulture);
            }
        }
        
        internal static string UPLOAD_FILES_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_FILES_TITLE", resourceCulture);
            }
        }
        
        internal static string UPLOAD_NEW_VERSION {
            get {
                return ResourceManager.GetString("UPLOAD_NEW_VERSION", resourceCulture);
            }
        }
        
        internal static string UPLOAD_NEW_VERSION_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_NEW_VERSION_TITLE", resourceCulture);
            }
        }
        
        internal static string UPLOAD_SETTING_LOCATION {
            get {
                return ResourceManager.GetString("UPLOAD_SETTING_LOCATION", resourceCulture);
            }
        }
        
        internal static string UPLOAD_STAMP_FORM_TITLE {
            get {
                return ResourceManager.GetString("UPLOAD_STAMP_FORM_TITLE", resourceCulture);
            }
        }
        
        internal static string UPLOAD_TOO_BIG {
            get {
                return ResourceManager.GetString("UPLOAD_TOO_BIG", resourceCulture);
            }
        }
        
        internal static string UPLOADED {
            get {
                return ResourceManager.GetString("UPLOADED", resourceCulture);
            }
        }
        
        internal static string UPLOADED_FILE_NAME_PROMPT {
            get {
                return ResourceManager.GetString("UPLOADED_FILE_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string UPLOADED_FILE_NOT_FOUND {
            get {
                return ResourceManager.GetString("UPLOADED_FILE_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string UPLOADING {
            get {
                return ResourceManager.GetString("UPLOADING", resourceCulture);
            }
        }
        
        internal static string UPLOADING_MULTI_FILES_PROGRESS {
            get {
                return ResourceManager.GetString("UPLOADING_MULTI_FILES_PROGRESS", resourceCulture);
            }
        }
        
        internal static string UPLOADING_PROGRESS {
            get {
                return ResourceManager.GetString("UPLOADING_PROGRESS", resourceCulture);
            }
        }
        
        internal static string UPSIDE_DOWN {
            get {
                return ResourceManager.GetString("UPSIDE_DOWN", resourceCulture);
            }
        }
        
        internal static string URL_COPIED_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("URL_COPIED_TO_CLIPBOARD", resourceCulture);
            }
        }
        
        internal static string URL_LINKS {
            get {
                return ResourceManager.GetString("URL_LINKS", resourceCulture);
            }
        }
        
        internal static string URL_LOCALHOST_WARNING {
            get {
                return ResourceManager.GetString("URL_LOCALHOST_WARNING", resourceCulture);
            }
        }
        
        internal static string URL_TOO_LONG_AND_USES_LOCALHOST_WARNING {
            get {
                return ResourceManager.GetString("URL_TOO_LONG_AND_USES_LOCALHOST_WARNING", resourceCulture);
            }
        }
        
        internal static string URL_TOO_LONG_WARNING {
            get {
                return ResourceManager.GetString("URL_TOO_LONG_WARNING", resourceCulture);
            }
        }
        
        internal static string URLS_COPIED_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("URLS_COPIED_TO_CLIPBOARD", resourceCulture);
            }
        }
        
        internal static string US_PHONE_NUMBER {
            get {
                return ResourceManager.GetString("US_PHONE_NUMBER", resourceCulture);
            }
        }
        
        internal static string US_SOCIAL_SECURITY_NUMBER {
            get {
                return ResourceManager.GetString("US_SOCIAL_SECURITY_NUMBER", resourceCulture);
            }
        }
        
        internal static string USE_AUTOFILE {
            get {
                return ResourceManager.GetString("USE_AUTOFILE", resourceCulture);
            }
        }
        
        internal static string USE_BROWSER_CURRENCY {
            get {
                return ResourceManager.GetString("USE_BROWSER_CURRENCY", resourceCulture);
            }
        }
        
        internal static string USE_BROWSER_LANGUAGE {
            get {
                return ResourceManager.GetString("USE_BROWSER_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string USE_DEFAULT_EMAIL_TEMPLATE {
            get {
                return ResourceManager.GetString("USE_DEFAULT_EMAIL_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string USE_FIELD_VALUE {
            get {
                return ResourceManager.GetString("USE_FIELD_VALUE", resourceCulture);
            }
        }
        
        internal static string USE_FILENAME_TOKENS_PROMPT {
            get {
                return ResourceManager.GetString("USE_FILENAME_TOKENS_PROMPT", resourceCulture);
            }
        }
        
        internal static string USE_FUZZY_SEARCH {
            get {
                return ResourceManager.GetString("USE_FUZZY_SEARCH", resourceCulture);
            }
        }
        
        internal static string USE_IMPORT_PROFILES {
            get {
                return ResourceManager.GetString("USE_IMPORT_PROFILES", resourceCulture);
            }
        }
        
        internal static string USE_MODERN_BROWSER {
            get {
                return ResourceManager.GetString("USE_MODERN_BROWSER", resourceCulture);
            }
        }
        
        internal static string USE_MY_COLUMNS_DESCRIPTION {
            get {
                return ResourceManager.GetString("USE_MY_COLUMNS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string USE_MY_COLUMNS_FRIENDLY_NAME {
            get {
                return ResourceManager.GetString("USE_MY_COLUMNS_FRIENDLY_NAME", resourceCulture);
            }
        }
        
        internal static string USE_PARENT_FOLDER_DEFAULT_VOLUME {
            get {
                return ResourceManager.GetString("USE_PARENT_FOLDER_DEFAULT_VOLUME", resourceCulture);
            }
        }
        
        internal static string USE_PARENT_FOLDER_TEMPLATE {
            get {
                return ResourceManager.GetString("USE_PARENT_FOLDER_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string USE_PROFILES {
            get {
                return ResourceManager.GetString("USE_PROFILES", resourceCulture);
            }
        }
        
        internal static string USE_REPOSITORY_IDLE_DISCONNECT {
            get {
                return ResourceManager.GetString("USE_REPOSITORY_IDLE_DISCONNECT", resourceCulture);
            }
        }
        
        internal static string USE_SSL {
            get {
                return ResourceManager.GetString("USE_SSL", resourceCulture);
            }
        }
        
        internal static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }
        
        internal static string USER_EFFECTIVE_RIGHTS_REPORT {
            get {
                return ResourceManager.GetString("USER_EFFECTIVE_RIGHTS_REPORT", resourceCulture);
            }
        }
        
        internal static string USER_EFFECTIVE_RIGHTS_REPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("USER_EFFECTIVE_RIGHTS_REPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string USER_IS_PROMPT {
            get {
                return ResourceManager.GetString("USER_IS_PROMPT", resourceCulture);
            }
        }
        
        internal static string USER_NAME_PROMPT {
            get {
                return ResourceManager.GetString("USER_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string USER_READONLY_DISPLAY {
            get {
                return ResourceManager.GetString("USER_READONLY_DISPLAY", resourceCulture);
            }
        }
        
        internal static string USER_RIGHTS_REPORT_DISABLED_TOOLTIP {
            get {
                return ResourceManager.GetString("USER_RIGHTS_REPORT_DISABLED_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string USER_RIGHTS_REPORT_FILENAME {
            get {
                return ResourceManager.GetString("USER_RIGHTS_REPORT_FILENAME", resourceCulture);
            }
        }
        
        internal static string USER_RIGHTS_REPORT_SUBTITLE_FORMATTER {
            get {
                return ResourceManager.GetString("USER_RIGHTS_REPORT_SUBTITLE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string USER_SEARCH {
            get {
                return ResourceManager.GetString("USER_SEARCH", resourceCulture);
            }
        }
        
        internal static string USER_SECURITY_REPORT_FILENAME {
            get {
                return ResourceManager.GetString("USER_SECURITY_REPORT_FILENAME", resourceCulture);
            }
        }
        
        internal static string USER_SETTINGS_SAVED {
            get {
                return ResourceManager.GetString("USER_SETTINGS_SAVED", resourceCulture);
            }
        }
        
        internal static string USERNAME {
            get {
                return ResourceManager.GetString("USERNAME", resourceCulture);
            }
        }
        
        internal static string USERNAME_DENIED {
            get {
                return ResourceManager.GetString("USERNAME_DENIED", resourceCulture);
            }
        }
        
        internal static string USERNAME_EMPTY_ERROR_MSG {
            get {
                return ResourceManager.GetString("USERNAME_EMPTY_ERROR_MSG", resourceCulture);
            }
        }
        
        internal static string USERNAME_HEADER {
            get {
                return ResourceManager.GetString("USERNAME_HEADER", resourceCulture);
            }
        }
        
        internal static string USERNAME_PASSWORD_INCORRECT_MSG {
            get {
                return ResourceManager.GetString("USERNAME_PASSWORD_INCORRECT_MSG", resourceCulture);
            }
        }
        
        internal static string USERS {
            get {
                return ResourceManager.GetString("USERS", resourceCulture);
            }
        }
        
        internal static string USERS_ONLY {
            get {
                return ResourceManager.GetString("USERS_ONLY", resourceCulture);
            }
        }
        
        internal static string VALID {
            get {
                return ResourceManager.GetString("VALID", resourceCulture);
            }
        }
        
        internal static string VALID_FROM_PROMPT {
            get {
                return ResourceManager.GetString("VALID_FROM_PROMPT", resourceCulture);
            }
        }
        
        internal static string VALID_PAGE_RANGE_FORMATTER {
            get {
                return ResourceManager.GetString("VALID_PAGE_RANGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string VALID_SIGNATURE_COUNT {
            get {
                return ResourceManager.GetString("VALID_SIGNATURE_COUNT", resourceCulture);
            }
        }
        
        internal static string VALID_SIGNATURES {
            get {
                return ResourceManager.GetString("VALID_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string VALID_SIGNATURES_FORMATTER {
            get {
                return ResourceManager.GetString("VALID_SIGNATURES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string VALID_TO_PROMPT {
            get {
                return ResourceManager.GetString("VALID_TO_PROMPT", resourceCulture);
            }
        }
        
        internal static string VALIDATE {
            get {
                return ResourceManager.GetString("VALIDATE", resourceCulture);
            }
        }
        
        internal static string VALIDATE_ALL {
            get {
                return ResourceManager.GetString("VALIDATE_ALL", resourceCulture);
            }
        }
        
        internal static string VALIDATE_BRIEFCASE_SIGNATURES {
            get {
                return ResourceManager.GetString("VALIDATE_BRIEFCASE_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string VALIDATE_FAILED {
            get {
                return ResourceManager.GetString("VALIDATE_FAILED", resourceCulture);
            }
        }
        
        internal static string VALIDATE_SELECTED {
            get {
                return ResourceManager.GetString("VALIDATE_SELECTED", resourceCulture);
            }
        }
        
        internal static string VALIDATE_SIGNATURE {
            get {
                return ResourceManager.GetString("VALIDATE_SIGNATURE", resourceCulture);
            }
        }
        
        internal static string VALIDATE_SIGNATURES {
            get {
                return ResourceManager.GetString("VALIDATE_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string VALIDATING_N_DOCUMENTS {
            get {
                return ResourceManager.GetString("VALIDATING_N_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string VALIDATION_TIME {
            get {
                return ResourceManager.GetString("VALIDATION_TIME", resourceCulture);
            }
        }
        
        internal static string VALIDATION_TIME_FORMATTER {
            get {
                return ResourceManager.GetString("VALIDATION_TIME_FORMATTER", resourceCulture);
            }
        }
        
        internal static string VALIDATION_TIME_PROMPT {
            get {
                return ResourceManager.GetString("VALIDATION_TIME_PROMPT", resourceCulture);
            }
        }
        
        internal static string VALIDITY {
            get {
                return ResourceManager.GetString("VALIDITY", resourceCulture);
            }
        }
        
        internal static string VALUE {
            get {
                return ResourceManager.GetString("VALUE", resourceCulture);
            }
        }
        
        internal static string VERIFIED {
            get {
                return ResourceManager.GetString("VERIFIED", resourceCulture);
            }
        }
        
        internal static string VERIFY {
            get {
                return ResourceManager.GetString("VERIFY", resourceCulture);
            }
        }
        
        internal static string VERIFY_ACCOUNT_LIST {
            get {
                return ResourceManager.GetString("VERIFY_ACCOUNT_LIST", resourceCulture);
            }
        }
        
        internal static string VERIFY_ACCOUNTS_DIALOG_DESCRIPTION {
            get {
                return ResourceManager.GetString("VERIFY_ACCOUNTS_DIALOG_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string VERIFY_ACCOUNTS_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("VERIFY_ACCOUNTS_DIALOG_TITLE", resourceCulture);
            }
        }
        
        internal static string VERIFY_PASSWORD {
            get {
                return ResourceManager.GetString("VERIFY_PASSWORD", resourceCulture);
            }
        }
        
        internal static string VERIFYING {
            get {
                return ResourceManager.GetString("VERIFYING", resourceCulture);
            }
        }
        
        internal static string VERSION {
            get {
                return ResourceManager.GetString("VERSION", resourceCulture);
            }
        }
        
        internal static string VERSION_COMMENT {
            get {
                return ResourceManager.GetString("VERSION_COMMENT", resourceCulture);
            }
        }
        
        internal static string VERSION_COMMENT_GENERATED_PAGES {
            get {
                return ResourceManager.GetString("VERSION_COMMENT_GENERATED_PAGES", resourceCulture);
            }
        }
        
        internal static string VERSION_COMMENT_GENERATED_TEXT {
            get {
                return ResourceManager.GetString("VERSION_COMMENT_GENERATED_TEXT", resourceCulture);
            }
        }
        
        internal static string VERSION_COMMENT_PROMPT {
            get {
                return ResourceManager.GetString("VERSION_COMMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string VERSION_COMMENT_TITLE {
            get {
                return ResourceManager.GetString("VERSION_COMMENT_TITLE", resourceCulture);
            }
        }
        
        internal static string VERSION_COMMENTS {
            get {
                return ResourceManager.GetString("VERSION_COMMENTS", resourceCulture);
            }
        }
        
        internal static string VERSION_COMMENTS_PLACEHOLDER_TEXT {
            get {
                return ResourceManager.GetString("VERSION_COMMENTS_PLACEHOLDER_TEXT", resourceCulture);
            }
        }
        
        internal static string VERSION_COUNT_MULTIPLE {
            get {
                return ResourceManager.GetString("VERSION_COUNT_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string VERSION_COUNT_SINGLE {
            get {
                return ResourceManager.GetString("VERSION_COUNT_SINGLE", resourceCulture);
            }
        }
        
        internal static string VERSION_DELETED {
            get {
                return ResourceManager.GetString("VERSION_DELETED", resourceCulture);
            }
        }
        
        internal static string VERSION_HISTORIES {
            get {
                return ResourceManager.GetString("VERSION_HISTORIES", resourceCulture);
            }
        }
    }
}
