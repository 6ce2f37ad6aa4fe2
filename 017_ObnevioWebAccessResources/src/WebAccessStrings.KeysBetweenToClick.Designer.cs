namespace Obnevio.WebAccess.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class WebAccessStrings {
        
        internal static string BETWEEN_TWO_NUMBER_CONSTRAINT {
            get {
                return ResourceManager.GetString("BETWEEN_TWO_NUMBER_CONSTRAINT", resourceCulture);
            }
        }
        
        internal static string BETWEEN_TWO_NUMBER_VIOLATION {
            get {
                return ResourceManager.GetString("BETWEEN_TWO_NUMBER_VIOLATION", resourceCulture);
            }
        }
        
        internal static string BITMAP {
            get {
                return ResourceManager.GetString("BITMAP", resourceCulture);
            }
        }
        
        internal static string BLACK {
            get {
                return ResourceManager.GetString("BLACK", resourceCulture);
            }
        }
        
        internal static string BLANK_FIELD_WARNING {
            get {
                return ResourceManager.GetString("BLANK_FIELD_WARNING", resourceCulture);
            }
        }
        
        internal static string BLANK_FIELDS_TITLE {
            get {
                return ResourceManager.GetString("BLANK_FIELDS_TITLE", resourceCulture);
            }
        }
        
        internal static string BLANK_FIELDS_WARNING {
            get {
                return ResourceManager.GetString("BLANK_FIELDS_WARNING", resourceCulture);
            }
        }
        
        internal static string BLUE {
            get {
                return ResourceManager.GetString("BLUE", resourceCulture);
            }
        }
        
        internal static string BOLD {
            get {
                return ResourceManager.GetString("BOLD", resourceCulture);
            }
        }
        
        internal static string BOOLEAN_FALSE {
            get {
                return ResourceManager.GetString("BOOLEAN_FALSE", resourceCulture);
            }
        }
        
        internal static string BOOLEAN_IS_PROMPT {
            get {
                return ResourceManager.GetString("BOOLEAN_IS_PROMPT", resourceCulture);
            }
        }
        
        internal static string BOOLEAN_TRUE {
            get {
                return ResourceManager.GetString("BOOLEAN_TRUE", resourceCulture);
            }
        }
        
        internal static string BORDER_WIDTH_PROMPT {
            get {
                return ResourceManager.GetString("BORDER_WIDTH_PROMPT", resourceCulture);
            }
        }
        
        internal static string BOTTOM {
            get {
                return ResourceManager.GetString("BOTTOM", resourceCulture);
            }
        }
        
        internal static string BP_DATE {
            get {
                return ResourceManager.GetString("BP_DATE", resourceCulture);
            }
        }
        
        internal static string BP_INSUFFICIENT_RIGHTS {
            get {
                return ResourceManager.GetString("BP_INSUFFICIENT_RIGHTS", resourceCulture);
            }
        }
        
        internal static string BP_INVALID_PROPERTIES {
            get {
                return ResourceManager.GetString("BP_INVALID_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string BP_METADATA_HEADER {
            get {
                return ResourceManager.GetString("BP_METADATA_HEADER", resourceCulture);
            }
        }
        
        internal static string BP_NAME {
            get {
                return ResourceManager.GetString("BP_NAME", resourceCulture);
            }
        }
        
        internal static string BP_NAME_SEARCH1 {
            get {
                return ResourceManager.GetString("BP_NAME_SEARCH1", resourceCulture);
            }
        }
        
        internal static string BP_NAME_SEARCH2 {
            get {
                return ResourceManager.GetString("BP_NAME_SEARCH2", resourceCulture);
            }
        }
        
        internal static string BP_STARTED {
            get {
                return ResourceManager.GetString("BP_STARTED", resourceCulture);
            }
        }
        
        internal static string BP_STATUS_PROMPT {
            get {
                return ResourceManager.GetString("BP_STATUS_PROMPT", resourceCulture);
            }
        }
        
        internal static string BP_STATUS_SEARCH {
            get {
                return ResourceManager.GetString("BP_STATUS_SEARCH", resourceCulture);
            }
        }
        
        internal static string BPE_STATUS_DETAILS {
            get {
                return ResourceManager.GetString("BPE_STATUS_DETAILS", resourceCulture);
            }
        }
        
        internal static string BPH_CURR_STAGE {
            get {
                return ResourceManager.GetString("BPH_CURR_STAGE", resourceCulture);
            }
        }
        
        internal static string BPH_RUNNING {
            get {
                return ResourceManager.GetString("BPH_RUNNING", resourceCulture);
            }
        }
        
        internal static string BPH_STAGE_FROM_TO {
            get {
                return ResourceManager.GetString("BPH_STAGE_FROM_TO", resourceCulture);
            }
        }
        
        internal static string BPH_STAGE_TO {
            get {
                return ResourceManager.GetString("BPH_STAGE_TO", resourceCulture);
            }
        }
        
        internal static string BPM_SERVER {
            get {
                return ResourceManager.GetString("BPM_SERVER", resourceCulture);
            }
        }
        
        internal static string BPM_SERVER_URL_PROMPT {
            get {
                return ResourceManager.GetString("BPM_SERVER_URL_PROMPT", resourceCulture);
            }
        }
        
        internal static string BRIEFCASE {
            get {
                return ResourceManager.GetString("BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string BRIEFCASE_HASH_GENERATION_FAILED {
            get {
                return ResourceManager.GetString("BRIEFCASE_HASH_GENERATION_FAILED", resourceCulture);
            }
        }
        
        internal static string BRIEFCASE_IMPORT_WARNING_PROMPT {
            get {
                return ResourceManager.GetString("BRIEFCASE_IMPORT_WARNING_PROMPT", resourceCulture);
            }
        }
        
        internal static string BRIEFCASE_LOG_NOT_FOUND {
            get {
                return ResourceManager.GetString("BRIEFCASE_LOG_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string BRIEFCASE_NAME {
            get {
                return ResourceManager.GetString("BRIEFCASE_NAME", resourceCulture);
            }
        }
        
        internal static string BRIEFCASE_PASSWORD_PROTECTED {
            get {
                return ResourceManager.GetString("BRIEFCASE_PASSWORD_PROTECTED", resourceCulture);
            }
        }
        
        internal static string BRIEFCASE_SIGNING_FAILED_OR_CANCELLED {
            get {
                return ResourceManager.GetString("BRIEFCASE_SIGNING_FAILED_OR_CANCELLED", resourceCulture);
            }
        }
        
        internal static string BRING_TO_FRONT {
            get {
                return ResourceManager.GetString("BRING_TO_FRONT", resourceCulture);
            }
        }
        
        internal static string BROWSE {
            get {
                return ResourceManager.GetString("BROWSE", resourceCulture);
            }
        }
        
        internal static string BROWSE_CASES {
            get {
                return ResourceManager.GetString("BROWSE_CASES", resourceCulture);
            }
        }
        
        internal static string BROWSE_FOLDERS {
            get {
                return ResourceManager.GetString("BROWSE_FOLDERS", resourceCulture);
            }
        }
        
        internal static string BROWSER_COLUMNS {
            get {
                return ResourceManager.GetString("BROWSER_COLUMNS", resourceCulture);
            }
        }
        
        internal static string BROWSER_UNSUPPORTED {
            get {
                return ResourceManager.GetString("BROWSER_UNSUPPORTED", resourceCulture);
            }
        }
        
        internal static string BROWSER_UNSUPPORTED_TITLE {
            get {
                return ResourceManager.GetString("BROWSER_UNSUPPORTED_TITLE", resourceCulture);
            }
        }
        
        internal static string BROWSER_WEB_SCANNING_UNSUPPORTED_ERROR {
            get {
                return ResourceManager.GetString("BROWSER_WEB_SCANNING_UNSUPPORTED_ERROR", resourceCulture);
            }
        }
        
        internal static string BUILT_IN_TOKENS {
            get {
                return ResourceManager.GetString("BUILT_IN_TOKENS", resourceCulture);
            }
        }
        
        internal static string BUSINESS_PROCESS {
            get {
                return ResourceManager.GetString("BUSINESS_PROCESS", resourceCulture);
            }
        }
        
        internal static string BUSINESS_PROCESS_DATE {
            get {
                return ResourceManager.GetString("BUSINESS_PROCESS_DATE", resourceCulture);
            }
        }
        
        internal static string BUSINESS_PROCESS_NAME {
            get {
                return ResourceManager.GetString("BUSINESS_PROCESS_NAME", resourceCulture);
            }
        }
        
        internal static string BUSINESS_PROCESS_PROMPT {
            get {
                return ResourceManager.GetString("BUSINESS_PROCESS_PROMPT", resourceCulture);
            }
        }
        
        internal static string BUSINESS_PROCESS_SEARCH {
            get {
                return ResourceManager.GetString("BUSINESS_PROCESS_SEARCH", resourceCulture);
            }
        }
        
        internal static string BUSINESS_PROCESS_STATUS {
            get {
                return ResourceManager.GetString("BUSINESS_PROCESS_STATUS", resourceCulture);
            }
        }
        
        internal static string BUSINESS_PROCESSES {
            get {
                return ResourceManager.GetString("BUSINESS_PROCESSES", resourceCulture);
            }
        }
        
        internal static string BY_ANYONE {
            get {
                return ResourceManager.GetString("BY_ANYONE", resourceCulture);
            }
        }
        
        internal static string BY_DEFAULT_SENT_ATTACHED_DOCUMENTS_AS {
            get {
                return ResourceManager.GetString("BY_DEFAULT_SENT_ATTACHED_DOCUMENTS_AS", resourceCulture);
            }
        }
        
        internal static string BY_LOWERCASE {
            get {
                return ResourceManager.GetString("BY_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string BY_THESE_USERS {
            get {
                return ResourceManager.GetString("BY_THESE_USERS", resourceCulture);
            }
        }
        
        internal static string BYPASS_UPLOAD_IN_CHECKIN {
            get {
                return ResourceManager.GetString("BYPASS_UPLOAD_IN_CHECKIN", resourceCulture);
            }
        }
        
        internal static string BYTES_FORMATTER {
            get {
                return ResourceManager.GetString("BYTES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CALCULATE_SIZE {
            get {
                return ResourceManager.GetString("CALCULATE_SIZE", resourceCulture);
            }
        }
        
        internal static string CALCULATE_SIZES {
            get {
                return ResourceManager.GetString("CALCULATE_SIZES", resourceCulture);
            }
        }
        
        internal static string CALCULATING {
            get {
                return ResourceManager.GetString("CALCULATING", resourceCulture);
            }
        }
        
        internal static string CALCULATING_EXPORT_SIZE {
            get {
                return ResourceManager.GetString("CALCULATING_EXPORT_SIZE", resourceCulture);
            }
        }
        
        internal static string CALCULATING_REPORT_X_OF_Y_FORMATTER {
            get {
                return ResourceManager.GetString("CALCULATING_REPORT_X_OF_Y_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CALLOUT {
            get {
                return ResourceManager.GetString("CALLOUT", resourceCulture);
            }
        }
        
        internal static string CALLOUT_TEXT_PROPERTIES {
            get {
                return ResourceManager.GetString("CALLOUT_TEXT_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        internal static string CANCEL_CLIPBOARD {
            get {
                return ResourceManager.GetString("CANCEL_CLIPBOARD", resourceCulture);
            }
        }
        
        internal static string CANCEL_MERGE_AND_DISPLAY_ERROR {
            get {
                return ResourceManager.GetString("CANCEL_MERGE_AND_DISPLAY_ERROR", resourceCulture);
            }
        }
        
        internal static string CANCEL_PURGING {
            get {
                return ResourceManager.GetString("CANCEL_PURGING", resourceCulture);
            }
        }
        
        internal static string CANCEL_RESTORING {
            get {
                return ResourceManager.GetString("CANCEL_RESTORING", resourceCulture);
            }
        }
        
        internal static string CANCEL_UPLOAD {
            get {
                return ResourceManager.GetString("CANCEL_UPLOAD", resourceCulture);
            }
        }
        
        internal static string CANCELING_UPLOAD {
            get {
                return ResourceManager.GetString("CANCELING_UPLOAD", resourceCulture);
            }
        }
        
        internal static string CANNOT_CHECKED_OUT {
            get {
                return ResourceManager.GetString("CANNOT_CHECKED_OUT", resourceCulture);
            }
        }
        
        internal static string CANNOT_COPY_DOCUMENT_INTO_ITSELF {
            get {
                return ResourceManager.GetString("CANNOT_COPY_DOCUMENT_INTO_ITSELF", resourceCulture);
            }
        }
        
        internal static string CANNOT_LINK_DOCUMENTS_TO_ITSELF {
            get {
                return ResourceManager.GetString("CANNOT_LINK_DOCUMENTS_TO_ITSELF", resourceCulture);
            }
        }
        
        internal static string CANNOT_LOAD_PARENT_FIELD {
            get {
                return ResourceManager.GetString("CANNOT_LOAD_PARENT_FIELD", resourceCulture);
            }
        }
        
        internal static string CANNOT_MERGE_FIELDS {
            get {
                return ResourceManager.GetString("CANNOT_MERGE_FIELDS", resourceCulture);
            }
        }
        
        internal static string CANT_DEALLOC_LICENSE {
            get {
                return ResourceManager.GetString("CANT_DEALLOC_LICENSE", resourceCulture);
            }
        }
        
        internal static string CANT_GET_TYPE_FOR_TYPE_NAME_PROMPT_EXCEPTION {
            get {
                return ResourceManager.GetString("CANT_GET_TYPE_FOR_TYPE_NAME_PROMPT_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string CANT_MAKE_OBJECT_FOR_PROMPT_EXCEPTION {
            get {
                return ResourceManager.GetString("CANT_MAKE_OBJECT_FOR_PROMPT_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string CASE_INSENSITIVE {
            get {
                return ResourceManager.GetString("CASE_INSENSITIVE", resourceCulture);
            }
        }
        
        internal static string CASE_SENSITIVE {
            get {
                return ResourceManager.GetString("CASE_SENSITIVE", resourceCulture);
            }
        }
        
        internal static string CATEGORY_ADD {
            get {
                return ResourceManager.GetString("CATEGORY_ADD", resourceCulture);
            }
        }
        
        internal static string CATEGORY_DELETE {
            get {
                return ResourceManager.GetString("CATEGORY_DELETE", resourceCulture);
            }
        }
        
        internal static string CATEGORY_DISCUSSIONS {
            get {
                return ResourceManager.GetString("CATEGORY_DISCUSSIONS", resourceCulture);
            }
        }
        
        internal static string CATEGORY_MANAGE_SECURITY {
            get {
                return ResourceManager.GetString("CATEGORY_MANAGE_SECURITY", resourceCulture);
            }
        }
        
        internal static string CATEGORY_MODIFY {
            get {
                return ResourceManager.GetString("CATEGORY_MODIFY", resourceCulture);
            }
        }
        
        internal static string CATEGORY_RECORDS_MANAGEMENT {
            get {
                return ResourceManager.GetString("CATEGORY_RECORDS_MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string CATEGORY_SEETHRUREDACTIONS {
            get {
                return ResourceManager.GetString("CATEGORY_SEETHRUREDACTIONS", resourceCulture);
            }
        }
        
        internal static string CATEGORY_VIEW {
            get {
                return ResourceManager.GetString("CATEGORY_VIEW", resourceCulture);
            }
        }
        
        internal static string CC_PROMPT {
            get {
                return ResourceManager.GetString("CC_PROMPT", resourceCulture);
            }
        }
        
        internal static string CCS {
            get {
                return ResourceManager.GetString("CCS", resourceCulture);
            }
        }
        
        internal static string CENTER_X {
            get {
                return ResourceManager.GetString("CENTER_X", resourceCulture);
            }
        }
        
        internal static string CENTER_Y {
            get {
                return ResourceManager.GetString("CENTER_Y", resourceCulture);
            }
        }
        
        internal static string CERTIFICATE {
            get {
                return ResourceManager.GetString("CERTIFICATE", resourceCulture);
            }
        }
        
        internal static string CERTIFICATE_EXPIRED {
            get {
                return ResourceManager.GetString("CERTIFICATE_EXPIRED", resourceCulture);
            }
        }
        
        internal static string CERTIFICATE_STORE {
            get {
                return ResourceManager.GetString("CERTIFICATE_STORE", resourceCulture);
            }
        }
        
        internal static string CHALLENGE_RESPONSE_PROMPT_X_FORMATTER {
            get {
                return ResourceManager.GetString("CHALLENGE_RESPONSE_PROMPT_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CHANGE {
            get {
                return ResourceManager.GetString("CHANGE", resourceCulture);
            }
        }
        
        internal static string CHANGE_COLUMN_DISPLAY {
            get {
                return ResourceManager.GetString("CHANGE_COLUMN_DISPLAY", resourceCulture);
            }
        }
        
        internal static string CHANGE_CONFIGURATION_ERROR {
            get {
                return ResourceManager.GetString("CHANGE_CONFIGURATION_ERROR", resourceCulture);
            }
        }
        
        internal static string CHANGE_LANGUAGE_HERE {
            get {
                return ResourceManager.GetString("CHANGE_LANGUAGE_HERE", resourceCulture);
            }
        }
        
        internal static string CHANGE_LATER {
            get {
                return ResourceManager.GetString("CHANGE_LATER", resourceCulture);
            }
        }
        
        internal static string CHANGE_PASSWORD {
            get {
                return ResourceManager.GetString("CHANGE_PASSWORD", resourceCulture);
            }
        }
        
        internal static string CHANGES {
            get {
                return ResourceManager.GetString("CHANGES", resourceCulture);
            }
        }
        
        internal static string CHANGES_NOT_SAVED {
            get {
                return ResourceManager.GetString("CHANGES_NOT_SAVED", resourceCulture);
            }
        }
        
        internal static string CHANGES_SAVED {
            get {
                return ResourceManager.GetString("CHANGES_SAVED", resourceCulture);
            }
        }
        
        internal static string CHAR_PER_CONTEXT_LINE {
            get {
                return ResourceManager.GetString("CHAR_PER_CONTEXT_LINE", resourceCulture);
            }
        }
        
        internal static string CHARACTER {
            get {
                return ResourceManager.GetString("CHARACTER", resourceCulture);
            }
        }
        
        internal static string CHARACTER_COUNT_LABEL {
            get {
                return ResourceManager.GetString("CHARACTER_COUNT_LABEL", resourceCulture);
            }
        }
        
        internal static string CHARACTER_COUNT_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("CHARACTER_COUNT_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string CHECK_IN {
            get {
                return ResourceManager.GetString("CHECK_IN", resourceCulture);
            }
        }
        
        internal static string CHECK_IN_FAILED_PROMPT {
            get {
                return ResourceManager.GetString("CHECK_IN_FAILED_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHECK_IN_OR_OUT {
            get {
                return ResourceManager.GetString("CHECK_IN_OR_OUT", resourceCulture);
            }
        }
        
        internal static string CHECK_IN_OUT {
            get {
                return ResourceManager.GetString("CHECK_IN_OUT", resourceCulture);
            }
        }
        
        internal static string CHECK_IN_PAGE_TITLE {
            get {
                return ResourceManager.GetString("CHECK_IN_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string CHECK_IN_PAGE_UPLOADED_FILE {
            get {
                return ResourceManager.GetString("CHECK_IN_PAGE_UPLOADED_FILE", resourceCulture);
            }
        }
        
        internal static string CHECK_LFS_LICENSE_FILE_EXPIRATION {
            get {
                return ResourceManager.GetString("CHECK_LFS_LICENSE_FILE_EXPIRATION", resourceCulture);
            }
        }
        
        internal static string CHECK_ON_DOCUMENT_PROMPT {
            get {
                return ResourceManager.GetString("CHECK_ON_DOCUMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHECK_OUT {
            get {
                return ResourceManager.GetString("CHECK_OUT", resourceCulture);
            }
        }
        
        internal static string CHECK_OUT_DETAILS {
            get {
                return ResourceManager.GetString("CHECK_OUT_DETAILS", resourceCulture);
            }
        }
        
        internal static string CHECK_OUT_DETAILS_TITLE {
            get {
                return ResourceManager.GetString("CHECK_OUT_DETAILS_TITLE", resourceCulture);
            }
        }
        
        internal static string CHECK_OUT_DOC_PAGE_TITLE {
            get {
                return ResourceManager.GetString("CHECK_OUT_DOC_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string CHECK_OUT_PAGE_TITLE {
            get {
                return ResourceManager.GetString("CHECK_OUT_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string CHECKED {
            get {
                return ResourceManager.GetString("CHECKED", resourceCulture);
            }
        }
        
        internal static string CHECKED_IN_CONFIRMATION {
            get {
                return ResourceManager.GetString("CHECKED_IN_CONFIRMATION", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT {
            get {
                return ResourceManager.GetString("CHECKED_OUT", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_BY {
            get {
                return ResourceManager.GetString("CHECKED_OUT_BY", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_BY_ME {
            get {
                return ResourceManager.GetString("CHECKED_OUT_BY_ME", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_BY_PROMPT {
            get {
                return ResourceManager.GetString("CHECKED_OUT_BY_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_BY_TOOLTIP {
            get {
                return ResourceManager.GetString("CHECKED_OUT_BY_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_COMMENTS_PROMPT {
            get {
                return ResourceManager.GetString("CHECKED_OUT_COMMENTS_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_CONFIRMATION {
            get {
                return ResourceManager.GetString("CHECKED_OUT_CONFIRMATION", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_DOCUMENTS {
            get {
                return ResourceManager.GetString("CHECKED_OUT_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_LOCATION_PROMPT {
            get {
                return ResourceManager.GetString("CHECKED_OUT_LOCATION_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHECKED_OUT_PROMPT {
            get {
                return ResourceManager.GetString("CHECKED_OUT_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHECKIN_FAILED_GENERIC_PROMPT {
            get {
                return ResourceManager.GetString("CHECKIN_FAILED_GENERIC_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHECKIN_PAGE_ERROR_CHECKED_OUT_OWNER {
            get {
                return ResourceManager.GetString("CHECKIN_PAGE_ERROR_CHECKED_OUT_OWNER", resourceCulture);
            }
        }
        
        internal static string CHECKIN_PAGE_ERROR_DOCUMENT_NOT_FOUND {
            get {
                return ResourceManager.GetString("CHECKIN_PAGE_ERROR_DOCUMENT_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string CHECKIN_PAGE_ERROR_LOCK_OWNER {
            get {
                return ResourceManager.GetString("CHECKIN_PAGE_ERROR_LOCK_OWNER", resourceCulture);
            }
        }
        
        internal static string CHECKIN_PAGE_ERROR_REPO_NOT_FOUND {
            get {
                return ResourceManager.GetString("CHECKIN_PAGE_ERROR_REPO_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string CHECKIN_PAGE_SUCCESS_FORMATTER_1 {
            get {
                return ResourceManager.GetString("CHECKIN_PAGE_SUCCESS_FORMATTER_1", resourceCulture);
            }
        }
        
        internal static string CHECKING_IN {
            get {
                return ResourceManager.GetString("CHECKING_IN", resourceCulture);
            }
        }
        
        internal static string CHECKOUT_COMMENT_RESERVED_FOR_OFFICE_ONINE_WARNING {
            get {
                return ResourceManager.GetString("CHECKOUT_COMMENT_RESERVED_FOR_OFFICE_ONINE_WARNING", resourceCulture);
            }
        }
        
        internal static string CHECKOUT_COMMENT_UPDATE_FAILED {
            get {
                return ResourceManager.GetString("CHECKOUT_COMMENT_UPDATE_FAILED", resourceCulture);
            }
        }
        
        internal static string CHECKOUT_COMMENT_UPDATE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("CHECKOUT_COMMENT_UPDATE_SUCCESSFUL", resourceCulture);
            }
        }
        
        internal static string CHECKOUT_DETAILS {
            get {
                return ResourceManager.GetString("CHECKOUT_DETAILS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_A_LAYOUT_FOR_SCANNING_IMAGES_PROMPT {
            get {
                return ResourceManager.GetString("CHOOSE_A_LAYOUT_FOR_SCANNING_IMAGES_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHOOSE_AN_OPTION {
            get {
                return ResourceManager.GetString("CHOOSE_AN_OPTION", resourceCulture);
            }
        }
        
        internal static string CHOOSE_BUSINESS_PROCESSES {
            get {
                return ResourceManager.GetString("CHOOSE_BUSINESS_PROCESSES", resourceCulture);
            }
        }
        
        internal static string CHOOSE_COLUMNS {
            get {
                return ResourceManager.GetString("CHOOSE_COLUMNS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_CUTOFF_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("CHOOSE_CUTOFF_INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_DELIMITER {
            get {
                return ResourceManager.GetString("CHOOSE_DELIMITER", resourceCulture);
            }
        }
        
        internal static string CHOOSE_DELIMITER_PROMPT {
            get {
                return ResourceManager.GetString("CHOOSE_DELIMITER_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHOOSE_EVENTS {
            get {
                return ResourceManager.GetString("CHOOSE_EVENTS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_FIELDS {
            get {
                return ResourceManager.GetString("CHOOSE_FIELDS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_FILE {
            get {
                return ResourceManager.GetString("CHOOSE_FILE", resourceCulture);
            }
        }
        
        internal static string CHOOSE_HOW_TO_OPEN_OFFICE_DOCUMENT {
            get {
                return ResourceManager.GetString("CHOOSE_HOW_TO_OPEN_OFFICE_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string CHOOSE_IMAGE_FORMAT {
            get {
                return ResourceManager.GetString("CHOOSE_IMAGE_FORMAT", resourceCulture);
            }
        }
        
        internal static string CHOOSE_LINK_FROM_X_FORMATTER_PROMPT {
            get {
                return ResourceManager.GetString("CHOOSE_LINK_FROM_X_FORMATTER_PROMPT", resourceCulture);
            }
        }
        
        internal static string CHOOSE_LOCATIONS {
            get {
                return ResourceManager.GetString("CHOOSE_LOCATIONS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_RELATIONSHIP {
            get {
                return ResourceManager.GetString("CHOOSE_RELATIONSHIP", resourceCulture);
            }
        }
        
        internal static string CHOOSE_SCHEDULES {
            get {
                return ResourceManager.GetString("CHOOSE_SCHEDULES", resourceCulture);
            }
        }
        
        internal static string CHOOSE_SIGNERS {
            get {
                return ResourceManager.GetString("CHOOSE_SIGNERS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_TAG {
            get {
                return ResourceManager.GetString("CHOOSE_TAG", resourceCulture);
            }
        }
        
        internal static string CHOOSE_TEMPLATE {
            get {
                return ResourceManager.GetString("CHOOSE_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string CHOOSE_TIMEFRAME {
            get {
                return ResourceManager.GetString("CHOOSE_TIMEFRAME", resourceCulture);
            }
        }
        
        internal static string CHOOSE_USERS {
            get {
                return ResourceManager.GetString("CHOOSE_USERS", resourceCulture);
            }
        }
        
        internal static string CHOOSE_VOLUME {
            get {
                return ResourceManager.GetString("CHOOSE_VOLUME", resourceCulture);
            }
        }
        
        internal static string CHROME_EXTENSION_DOWNLOAD {
            get {
                return ResourceManager.GetString("CHROME_EXTENSION_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string CLASSIFICATION_LEVEL_PROMPT {
            get {
                return ResourceManager.GetString("CLASSIFICATION_LEVEL_PROMPT", resourceCulture);
            }
        }
        
        internal static string CLEAR {
            get {
                return ResourceManager.GetString("CLEAR", resourceCulture);
            }
        }
        
        internal static string CLEAR_ALL {
            get {
                return ResourceManager.GetString("CLEAR_ALL", resourceCulture);
            }
        }
        
        internal static string CLEAR_KEYWORDS {
            get {
                return ResourceManager.GetString("CLEAR_KEYWORDS", resourceCulture);
            }
        }
        
        internal static string CLEAR_LOCATION {
            get {
                return ResourceManager.GetString("CLEAR_LOCATION", resourceCulture);
            }
        }
        
        internal static string CLEAR_RECORD_PROPERTIES {
            get {
                return ResourceManager.GetString("CLEAR_RECORD_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string CLEAR_TEXTBOX_OR_INSERT_ITEMS_TO_LIST {
            get {
                return ResourceManager.GetString("CLEAR_TEXTBOX_OR_INSERT_ITEMS_TO_LIST", resourceCulture);
            }
        }
        
        internal static string CLICK {
            get {
                return ResourceManager.GetString("CLICK", resourceCulture);
            }
        }
        
        internal static string CLICK_HERE_TO_VERSION_THE_DOCUMENT {
            get {
                return ResourceManager.GetString("CLICK_HERE_TO_VERSION_THE_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string CLICK_TO_CHANGE_TRUSTEE {
            get {
                return ResourceManager.GetString("CLICK_TO_CHANGE_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string CLICK_TO_DOWNLOAD_SCANNING_FORMATTER {
            get {
                return ResourceManager.GetString("CLICK_TO_DOWNLOAD_SCANNING_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CLICK_TO_DOWNLOAD_SCANNING_SERVICE_FORMATTER {
            get {
                return ResourceManager.GetString("CLICK_TO_DOWNLOAD_SCANNING_SERVICE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CLICK_TO_DOWNLOAD_SIGNING_FORMATTER {
            get {
                return ResourceManager.GetString("CLICK_TO_DOWNLOAD_SIGNING_FORMATTER", resourceCulture);
            }
        }
    }
}
