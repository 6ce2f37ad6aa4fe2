namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string ONE_FIELD_DELETED {
            get {
                return ResourceManager.GetString("ONE_FIELD_DELETED", resourceCulture);
            }
        }
        
        internal static string ONE_MONTH {
            get {
                return ResourceManager.GetString("ONE_MONTH", resourceCulture);
            }
        }
        
        internal static string ONE_OR_MORE {
            get {
                return ResourceManager.GetString("ONE_OR_MORE", resourceCulture);
            }
        }
        
        internal static string ONE_OR_MORE_REDACTION_REASONS_IN_USE {
            get {
                return ResourceManager.GetString("ONE_OR_MORE_REDACTION_REASONS_IN_USE", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_ADDED {
            get {
                return ResourceManager.GetString("ONE_PAGE_ADDED", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_DELETED {
            get {
                return ResourceManager.GetString("ONE_PAGE_DELETED", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_SELECTED {
            get {
                return ResourceManager.GetString("ONE_PAGE_SELECTED", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_WITH_ANNOTATIONS_ADDED {
            get {
                return ResourceManager.GetString("ONE_PAGE_WITH_ANNOTATIONS_ADDED", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_WITH_ANNOTATIONS_CHANGED {
            get {
                return ResourceManager.GetString("ONE_PAGE_WITH_ANNOTATIONS_CHANGED", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_WITH_ANNOTATIONS_DELETED {
            get {
                return ResourceManager.GetString("ONE_PAGE_WITH_ANNOTATIONS_DELETED", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_WITH_IMAGE_CHANGED {
            get {
                return ResourceManager.GetString("ONE_PAGE_WITH_IMAGE_CHANGED", resourceCulture);
            }
        }
        
        internal static string ONE_PAGE_WITH_TEXT_CHANGED {
            get {
                return ResourceManager.GetString("ONE_PAGE_WITH_TEXT_CHANGED", resourceCulture);
            }
        }
        
        internal static string ONLY_FOLDERS_OR_DOCUMENTS_ARE_CURRENTLY_SUPPORTED {
            get {
                return ResourceManager.GetString("ONLY_FOLDERS_OR_DOCUMENTS_ARE_CURRENTLY_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string ONLY_SUPPORTED_ON_THE_ACTIVE_LISTING_EXCEPTION {
            get {
                return ResourceManager.GetString("ONLY_SUPPORTED_ON_THE_ACTIVE_LISTING_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string OPACITY {
            get {
                return ResourceManager.GetString("OPACITY", resourceCulture);
            }
        }
        
        internal static string OPACITY_PCT {
            get {
                return ResourceManager.GetString("OPACITY_PCT", resourceCulture);
            }
        }
        
        internal static string OPACITY_VALUE_INVALID_2 {
            get {
                return ResourceManager.GetString("OPACITY_VALUE_INVALID_2", resourceCulture);
            }
        }
        
        internal static string OPEN {
            get {
                return ResourceManager.GetString("OPEN", resourceCulture);
            }
        }
        
        internal static string OPEN_CONTAINING_FOLDER {
            get {
                return ResourceManager.GetString("OPEN_CONTAINING_FOLDER", resourceCulture);
            }
        }
        
        internal static string OPEN_DOC_ERROR {
            get {
                return ResourceManager.GetString("OPEN_DOC_ERROR", resourceCulture);
            }
        }
        
        internal static string OPEN_DOC_FOR_EDITING_PROMPT {
            get {
                return ResourceManager.GetString("OPEN_DOC_FOR_EDITING_PROMPT", resourceCulture);
            }
        }
        
        internal static string OPEN_DOC_LOAD {
            get {
                return ResourceManager.GetString("OPEN_DOC_LOAD", resourceCulture);
            }
        }
        
        internal static string OPEN_DOCUMENT {
            get {
                return ResourceManager.GetString("OPEN_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string OPEN_EDOC_ON_DESKTOP {
            get {
                return ResourceManager.GetString("OPEN_EDOC_ON_DESKTOP", resourceCulture);
            }
        }
        
        internal static string OPEN_EDOC_PROMPT_WITH_OFFICE_ONLINE {
            get {
                return ResourceManager.GetString("OPEN_EDOC_PROMPT_WITH_OFFICE_ONLINE", resourceCulture);
            }
        }
        
        internal static string OPEN_ELEC_FILE_NON_CAMEL_CASE {
            get {
                return ResourceManager.GetString("OPEN_ELEC_FILE_NON_CAMEL_CASE", resourceCulture);
            }
        }
        
        internal static string OPEN_ELECTRONIC_DOCUMENTS_USING {
            get {
                return ResourceManager.GetString("OPEN_ELECTRONIC_DOCUMENTS_USING", resourceCulture);
            }
        }
        
        internal static string OPEN_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("OPEN_ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        internal static string OPEN_FILE {
            get {
                return ResourceManager.GetString("OPEN_FILE", resourceCulture);
            }
        }
        
        internal static string OPEN_FILE_FORMATTER {
            get {
                return ResourceManager.GetString("OPEN_FILE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string OPEN_FOLDER_USING_WEBDAV {
            get {
                return ResourceManager.GetString("OPEN_FOLDER_USING_WEBDAV", resourceCulture);
            }
        }
        
        internal static string OPEN_IMAGE_PAGES {
            get {
                return ResourceManager.GetString("OPEN_IMAGE_PAGES", resourceCulture);
            }
        }
        
        internal static string OPEN_IN_DOCUMENT_DISPLAY {
            get {
                return ResourceManager.GetString("OPEN_IN_DOCUMENT_DISPLAY", resourceCulture);
            }
        }
        
        internal static string OPEN_IN_OFFICE_365 {
            get {
                return ResourceManager.GetString("OPEN_IN_OFFICE_365", resourceCulture);
            }
        }
        
        internal static string OPEN_IN_OFFICE_PLUGIN {
            get {
                return ResourceManager.GetString("OPEN_IN_OFFICE_PLUGIN", resourceCulture);
            }
        }
        
        internal static string OPEN_MULTIPLE_DOCUMENTS_FORMATTER {
            get {
                return ResourceManager.GetString("OPEN_MULTIPLE_DOCUMENTS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string OPEN_ON_MOBILE_APP {
            get {
                return ResourceManager.GetString("OPEN_ON_MOBILE_APP", resourceCulture);
            }
        }
        
        internal static string OPEN_PAGE {
            get {
                return ResourceManager.GetString("OPEN_PAGE", resourceCulture);
            }
        }
        
        internal static string OPEN_PAGED_PDFS_USING {
            get {
                return ResourceManager.GetString("OPEN_PAGED_PDFS_USING", resourceCulture);
            }
        }
        
        internal static string OPEN_PAGES {
            get {
                return ResourceManager.GetString("OPEN_PAGES", resourceCulture);
            }
        }
        
        internal static string OPEN_PDF_IN_DOCUMENT_DISPLAY {
            get {
                return ResourceManager.GetString("OPEN_PDF_IN_DOCUMENT_DISPLAY", resourceCulture);
            }
        }
        
        internal static string OPEN_PDF_IN_DOCUMENT_DISPLAY_PDF_VIEWER {
            get {
                return ResourceManager.GetString("OPEN_PDF_IN_DOCUMENT_DISPLAY_PDF_VIEWER", resourceCulture);
            }
        }
        
        internal static string OPEN_REVERSED {
            get {
                return ResourceManager.GetString("OPEN_REVERSED", resourceCulture);
            }
        }
        
        internal static string OPEN_SEARCH_FAILED_FORMATTER {
            get {
                return ResourceManager.GetString("OPEN_SEARCH_FAILED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string OPEN_SEARCH_PANE {
            get {
                return ResourceManager.GetString("OPEN_SEARCH_PANE", resourceCulture);
            }
        }
        
        internal static string OPEN_USING_OFFICE_PLUGIN {
            get {
                return ResourceManager.GetString("OPEN_USING_OFFICE_PLUGIN", resourceCulture);
            }
        }
        
        internal static string OPEN_USING_OFFICE365 {
            get {
                return ResourceManager.GetString("OPEN_USING_OFFICE365", resourceCulture);
            }
        }
        
        internal static string OPEN_VERSION_EDOC {
            get {
                return ResourceManager.GetString("OPEN_VERSION_EDOC", resourceCulture);
            }
        }
        
        internal static string OPEN_VERSION_METADATA {
            get {
                return ResourceManager.GetString("OPEN_VERSION_METADATA", resourceCulture);
            }
        }
        
        internal static string OPEN_VERSION_PAGES {
            get {
                return ResourceManager.GetString("OPEN_VERSION_PAGES", resourceCulture);
            }
        }
        
        internal static string OPEN_WORD_EXCEL_POWERPOINT_USING {
            get {
                return ResourceManager.GetString("OPEN_WORD_EXCEL_POWERPOINT_USING", resourceCulture);
            }
        }
        
        internal static string OPERATION_FAILED {
            get {
                return ResourceManager.GetString("OPERATION_FAILED", resourceCulture);
            }
        }
        
        internal static string OPERATION_IN_PROGRESS {
            get {
                return ResourceManager.GetString("OPERATION_IN_PROGRESS", resourceCulture);
            }
        }
        
        internal static string OPERATION_TRUNCATED_MSG {
            get {
                return ResourceManager.GetString("OPERATION_TRUNCATED_MSG", resourceCulture);
            }
        }
        
        internal static string OPTION {
            get {
                return ResourceManager.GetString("OPTION", resourceCulture);
            }
        }
        
        internal static string OPTION_AVAILABLE_IF_REQUIRED_FOR_SUPPORT {
            get {
                return ResourceManager.GetString("OPTION_AVAILABLE_IF_REQUIRED_FOR_SUPPORT", resourceCulture);
            }
        }
        
        internal static string OPTION_PROMPT {
            get {
                return ResourceManager.GetString("OPTION_PROMPT", resourceCulture);
            }
        }
        
        internal static string OPTIONAL_WATERMARK {
            get {
                return ResourceManager.GetString("OPTIONAL_WATERMARK", resourceCulture);
            }
        }
        
        internal static string OPTIONAL_WATERMARKS {
            get {
                return ResourceManager.GetString("OPTIONAL_WATERMARKS", resourceCulture);
            }
        }
        
        internal static string OPTIONS {
            get {
                return ResourceManager.GetString("OPTIONS", resourceCulture);
            }
        }
        
        internal static string OPTIONS_ALLCAPS {
            get {
                return ResourceManager.GetString("OPTIONS_ALLCAPS", resourceCulture);
            }
        }
        
        internal static string OR {
            get {
                return ResourceManager.GetString("OR", resourceCulture);
            }
        }
        
        internal static string OR_CAPITIALIZE {
            get {
                return ResourceManager.GetString("OR_CAPITIALIZE", resourceCulture);
            }
        }
        
        internal static string OR_LOWERCASE {
            get {
                return ResourceManager.GetString("OR_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string OR_UPPERCASE {
            get {
                return ResourceManager.GetString("OR_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string ORANGE {
            get {
                return ResourceManager.GetString("ORANGE", resourceCulture);
            }
        }
        
        internal static string ORGANIZATION {
            get {
                return ResourceManager.GetString("ORGANIZATION", resourceCulture);
            }
        }
        
        internal static string OS_WEB_SCANNING_UNSUPPORTED_ERROR {
            get {
                return ResourceManager.GetString("OS_WEB_SCANNING_UNSUPPORTED_ERROR", resourceCulture);
            }
        }
        
        internal static string OTHERS {
            get {
                return ResourceManager.GetString("OTHERS", resourceCulture);
            }
        }
        
        internal static string OTHERS_SIZE {
            get {
                return ResourceManager.GetString("OTHERS_SIZE", resourceCulture);
            }
        }
        
        internal static string OUTPUT_FORMAT_QUESTION {
            get {
                return ResourceManager.GetString("OUTPUT_FORMAT_QUESTION", resourceCulture);
            }
        }
        
        internal static string OUTSIDE_VALID_PAGE_RANGE_WARNING {
            get {
                return ResourceManager.GetString("OUTSIDE_VALID_PAGE_RANGE_WARNING", resourceCulture);
            }
        }
        
        internal static string OVERWRITE_EXISTING_DOCUMENT {
            get {
                return ResourceManager.GetString("OVERWRITE_EXISTING_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string OWNED_BY {
            get {
                return ResourceManager.GetString("OWNED_BY", resourceCulture);
            }
        }
        
        internal static string OWNER {
            get {
                return ResourceManager.GetString("OWNER", resourceCulture);
            }
        }
        
        internal static string OWNER_CANNOT_BE_GROUP {
            get {
                return ResourceManager.GetString("OWNER_CANNOT_BE_GROUP", resourceCulture);
            }
        }
        
        internal static string OWNER_PROMPT {
            get {
                return ResourceManager.GetString("OWNER_PROMPT", resourceCulture);
            }
        }
        
        internal static string PAGE {
            get {
                return ResourceManager.GetString("PAGE", resourceCulture);
            }
        }
        
        internal static string PAGE_ABBREV {
            get {
                return ResourceManager.GetString("PAGE_ABBREV", resourceCulture);
            }
        }
        
        internal static string PAGE_COUNT_PROMPT {
            get {
                return ResourceManager.GetString("PAGE_COUNT_PROMPT", resourceCulture);
            }
        }
        
        internal static string PAGE_DISPLAY {
            get {
                return ResourceManager.GetString("PAGE_DISPLAY", resourceCulture);
            }
        }
        
        internal static string PAGE_FORMATTER {
            get {
                return ResourceManager.GetString("PAGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PAGE_HEIGHT {
            get {
                return ResourceManager.GetString("PAGE_HEIGHT", resourceCulture);
            }
        }
        
        internal static string PAGE_INFORMATION {
            get {
                return ResourceManager.GetString("PAGE_INFORMATION", resourceCulture);
            }
        }
        
        internal static string PAGE_IS_BLANK {
            get {
                return ResourceManager.GetString("PAGE_IS_BLANK", resourceCulture);
            }
        }
        
        internal static string PAGE_NAVIGATION {
            get {
                return ResourceManager.GetString("PAGE_NAVIGATION", resourceCulture);
            }
        }
        
        internal static string PAGE_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("PAGE_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string PAGE_NUMBER {
            get {
                return ResourceManager.GetString("PAGE_NUMBER", resourceCulture);
            }
        }
        
        internal static string PAGE_OPERATION_FAILED {
            get {
                return ResourceManager.GetString("PAGE_OPERATION_FAILED", resourceCulture);
            }
        }
        
        internal static string PAGE_PICKER_PAGE_EXPORT_TITLE {
            get {
                return ResourceManager.GetString("PAGE_PICKER_PAGE_EXPORT_TITLE", resourceCulture);
            }
        }
        
        internal static string PAGE_PICKER_PAGE_PRINT_TITLE {
            get {
                return ResourceManager.GetString("PAGE_PICKER_PAGE_PRINT_TITLE", resourceCulture);
            }
        }
        
        internal static string PAGE_PROMPT {
            get {
                return ResourceManager.GetString("PAGE_PROMPT", resourceCulture);
            }
        }
        
        internal static string PAGE_RANGE {
            get {
                return ResourceManager.GetString("PAGE_RANGE", resourceCulture);
            }
        }
        
        internal static string PAGE_RANGE_CANNOT_CONTAIN_ZERO {
            get {
                return ResourceManager.GetString("PAGE_RANGE_CANNOT_CONTAIN_ZERO", resourceCulture);
            }
        }
        
        internal static string PAGE_RANGE_EXAMPLE {
            get {
                return ResourceManager.GetString("PAGE_RANGE_EXAMPLE", resourceCulture);
            }
        }
        
        internal static string PAGE_RANGE_EXCEEDED {
            get {
                return ResourceManager.GetString("PAGE_RANGE_EXCEEDED", resourceCulture);
            }
        }
        
        internal static string PAGE_RANGE_INVALID {
            get {
                return ResourceManager.GetString("PAGE_RANGE_INVALID", resourceCulture);
            }
        }
        
        internal static string PAGE_RANGE_SAMPLE_DESCRIPTION {
            get {
                return ResourceManager.GetString("PAGE_RANGE_SAMPLE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string PAGE_SEARCH {
            get {
                return ResourceManager.GetString("PAGE_SEARCH", resourceCulture);
            }
        }
        
        internal static string PAGE_SELECTION_PROMPT {
            get {
                return ResourceManager.GetString("PAGE_SELECTION_PROMPT", resourceCulture);
            }
        }
        
        internal static string PAGE_TEXT {
            get {
                return ResourceManager.GetString("PAGE_TEXT", resourceCulture);
            }
        }
        
        internal static string PAGE_UNIT_ABBREV_FORMATTER {
            get {
                return ResourceManager.GetString("PAGE_UNIT_ABBREV_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PAGE_WIDTH {
            get {
                return ResourceManager.GetString("PAGE_WIDTH", resourceCulture);
            }
        }
        
        internal static string PAGE_X_OF_X_FORMATTER {
            get {
                return ResourceManager.GetString("PAGE_X_OF_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PAGES {
            get {
                return ResourceManager.GetString("PAGES", resourceCulture);
            }
        }
        
        internal static string PAGES_COLON {
            get {
                return ResourceManager.GetString("PAGES_COLON", resourceCulture);
            }
        }
        
        internal static string PAGES_EXPORT_IMAGE_NO_DATA {
            get {
                return ResourceManager.GetString("PAGES_EXPORT_IMAGE_NO_DATA", resourceCulture);
            }
        }
        
        internal static string PAGES_INFORMATION {
            get {
                return ResourceManager.GetString("PAGES_INFORMATION", resourceCulture);
            }
        }
        
        internal static string PAGES_LOWERCASE {
            get {
                return ResourceManager.GetString("PAGES_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string PAGES_MOVE_FAILED {
            get {
                return ResourceManager.GetString("PAGES_MOVE_FAILED", resourceCulture);
            }
        }
        
        internal static string PAGES_PROMPT {
            get {
                return ResourceManager.GetString("PAGES_PROMPT", resourceCulture);
            }
        }
        
        internal static string PAGES_SEARCH {
            get {
                return ResourceManager.GetString("PAGES_SEARCH", resourceCulture);
            }
        }
        
        internal static string PAGES_UNIT_ABBREV_FORMATTER {
            get {
                return ResourceManager.GetString("PAGES_UNIT_ABBREV_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PAGES_VIEW {
            get {
                return ResourceManager.GetString("PAGES_VIEW", resourceCulture);
            }
        }
        
        internal static string PAN {
            get {
                return ResourceManager.GetString("PAN", resourceCulture);
            }
        }
        
        internal static string PAN_TOOL {
            get {
                return ResourceManager.GetString("PAN_TOOL", resourceCulture);
            }
        }
        
        internal static string PANES {
            get {
                return ResourceManager.GetString("PANES", resourceCulture);
            }
        }
        
        internal static string PARAGRAPHS_OF_LOWERCASE {
            get {
                return ResourceManager.GetString("PARAGRAPHS_OF_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string PARENT_FIELDS {
            get {
                return ResourceManager.GetString("PARENT_FIELDS", resourceCulture);
            }
        }
        
        internal static string PARTIAL_ACCESSION {
            get {
                return ResourceManager.GetString("PARTIAL_ACCESSION", resourceCulture);
            }
        }
        
        internal static string PARTIAL_DESTRUCTION {
            get {
                return ResourceManager.GetString("PARTIAL_DESTRUCTION", resourceCulture);
            }
        }
        
        internal static string PARTIAL_DISPOSITIONED {
            get {
                return ResourceManager.GetString("PARTIAL_DISPOSITIONED", resourceCulture);
            }
        }
        
        internal static string PARTIAL_MATCHED_FIELD_GROUPS {
            get {
                return ResourceManager.GetString("PARTIAL_MATCHED_FIELD_GROUPS", resourceCulture);
            }
        }
        
        internal static string PARTICIPANT {
            get {
                return ResourceManager.GetString("PARTICIPANT", resourceCulture);
            }
        }
        
        internal static string PARTICIPANTS {
            get {
                return ResourceManager.GetString("PARTICIPANTS", resourceCulture);
            }
        }
        
        internal static string PARTICIPANTS_PROMPT {
            get {
                return ResourceManager.GetString("PARTICIPANTS_PROMPT", resourceCulture);
            }
        }
        
        internal static string PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD", resourceCulture);
            }
        }
        
        internal static string PASSWORD_AUTH {
            get {
                return ResourceManager.GetString("PASSWORD_AUTH", resourceCulture);
            }
        }
        
        internal static string PASSWORD_DO_NOT_MATCH_ERROR {
            get {
                return ResourceManager.GetString("PASSWORD_DO_NOT_MATCH_ERROR", resourceCulture);
            }
        }
        
        internal static string PASSWORD_EMPTY_ERROR {
            get {
                return ResourceManager.GetString("PASSWORD_EMPTY_ERROR", resourceCulture);
            }
        }
        
        internal static string PASSWORD_ENTERED_NOT_VALID {
            get {
                return ResourceManager.GetString("PASSWORD_ENTERED_NOT_VALID", resourceCulture);
            }
        }
        
        internal static string PASSWORD_EXPIRED_CHANGE_REQUEST_FORMATTER {
            get {
                return ResourceManager.GetString("PASSWORD_EXPIRED_CHANGE_REQUEST_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PASSWORD_EXPIRED_EXCEPTION_WARNING {
            get {
                return ResourceManager.GetString("PASSWORD_EXPIRED_EXCEPTION_WARNING", resourceCulture);
            }
        }
        
        internal static string PASSWORD_HEADER {
            get {
                return ResourceManager.GetString("PASSWORD_HEADER", resourceCulture);
            }
        }
        
        internal static string PASSWORD_MINIMUM_LENGTH_EXCEPTION_ERROR {
            get {
                return ResourceManager.GetString("PASSWORD_MINIMUM_LENGTH_EXCEPTION_ERROR", resourceCulture);
            }
        }
        
        internal static string PASSWORD_PREVIOUSLY_USED_ERROR {
            get {
                return ResourceManager.GetString("PASSWORD_PREVIOUSLY_USED_ERROR", resourceCulture);
            }
        }
        
        internal static string PASSWORD_PROMPT {
            get {
                return ResourceManager.GetString("PASSWORD_PROMPT", resourceCulture);
            }
        }
        
        internal static string PASSWORD_PROTECT_ZIP_AND_PDF {
            get {
                return ResourceManager.GetString("PASSWORD_PROTECT_ZIP_AND_PDF", resourceCulture);
            }
        }
        
        internal static string PASSWORD_SIMPLE_ERROR {
            get {
                return ResourceManager.GetString("PASSWORD_SIMPLE_ERROR", resourceCulture);
            }
        }
        
        internal static string PASSWORD_USERNAME_CONTAINED_ERROR {
            get {
                return ResourceManager.GetString("PASSWORD_USERNAME_CONTAINED_ERROR", resourceCulture);
            }
        }
        
        internal static string PAST {
            get {
                return ResourceManager.GetString("PAST", resourceCulture);
            }
        }
        
        internal static string PASTE {
            get {
                return ResourceManager.GetString("PASTE", resourceCulture);
            }
        }
        
        internal static string PASTE_FOLDER_ONLY {
            get {
                return ResourceManager.GetString("PASTE_FOLDER_ONLY", resourceCulture);
            }
        }
        
        internal static string PASTE_FOLDERS_ONLY {
            get {
                return ResourceManager.GetString("PASTE_FOLDERS_ONLY", resourceCulture);
            }
        }
        
        internal static string PASTE_OPERATION_INVALID {
            get {
                return ResourceManager.GetString("PASTE_OPERATION_INVALID", resourceCulture);
            }
        }
        
        internal static string PASTE_PAGE {
            get {
                return ResourceManager.GetString("PASTE_PAGE", resourceCulture);
            }
        }
        
        internal static string PASTE_SC_INTO_DOCUMENT_ERROR {
            get {
                return ResourceManager.GetString("PASTE_SC_INTO_DOCUMENT_ERROR", resourceCulture);
            }
        }
        
        internal static string PASTE_SHORTCUT {
            get {
                return ResourceManager.GetString("PASTE_SHORTCUT", resourceCulture);
            }
        }
        
        internal static string PATH {
            get {
                return ResourceManager.GetString("PATH", resourceCulture);
            }
        }
        
        internal static string PATH_PROMPT {
            get {
                return ResourceManager.GetString("PATH_PROMPT", resourceCulture);
            }
        }
        
        internal static string PDF_ENCRYPTED {
            get {
                return ResourceManager.GetString("PDF_ENCRYPTED", resourceCulture);
            }
        }
        
        internal static string PDF_PAGE_LIMIT_PROMPT {
            get {
                return ResourceManager.GetString("PDF_PAGE_LIMIT_PROMPT", resourceCulture);
            }
        }
        
        internal static string PDF_SUPER_COMPRESSION {
            get {
                return ResourceManager.GetString("PDF_SUPER_COMPRESSION", resourceCulture);
            }
        }
        
        internal static string PDF_SUPER_COMPRESSION_PROMPT {
            get {
                return ResourceManager.GetString("PDF_SUPER_COMPRESSION_PROMPT", resourceCulture);
            }
        }
        
        internal static string PDF_SUPER_COMPRESSION_WARNING {
            get {
                return ResourceManager.GetString("PDF_SUPER_COMPRESSION_WARNING", resourceCulture);
            }
        }
        
        internal static string PDF_VIEWER {
            get {
                return ResourceManager.GetString("PDF_VIEWER", resourceCulture);
            }
        }
        
        internal static string PENCIL {
            get {
                return ResourceManager.GetString("PENCIL", resourceCulture);
            }
        }
        
        internal static string PERCENT_N {
            get {
                return ResourceManager.GetString("PERCENT_N", resourceCulture);
            }
        }
        
        internal static string PERCENT_OF_PAGE_SPANNED {
            get {
                return ResourceManager.GetString("PERCENT_OF_PAGE_SPANNED", resourceCulture);
            }
        }
        
        internal static string PERCENT_SIGN {
            get {
                return ResourceManager.GetString("PERCENT_SIGN", resourceCulture);
            }
        }
        
        internal static string PERCENTAGE_OF_WORD_PROMPT {
            get {
                return ResourceManager.GetString("PERCENTAGE_OF_WORD_PROMPT", resourceCulture);
            }
        }
        
        internal static string PERFORM_CLOSE {
            get {
                return ResourceManager.GetString("PERFORM_CLOSE", resourceCulture);
            }
        }
        
        internal static string PERFORM_CUTOFF {
            get {
                return ResourceManager.GetString("PERFORM_CUTOFF", resourceCulture);
            }
        }
        
        internal static string PERFORM_IMAGE_ENHANCEMENT {
            get {
                return ResourceManager.GetString("PERFORM_IMAGE_ENHANCEMENT", resourceCulture);
            }
        }
        
        internal static string PERIOD {
            get {
                return ResourceManager.GetString("PERIOD", resourceCulture);
            }
        }
        
        internal static string PERM_DELETE_EFILE_CONFIRM {
            get {
                return ResourceManager.GetString("PERM_DELETE_EFILE_CONFIRM", resourceCulture);
            }
        }
        
        internal static string PERMANENT {
            get {
                return ResourceManager.GetString("PERMANENT", resourceCulture);
            }
        }
        
        internal static string PERMANENT_RECORDS {
            get {
                return ResourceManager.GetString("PERMANENT_RECORDS", resourceCulture);
            }
        }
        
        internal static string PERMANENT_RECORDS_SEARCH {
            get {
                return ResourceManager.GetString("PERMANENT_RECORDS_SEARCH", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_DELETE_PAGE_X_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_DELETE_PAGE_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_DELETE_PAGES_X_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_DELETE_PAGES_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_REMOVE_ENTRY_PLURAL_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_REMOVE_ENTRY_PLURAL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_REMOVE_ENTRY_SINGULAR_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_REMOVE_ENTRY_SINGULAR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_REMOVE_SHORTCUT_PLURAL_ENTRY_PLURAL_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_REMOVE_SHORTCUT_PLURAL_ENTRY_PLURAL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_REMOVE_SHORTCUT_PLURAL_ENTRY_SINGULAR_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_REMOVE_SHORTCUT_PLURAL_ENTRY_SINGULAR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_REMOVE_SHORTCUT_SINGULAR_ENTRY_PLURAL_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_REMOVE_SHORTCUT_SINGULAR_ENTRY_PLURAL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANENTLY_REMOVE_SHORTCUT_SINGULAR_ENTRY_SINGULAR_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANENTLY_REMOVE_SHORTCUT_SINGULAR_ENTRY_SINGULAR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMANTELY_DELETE_FORMATTER {
            get {
                return ResourceManager.GetString("PERMANTELY_DELETE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DENIED_6317_ERROR {
            get {
                return ResourceManager.GetString("PERMISSION_DENIED_6317_ERROR", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DENIED_9013_ERROR {
            get {
                return ResourceManager.GetString("PERMISSION_DENIED_9013_ERROR", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_ADA {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_ADA", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_ANN {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_ANN", resourceCulture);
            }
        }
    }
}
