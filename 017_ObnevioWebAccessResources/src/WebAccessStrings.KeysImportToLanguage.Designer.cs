namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string IMPORT_INVALID_VOLUME_SELECTED_ERROR_SETTINGS {
            get {
                return ResourceManager.GetString("IMPORT_INVALID_VOLUME_SELECTED_ERROR_SETTINGS", resourceCulture);
            }
        }
        
        internal static string IMPORT_LOG {
            get {
                return ResourceManager.GetString("IMPORT_LOG", resourceCulture);
            }
        }
        
        internal static string IMPORT_METADATA_FAILED_FORMATTER {
            get {
                return ResourceManager.GetString("IMPORT_METADATA_FAILED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string IMPORT_MONOCHROME_IMAGES {
            get {
                return ResourceManager.GetString("IMPORT_MONOCHROME_IMAGES", resourceCulture);
            }
        }
        
        internal static string IMPORT_NEW_DOCUMENT_PROMPT {
            get {
                return ResourceManager.GetString("IMPORT_NEW_DOCUMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMPORT_OPTIONS {
            get {
                return ResourceManager.GetString("IMPORT_OPTIONS", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROFILE {
            get {
                return ResourceManager.GetString("IMPORT_PROFILE", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROFILE_FILE_NAME_PROMPT {
            get {
                return ResourceManager.GetString("IMPORT_PROFILE_FILE_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROFILE_NAME_PROMPT {
            get {
                return ResourceManager.GetString("IMPORT_PROFILE_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROFILE_TOKEN_EXPLANATION {
            get {
                return ResourceManager.GetString("IMPORT_PROFILE_TOKEN_EXPLANATION", resourceCulture);
            }
        }
        
        internal static string IMPORT_PROFILES_PROMPT {
            get {
                return ResourceManager.GetString("IMPORT_PROFILES_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMPORT_SERVICES {
            get {
                return ResourceManager.GetString("IMPORT_SERVICES", resourceCulture);
            }
        }
        
        internal static string IMPORT_SERVICES_CONFIG {
            get {
                return ResourceManager.GetString("IMPORT_SERVICES_CONFIG", resourceCulture);
            }
        }
        
        internal static string IMPORT_VERSION_FAILED_ERROR {
            get {
                return ResourceManager.GetString("IMPORT_VERSION_FAILED_ERROR", resourceCulture);
            }
        }
        
        internal static string IMPORTING_BRIEFCASE_X {
            get {
                return ResourceManager.GetString("IMPORTING_BRIEFCASE_X", resourceCulture);
            }
        }
        
        internal static string IMPORTING_X_EXPAND_FORMATTER {
            get {
                return ResourceManager.GetString("IMPORTING_X_EXPAND_FORMATTER", resourceCulture);
            }
        }
        
        internal static string IN_ALL_OF_THESE_WAYS {
            get {
                return ResourceManager.GetString("IN_ALL_OF_THESE_WAYS", resourceCulture);
            }
        }
        
        internal static string IN_ANY_OF_THESE_WAYS {
            get {
                return ResourceManager.GetString("IN_ANY_OF_THESE_WAYS", resourceCulture);
            }
        }
        
        internal static string IN_PROGRESS {
            get {
                return ResourceManager.GetString("IN_PROGRESS", resourceCulture);
            }
        }
        
        internal static string IN_THE_COMING {
            get {
                return ResourceManager.GetString("IN_THE_COMING", resourceCulture);
            }
        }
        
        internal static string IN_THE_PAST {
            get {
                return ResourceManager.GetString("IN_THE_PAST", resourceCulture);
            }
        }
        
        internal static string INCLUDE_ANNOTATIONS_ON_DOWNLOADED_IMAGES {
            get {
                return ResourceManager.GetString("INCLUDE_ANNOTATIONS_ON_DOWNLOADED_IMAGES", resourceCulture);
            }
        }
        
        internal static string INCLUDE_RECORDS {
            get {
                return ResourceManager.GetString("INCLUDE_RECORDS", resourceCulture);
            }
        }
        
        internal static string INCLUDE_REDACTIONS_ON_DOWNLOADED_IMAGES {
            get {
                return ResourceManager.GetString("INCLUDE_REDACTIONS_ON_DOWNLOADED_IMAGES", resourceCulture);
            }
        }
        
        internal static string INCLUDE_SHORTCUTS_IN_SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("INCLUDE_SHORTCUTS_IN_SEARCH_RESULTS", resourceCulture);
            }
        }
        
        internal static string INCLUDE_SUBFOLDER {
            get {
                return ResourceManager.GetString("INCLUDE_SUBFOLDER", resourceCulture);
            }
        }
        
        internal static string INCLUDE_THE_FOLLOWING_COMPONENTS {
            get {
                return ResourceManager.GetString("INCLUDE_THE_FOLLOWING_COMPONENTS", resourceCulture);
            }
        }
        
        internal static string INDETERMINATE {
            get {
                return ResourceManager.GetString("INDETERMINATE", resourceCulture);
            }
        }
        
        internal static string INDEX {
            get {
                return ResourceManager.GetString("INDEX", resourceCulture);
            }
        }
        
        internal static string INDEX_BROWSER_WARNING {
            get {
                return ResourceManager.GetString("INDEX_BROWSER_WARNING", resourceCulture);
            }
        }
        
        internal static string INDEX_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("INDEX_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        internal static string INDEX_COOKIE_WARNING {
            get {
                return ResourceManager.GetString("INDEX_COOKIE_WARNING", resourceCulture);
            }
        }
        
        internal static string INDEX_IE_COMPAT_MODE_WARNING {
            get {
                return ResourceManager.GetString("INDEX_IE_COMPAT_MODE_WARNING", resourceCulture);
            }
        }
        
        internal static string INDEX_NOT_INDEX {
            get {
                return ResourceManager.GetString("INDEX/NOT_INDEX", resourceCulture);
            }
        }
        
        internal static string INDEXED_PROMPT {
            get {
                return ResourceManager.GetString("INDEXED_PROMPT", resourceCulture);
            }
        }
        
        internal static string INFORM_PRIVILEGE_CHANGES {
            get {
                return ResourceManager.GetString("INFORM_PRIVILEGE_CHANGES", resourceCulture);
            }
        }
        
        internal static string INFORMATION {
            get {
                return ResourceManager.GetString("INFORMATION", resourceCulture);
            }
        }
        
        internal static string INHERIT {
            get {
                return ResourceManager.GetString("INHERIT", resourceCulture);
            }
        }
        
        internal static string INHERIT_FILTER_EXPRESSION_FROM_PARENT_FOLDER {
            get {
                return ResourceManager.GetString("INHERIT_FILTER_EXPRESSION_FROM_PARENT_FOLDER", resourceCulture);
            }
        }
        
        internal static string INHERIT_RIGHTS_FROM_PARENTS_CHKBOX_DESC {
            get {
                return ResourceManager.GetString("INHERIT_RIGHTS_FROM_PARENTS_CHKBOX_DESC", resourceCulture);
            }
        }
        
        internal static string INHERITED_FROM {
            get {
                return ResourceManager.GetString("INHERITED_FROM", resourceCulture);
            }
        }
        
        internal static string INHERITED_PARENS {
            get {
                return ResourceManager.GetString("INHERITED_PARENS", resourceCulture);
            }
        }
        
        internal static string INPUT_PASSWORD_TITLE {
            get {
                return ResourceManager.GetString("INPUT_PASSWORD_TITLE", resourceCulture);
            }
        }
        
        internal static string INSERT {
            get {
                return ResourceManager.GetString("INSERT", resourceCulture);
            }
        }
        
        internal static string INSERT_FIELD {
            get {
                return ResourceManager.GetString("INSERT_FIELD", resourceCulture);
            }
        }
        
        internal static string INSERT_LIST_ITEMS {
            get {
                return ResourceManager.GetString("INSERT_LIST_ITEMS", resourceCulture);
            }
        }
        
        internal static string INSERT_PAGE_PICKER_TITLE {
            get {
                return ResourceManager.GetString("INSERT_PAGE_PICKER_TITLE", resourceCulture);
            }
        }
        
        internal static string INSERT_PAGES {
            get {
                return ResourceManager.GetString("INSERT_PAGES", resourceCulture);
            }
        }
        
        internal static string INSERT_PAGES_PROMPT {
            get {
                return ResourceManager.GetString("INSERT_PAGES_PROMPT", resourceCulture);
            }
        }
        
        internal static string INSERT_RULE {
            get {
                return ResourceManager.GetString("INSERT_RULE", resourceCulture);
            }
        }
        
        internal static string INSERT_TO_LIST {
            get {
                return ResourceManager.GetString("INSERT_TO_LIST", resourceCulture);
            }
        }
        
        internal static string INSTALL {
            get {
                return ResourceManager.GetString("INSTALL", resourceCulture);
            }
        }
        
        internal static string INSTALL_FIREFOX_EXTENSION {
            get {
                return ResourceManager.GetString("INSTALL_FIREFOX_EXTENSION", resourceCulture);
            }
        }
        
        internal static string INSTALL_LFM {
            get {
                return ResourceManager.GetString("INSTALL_LFM", resourceCulture);
            }
        }
        
        internal static string INSTALL_LFWA_PLUGIN_TO_COPY_TEXT {
            get {
                return ResourceManager.GetString("INSTALL_LFWA_PLUGIN_TO_COPY_TEXT", resourceCulture);
            }
        }
        
        internal static string INSTALL_OFFICE_INTEGRATION {
            get {
                return ResourceManager.GetString("INSTALL_OFFICE_INTEGRATION", resourceCulture);
            }
        }
        
        internal static string INSTRUCTION {
            get {
                return ResourceManager.GetString("INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string INSTRUCTIONS {
            get {
                return ResourceManager.GetString("INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string INSTRUCTIONS_PROMPT {
            get {
                return ResourceManager.GetString("INSTRUCTIONS_PROMPT", resourceCulture);
            }
        }
        
        internal static string INSUFFICIENT_ENTRY_RIGHTS {
            get {
                return ResourceManager.GetString("INSUFFICIENT_ENTRY_RIGHTS", resourceCulture);
            }
        }
        
        internal static string INSUFFICIENT_PERMISSION_READ_FIELD {
            get {
                return ResourceManager.GetString("INSUFFICIENT_PERMISSION_READ_FIELD", resourceCulture);
            }
        }
        
        internal static string INSUFFICIENT_RIGHTS_DELETE_EFILE {
            get {
                return ResourceManager.GetString("INSUFFICIENT_RIGHTS_DELETE_EFILE", resourceCulture);
            }
        }
        
        internal static string INSUFFICIENT_RIGHTS_UPLOAD_EFILE {
            get {
                return ResourceManager.GetString("INSUFFICIENT_RIGHTS_UPLOAD_EFILE", resourceCulture);
            }
        }
        
        internal static string INSUFFICIENT_VOLUME_RIGHTS {
            get {
                return ResourceManager.GetString("INSUFFICIENT_VOLUME_RIGHTS", resourceCulture);
            }
        }
        
        internal static string INTEGER {
            get {
                return ResourceManager.GetString("INTEGER", resourceCulture);
            }
        }
        
        internal static string INTEGRATIONS {
            get {
                return ResourceManager.GetString("INTEGRATIONS", resourceCulture);
            }
        }
        
        internal static string INTERNAL_ONLY {
            get {
                return ResourceManager.GetString("INTERNAL_ONLY", resourceCulture);
            }
        }
        
        internal static string INTERVAL {
            get {
                return ResourceManager.GetString("INTERVAL", resourceCulture);
            }
        }
        
        internal static string INTERVAL_EVENT {
            get {
                return ResourceManager.GetString("INTERVAL_EVENT", resourceCulture);
            }
        }
        
        internal static string INTERVALANDEVENT {
            get {
                return ResourceManager.GetString("INTERVALANDEVENT", resourceCulture);
            }
        }
        
        internal static string INVALID {
            get {
                return ResourceManager.GetString("INVALID", resourceCulture);
            }
        }
        
        internal static string INVALID_ACTION {
            get {
                return ResourceManager.GetString("INVALID_ACTION", resourceCulture);
            }
        }
        
        internal static string INVALID_CHECKSUM_WARNING {
            get {
                return ResourceManager.GetString("INVALID_CHECKSUM_WARNING", resourceCulture);
            }
        }
        
        internal static string INVALID_CHECKSUM_WARNING_LINE_FORMATTER {
            get {
                return ResourceManager.GetString("INVALID_CHECKSUM_WARNING_LINE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string INVALID_CLIPBOARD_COMBINATIONS {
            get {
                return ResourceManager.GetString("INVALID_CLIPBOARD_COMBINATIONS", resourceCulture);
            }
        }
        
        internal static string INVALID_CLOUD_LICENSE {
            get {
                return ResourceManager.GetString("INVALID_CLOUD_LICENSE", resourceCulture);
            }
        }
        
        internal static string INVALID_COMMAND_ERROR {
            get {
                return ResourceManager.GetString("INVALID_COMMAND_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_CONFIG_FILE {
            get {
                return ResourceManager.GetString("INVALID_CONFIG_FILE", resourceCulture);
            }
        }
        
        internal static string INVALID_CONNECTION {
            get {
                return ResourceManager.GetString("INVALID_CONNECTION", resourceCulture);
            }
        }
        
        internal static string INVALID_CUSTOM_TOKEN {
            get {
                return ResourceManager.GetString("INVALID_CUSTOM_TOKEN", resourceCulture);
            }
        }
        
        internal static string INVALID_DATE {
            get {
                return ResourceManager.GetString("INVALID_DATE", resourceCulture);
            }
        }
        
        internal static string INVALID_DOCINFO_OBJECT {
            get {
                return ResourceManager.GetString("INVALID_DOCINFO_OBJECT", resourceCulture);
            }
        }
        
        internal static string INVALID_DOCUMENT_RELATIONSHIP_COMMENT_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_DOCUMENT_RELATIONSHIP_COMMENT_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_DOMAIN_TOKEN {
            get {
                return ResourceManager.GetString("INVALID_DOMAIN_TOKEN", resourceCulture);
            }
        }
        
        internal static string INVALID_EMAIL_ADDRESS {
            get {
                return ResourceManager.GetString("INVALID_EMAIL_ADDRESS", resourceCulture);
            }
        }
        
        internal static string INVALID_FIELD_DATA_DETECTED_ERROR {
            get {
                return ResourceManager.GetString("INVALID_FIELD_DATA_DETECTED_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_FIELD_DATA_DETECTED_HIGHLIGHTED_FIED_CORRECTION_REQUEST_ERROR {
            get {
                return ResourceManager.GetString("INVALID_FIELD_DATA_DETECTED_HIGHLIGHTED_FIED_CORRECTION_REQUEST_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_FIELD_NOT_A_NUMBER {
            get {
                return ResourceManager.GetString("INVALID_FIELD_NOT_A_NUMBER", resourceCulture);
            }
        }
        
        internal static string INVALID_FIELD_REQUIRED_FIELD_EMPTY {
            get {
                return ResourceManager.GetString("INVALID_FIELD_REQUIRED_FIELD_EMPTY", resourceCulture);
            }
        }
        
        internal static string INVALID_GRID_OPERATION {
            get {
                return ResourceManager.GetString("INVALID_GRID_OPERATION", resourceCulture);
            }
        }
        
        internal static string INVALID_IMAGE_PASTE_AS_SC_ERROR {
            get {
                return ResourceManager.GetString("INVALID_IMAGE_PASTE_AS_SC_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_JAVASCRIPT {
            get {
                return ResourceManager.GetString("INVALID_JAVASCRIPT", resourceCulture);
            }
        }
        
        internal static string INVALID_LICENSE_EXCEPTION {
            get {
                return ResourceManager.GetString("INVALID_LICENSE_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string INVALID_LICENSE_MSG_2 {
            get {
                return ResourceManager.GetString("INVALID_LICENSE_MSG_2", resourceCulture);
            }
        }
        
        internal static string INVALID_LINK_COMMENT_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_LINK_COMMENT_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_NUMBER_MAX_FORMATTER {
            get {
                return ResourceManager.GetString("INVALID_NUMBER_MAX_FORMATTER", resourceCulture);
            }
        }
        
        internal static string INVALID_NUMBER_MIN_FORMATTER {
            get {
                return ResourceManager.GetString("INVALID_NUMBER_MIN_FORMATTER", resourceCulture);
            }
        }
        
        internal static string INVALID_NUMBER_RANGE_FORMATTER {
            get {
                return ResourceManager.GetString("INVALID_NUMBER_RANGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string INVALID_OPERATION_ERROR {
            get {
                return ResourceManager.GetString("INVALID_OPERATION_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_PAGE_RANGE {
            get {
                return ResourceManager.GetString("INVALID_PAGE_RANGE", resourceCulture);
            }
        }
        
        internal static string INVALID_PAGE_RANGE_WARNING {
            get {
                return ResourceManager.GetString("INVALID_PAGE_RANGE_WARNING", resourceCulture);
            }
        }
        
        internal static string INVALID_PAGENUMARRAY_ARRAY {
            get {
                return ResourceManager.GetString("INVALID_PAGENUMARRAY_ARRAY", resourceCulture);
            }
        }
        
        internal static string INVALID_PARAMETERS {
            get {
                return ResourceManager.GetString("INVALID_PARAMETERS", resourceCulture);
            }
        }
        
        internal static string INVALID_REASON {
            get {
                return ResourceManager.GetString("INVALID_REASON", resourceCulture);
            }
        }
        
        internal static string INVALID_REASON_PROMPT {
            get {
                return ResourceManager.GetString("INVALID_REASON_PROMPT", resourceCulture);
            }
        }
        
        internal static string INVALID_SEARCH_ATTRIBUTE {
            get {
                return ResourceManager.GetString("INVALID_SEARCH_ATTRIBUTE", resourceCulture);
            }
        }
        
        internal static string INVALID_SIGNATURE_COUNT {
            get {
                return ResourceManager.GetString("INVALID_SIGNATURE_COUNT", resourceCulture);
            }
        }
        
        internal static string INVALID_SIGNATURES {
            get {
                return ResourceManager.GetString("INVALID_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string INVALID_SIGNATURES_FORMATTER {
            get {
                return ResourceManager.GetString("INVALID_SIGNATURES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string INVALID_TAG_DATA_COMMENT_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TAG_DATA_COMMENT_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_TAG_DATA_DESCRIPTION_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TAG_DATA_DESCRIPTION_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_TAG_DATA_DETECTED_DUPLICATE_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TAG_DATA_DETECTED_DUPLICATE_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_TAG_DATA_DETECTED_EMPTY_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TAG_DATA_DETECTED_EMPTY_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_TAG_DATA_DETECTED_TRAILING_SPACES_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TAG_DATA_DETECTED_TRAILING_SPACES_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_TAG_DATA_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TAG_DATA_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_TAG_DATA_NOTES_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TAG_DATA_NOTES_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_TARGET_FOR_OPERATION_ERROR {
            get {
                return ResourceManager.GetString("INVALID_TARGET_FOR_OPERATION_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_URL {
            get {
                return ResourceManager.GetString("INVALID_URL", resourceCulture);
            }
        }
        
        internal static string INVALID_USERNAME {
            get {
                return ResourceManager.GetString("INVALID_USERNAME", resourceCulture);
            }
        }
        
        internal static string INVALID_VERSION_COMMENT_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_VERSION_COMMENT_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_VERSION_LABEL_LENGTH_ERROR {
            get {
                return ResourceManager.GetString("INVALID_VERSION_LABEL_LENGTH_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALIDCHECKSUMTYPE_ATTACHMENT_DISPLAY_STRING {
            get {
                return ResourceManager.GetString("INVALIDCHECKSUMTYPE_ATTACHMENT_DISPLAY_STRING", resourceCulture);
            }
        }
        
        internal static string INVALIDCHECKSUMTYPE_EDOC_DISPLAY_STRING {
            get {
                return ResourceManager.GetString("INVALIDCHECKSUMTYPE_EDOC_DISPLAY_STRING", resourceCulture);
            }
        }
        
        internal static string INVALIDCHECKSUMTYPE_IMAGE_DISPLAY_STRING {
            get {
                return ResourceManager.GetString("INVALIDCHECKSUMTYPE_IMAGE_DISPLAY_STRING", resourceCulture);
            }
        }
        
        internal static string IS_ALLOWED_TO_TRUESTEE {
            get {
                return ResourceManager.GetString("IS_ALLOWED_TO_TRUESTEE", resourceCulture);
            }
        }
        
        internal static string IS_BEING_IMPORTING {
            get {
                return ResourceManager.GetString("IS_BEING_IMPORTING", resourceCulture);
            }
        }
        
        internal static string IS_BETWEEN {
            get {
                return ResourceManager.GetString("IS_BETWEEN", resourceCulture);
            }
        }
        
        internal static string IS_DENIED_TO_TRUESTEE {
            get {
                return ResourceManager.GetString("IS_DENIED_TO_TRUESTEE", resourceCulture);
            }
        }
        
        internal static string IS_EXACTLY {
            get {
                return ResourceManager.GetString("IS_EXACTLY", resourceCulture);
            }
        }
        
        internal static string IS_FIELD_PRIVILEGE {
            get {
                return ResourceManager.GetString("IS_FIELD_PRIVILEGE", resourceCulture);
            }
        }
        
        internal static string IS_NOT_SET {
            get {
                return ResourceManager.GetString("IS_NOT_SET", resourceCulture);
            }
        }
        
        internal static string IS_RELATED_TO_OTHER_DOCUMENTS {
            get {
                return ResourceManager.GetString("IS_RELATED_TO_OTHER_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string IS_RELATED_TO_OTHER_DOCUMENTS_POSTFIX {
            get {
                return ResourceManager.GetString("IS_RELATED_TO_OTHER_DOCUMENTS_POSTFIX", resourceCulture);
            }
        }
        
        internal static string IS_SET {
            get {
                return ResourceManager.GetString("IS_SET", resourceCulture);
            }
        }
        
        internal static string IS_TEMPLATE_PRIVILEGE {
            get {
                return ResourceManager.GetString("IS_TEMPLATE_PRIVILEGE", resourceCulture);
            }
        }
        
        internal static string ISSUED_BY_PROMPT {
            get {
                return ResourceManager.GetString("ISSUED_BY_PROMPT", resourceCulture);
            }
        }
        
        internal static string ISSUED_TO_PROMPT {
            get {
                return ResourceManager.GetString("ISSUED_TO_PROMPT", resourceCulture);
            }
        }
        
        internal static string ITALICS {
            get {
                return ResourceManager.GetString("ITALICS", resourceCulture);
            }
        }
        
        internal static string ITEM_ADDED_FORMATTER {
            get {
                return ResourceManager.GetString("ITEM_ADDED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string ITEM_ALREADY_IN_LIST {
            get {
                return ResourceManager.GetString("ITEM_ALREADY_IN_LIST", resourceCulture);
            }
        }
        
        internal static string ITEM_REMOVED_FORMATTER {
            get {
                return ResourceManager.GetString("ITEM_REMOVED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string ITEMS_LOWERCASE {
            get {
                return ResourceManager.GetString("ITEMS_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string JANUARY {
            get {
                return ResourceManager.GetString("JANUARY", resourceCulture);
            }
        }
        
        internal static string JAVASCRIPT_REQUIRED_WARNING {
            get {
                return ResourceManager.GetString("JAVASCRIPT_REQUIRED_WARNING", resourceCulture);
            }
        }
        
        internal static string JOB_ID {
            get {
                return ResourceManager.GetString("JOB_ID", resourceCulture);
            }
        }
        
        internal static string JOURNAL {
            get {
                return ResourceManager.GetString("JOURNAL", resourceCulture);
            }
        }
        
        internal static string JPEG_QUALITY_INVALID_WARNING {
            get {
                return ResourceManager.GetString("JPEG_QUALITY_INVALID_WARNING", resourceCulture);
            }
        }
        
        internal static string JULY {
            get {
                return ResourceManager.GetString("JULY", resourceCulture);
            }
        }
        
        internal static string JUNE {
            get {
                return ResourceManager.GetString("JUNE", resourceCulture);
            }
        }
        
        internal static string KB {
            get {
                return ResourceManager.GetString("KB", resourceCulture);
            }
        }
        
        internal static string KBLINK {
            get {
                return ResourceManager.GetString("KBLINK", resourceCulture);
            }
        }
        
        internal static string KEEP_HISTORY {
            get {
                return ResourceManager.GetString("KEEP_HISTORY", resourceCulture);
            }
        }
        
        internal static string KEEP_METADATA {
            get {
                return ResourceManager.GetString("KEEP_METADATA", resourceCulture);
            }
        }
        
        internal static string KEEP_PDF_FILES {
            get {
                return ResourceManager.GetString("KEEP_PDF_FILES", resourceCulture);
            }
        }
        
        internal static string KERBEROS_WARNING {
            get {
                return ResourceManager.GetString("KERBEROS_WARNING", resourceCulture);
            }
        }
        
        internal static string KEY_SIZE_PROMPT {
            get {
                return ResourceManager.GetString("KEY_SIZE_PROMPT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_OPEN_CONTEXT_HITS_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_OPEN_CONTEXT_HITS_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_OPEN_IN_USE_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_OPEN_IN_USE_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_OPEN_RECENT_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_OPEN_RECENT_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_OPEN_RECYCLE_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_OPEN_RECYCLE_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_OPEN_SEARCH_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_OPEN_SEARCH_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUT_CHECKOUT_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUT_CHECKOUT_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUT_COPY_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUT_COPY_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUT_EXPORT_BRIEFCASE_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUT_EXPORT_BRIEFCASE_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUT_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUT_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUT_PASTE_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUT_PASTE_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUT_PLACE_ANNOTATION_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUT_PLACE_ANNOTATION_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUT_SEARCH_NOT_OPEN_FAILURE_ALERT {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUT_SEARCH_NOT_OPEN_FAILURE_ALERT", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUTS {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUTS", resourceCulture);
            }
        }
        
        internal static string KEYBOARD_SHORTCUTS_HELP {
            get {
                return ResourceManager.GetString("KEYBOARD_SHORTCUTS_HELP", resourceCulture);
            }
        }
        
        internal static string KILOBYTES_FORMATTER {
            get {
                return ResourceManager.GetString("KILOBYTES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string KILOMETERS_ABBREVIATION {
            get {
                return ResourceManager.GetString("KILOMETERS_ABBREVIATION", resourceCulture);
            }
        }
        
        internal static string LABEL {
            get {
                return ResourceManager.GetString("LABEL", resourceCulture);
            }
        }
        
        internal static string LABEL_LATEST_VERSION {
            get {
                return ResourceManager.GetString("LABEL_LATEST_VERSION", resourceCulture);
            }
        }
        
        internal static string LANGUAGE_NAME_CANNOT_BE_DUPLICATE {
            get {
                return ResourceManager.GetString("LANGUAGE_NAME_CANNOT_BE_DUPLICATE", resourceCulture);
            }
        }
    }
}
