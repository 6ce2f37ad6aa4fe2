namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {

        internal static string TEXT_EXTRACT_STATUS_INPROG_FORMATTER {
            get {
                return ResourceManager.GetString("TEXT_EXTRACT_STATUS_INPROG_FORMATTER", resourceCulture);
            }
        }

        internal static string TEXT_EXTRACT_TITLE {
            get {
                return ResourceManager.GetString("TEXT_EXTRACT_TITLE", resourceCulture);
            }
        }

        internal static string TEXT_EXTRACT_UNKNOWN_ERROR {
            get {
                return ResourceManager.GetString("TEXT_EXTRACT_UNKNOWN_ERROR", resourceCulture);
            }
        }

        internal static string TEXT_INSUFFICIENT_RIGHTS {
            get {
                return ResourceManager.GetString("TEXT_INSUFFICIENT_RIGHTS", resourceCulture);
            }
        }

        internal static string TEXT_PAGES_IS_FORMATTER {
            get {
                return ResourceManager.GetString("TEXT_PAGES_IS_FORMATTER", resourceCulture);
            }
        }

        internal static string TEXT_PAGES_IS_PROMPT {
            get {
                return ResourceManager.GetString("TEXT_PAGES_IS_PROMPT", resourceCulture);
            }
        }

        internal static string TEXT_PANE_ALERT_MESSAGE {
            get {
                return ResourceManager.GetString("TEXT_PANE_ALERT_MESSAGE", resourceCulture);
            }
        }

        internal static string TEXT_PATH {
            get {
                return ResourceManager.GetString("TEXT_PATH", resourceCulture);
            }
        }

        internal static string TEXT_PATH_TC {
            get {
                return ResourceManager.GetString("TEXT_PATH_TC", resourceCulture);
            }
        }

        internal static string TEXT_PROMPT {
            get {
                return ResourceManager.GetString("TEXT_PROMPT", resourceCulture);
            }
        }

        internal static string TEXT_SEARCH {
            get {
                return ResourceManager.GetString("TEXT_SEARCH", resourceCulture);
            }
        }

        internal static string TEXT_SIZE {
            get {
                return ResourceManager.GetString("TEXT_SIZE", resourceCulture);
            }
        }

        internal static string TEXT_SIZE_VALUE_INVALID_2 {
            get {
                return ResourceManager.GetString("TEXT_SIZE_VALUE_INVALID_2", resourceCulture);
            }
        }

        internal static string TEXT_STYLE_PROMPT {
            get {
                return ResourceManager.GetString("TEXT_STYLE_PROMPT", resourceCulture);
            }
        }

        internal static string TEXTPAGES_PROMPT {
            get {
                return ResourceManager.GetString("TEXTPAGES_PROMPT", resourceCulture);
            }
        }

        internal static string TEXTSIZE_PROMPT {
            get {
                return ResourceManager.GetString("TEXTSIZE_PROMPT", resourceCulture);
            }
        }

        internal static string THE_FOLLOWING_DISPOSITION_AUTHORITY_PROMPT {
            get {
                return ResourceManager.GetString("THE_FOLLOWING_DISPOSITION_AUTHORITY_PROMPT", resourceCulture);
            }
        }

        internal static string THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED {
            get {
                return ResourceManager.GetString("THE_METHOD_OR_OPERATION_IS_NOT_IMPLEMENTED", resourceCulture);
            }
        }

        internal static string THE_PATH_DOES_NOT_APPEAR_TO_BE_VALID_ERROR {
            get {
                return ResourceManager.GetString("THE_PATH_DOES_NOT_APPEAR_TO_BE_VALID_ERROR", resourceCulture);
            }
        }

        internal static string THE_SELECTED_RECORDS_LOWER {
            get {
                return ResourceManager.GetString("THE_SELECTED_RECORDS_LOWER", resourceCulture);
            }
        }

        internal static string THE_UPLOADED_FILE_IS_MISSING {
            get {
                return ResourceManager.GetString("THE_UPLOADED_FILE_IS_MISSING", resourceCulture);
            }
        }

        internal static string THERE_ARE_NO_IMAGES_TO_EXPORT {
            get {
                return ResourceManager.GetString("THERE_ARE_NO_IMAGES_TO_EXPORT", resourceCulture);
            }
        }

        internal static string THERE_IS_NO_TEXT_OR_IMAGE {
            get {
                return ResourceManager.GetString("THERE_IS_NO_TEXT_OR_IMAGE", resourceCulture);
            }
        }

        internal static string THESE_LOWERCASE {
            get {
                return ResourceManager.GetString("THESE_LOWERCASE", resourceCulture);
            }
        }

        internal static string THESE_X_DOCUMENTS_FORMATTER {
            get {
                return ResourceManager.GetString("THESE_X_DOCUMENTS_FORMATTER", resourceCulture);
            }
        }

        internal static string THICKNESS {
            get {
                return ResourceManager.GetString("THICKNESS", resourceCulture);
            }
        }

        internal static string THICKNESS_VALUE_INVALID_2 {
            get {
                return ResourceManager.GetString("THICKNESS_VALUE_INVALID_2", resourceCulture);
            }
        }

        internal static string THIS_COMING_MONTH {
            get {
                return ResourceManager.GetString("THIS_COMING_MONTH", resourceCulture);
            }
        }

        internal static string THIS_COMING_WEEK {
            get {
                return ResourceManager.GetString("THIS_COMING_WEEK", resourceCulture);
            }
        }

        internal static string THIS_CONTROL_DOES_NOT_SUPPORT_SORTING {
            get {
                return ResourceManager.GetString("THIS_CONTROL_DOES_NOT_SUPPORT_SORTING", resourceCulture);
            }
        }

        internal static string THIS_DOCUMENT_ALREADY_EXISTS_ERROR {
            get {
                return ResourceManager.GetString("THIS_DOCUMENT_ALREADY_EXISTS_ERROR", resourceCulture);
            }
        }

        internal static string THIS_DOCUMENT_CONTAINS_NO_PAGES {
            get {
                return ResourceManager.GetString("THIS_DOCUMENT_CONTAINS_NO_PAGES", resourceCulture);
            }
        }

        internal static string THIS_FOLDER_CONTAINS_NO_ENTRIES {
            get {
                return ResourceManager.GetString("THIS_FOLDER_CONTAINS_NO_ENTRIES", resourceCulture);
            }
        }

        internal static string THIS_IS_NOT_A_RECORD {
            get {
                return ResourceManager.GetString("THIS_IS_NOT_A_RECORD", resourceCulture);
            }
        }

        internal static string THIS_IS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("THIS_IS_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string THIS_MONTH {
            get {
                return ResourceManager.GetString("THIS_MONTH", resourceCulture);
            }
        }

        internal static string THIS_MONTH_LOWERCASE {
            get {
                return ResourceManager.GetString("THIS_MONTH_LOWERCASE", resourceCulture);
            }
        }

        internal static string THIS_PAGE_CONTAINS_NO_IMAGE {
            get {
                return ResourceManager.GetString("THIS_PAGE_CONTAINS_NO_IMAGE", resourceCulture);
            }
        }

        internal static string THIS_PAGE_CONTAINS_NO_TEXT {
            get {
                return ResourceManager.GetString("THIS_PAGE_CONTAINS_NO_TEXT", resourceCulture);
            }
        }

        internal static string THIS_PAST_MONTH {
            get {
                return ResourceManager.GetString("THIS_PAST_MONTH", resourceCulture);
            }
        }

        internal static string THIS_PAST_WEEK {
            get {
                return ResourceManager.GetString("THIS_PAST_WEEK", resourceCulture);
            }
        }

        internal static string THIS_TRUSTEE_HAS_THE_MANAGE_TEMPLATES_AND_FIELDS_PRIVILEGE {
            get {
                return ResourceManager.GetString("THIS_TRUSTEE_HAS_THE_MANAGE_TEMPLATES_AND_FIELDS_PRIVILEGE", resourceCulture);
            }
        }

        internal static string THIS_WEEK {
            get {
                return ResourceManager.GetString("THIS_WEEK", resourceCulture);
            }
        }

        internal static string THIS_WEEK_LOWERCASE {
            get {
                return ResourceManager.GetString("THIS_WEEK_LOWERCASE", resourceCulture);
            }
        }

        internal static string THREE_DIGIT_CONSTRAINT {
            get {
                return ResourceManager.GetString("THREE_DIGIT_CONSTRAINT", resourceCulture);
            }
        }

        internal static string THREE_DIGIT_CONSTRAINT_VIOLATION {
            get {
                return ResourceManager.GetString("THREE_DIGIT_CONSTRAINT_VIOLATION", resourceCulture);
            }
        }

        internal static string THREE_DIGIT_NUMBER {
            get {
                return ResourceManager.GetString("THREE_DIGIT_NUMBER", resourceCulture);
            }
        }

        internal static string THREE_WEEKS_AGO {
            get {
                return ResourceManager.GetString("THREE_WEEKS_AGO", resourceCulture);
            }
        }

        internal static string THUMBNAIL {
            get {
                return ResourceManager.GetString("THUMBNAIL", resourceCulture);
            }
        }

        internal static string THUMBNAIL_DISPLAY {
            get {
                return ResourceManager.GetString("THUMBNAIL_DISPLAY", resourceCulture);
            }
        }

        internal static string THUMBNAIL_TYPE {
            get {
                return ResourceManager.GetString("THUMBNAIL_TYPE", resourceCulture);
            }
        }

        internal static string THUMBNAILS {
            get {
                return ResourceManager.GetString("THUMBNAILS", resourceCulture);
            }
        }

        internal static string THUMBNAILS_COULD_NOT_BE_LOADED {
            get {
                return ResourceManager.GetString("THUMBNAILS_COULD_NOT_BE_LOADED", resourceCulture);
            }
        }

        internal static string THUMBNAILSIZE_PROMPT {
            get {
                return ResourceManager.GetString("THUMBNAILSIZE_PROMPT", resourceCulture);
            }
        }

        internal static string THUMBPRINT_PROMPT {
            get {
                return ResourceManager.GetString("THUMBPRINT_PROMPT", resourceCulture);
            }
        }

        internal static string THURSDAY {
            get {
                return ResourceManager.GetString("THURSDAY", resourceCulture);
            }
        }

        internal static string TIFF_IMAGE_FILE_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("TIFF_IMAGE_FILE_NOT_SUPPORTED", resourceCulture);
            }
        }

        internal static string TIME {
            get {
                return ResourceManager.GetString("TIME", resourceCulture);
            }
        }

        internal static string TIME_EVENT {
            get {
                return ResourceManager.GetString("TIME_EVENT", resourceCulture);
            }
        }

        internal static string TIME_FORMATTER {
            get {
                return ResourceManager.GetString("TIME_FORMATTER", resourceCulture);
            }
        }

        internal static string TIME_RECEIVED {
            get {
                return ResourceManager.GetString("TIME_RECEIVED", resourceCulture);
            }
        }

        internal static string TIME_SENT {
            get {
                return ResourceManager.GetString("TIME_SENT", resourceCulture);
            }
        }

        internal static string TIMEANDEVENT {
            get {
                return ResourceManager.GetString("TIMEANDEVENT", resourceCulture);
            }
        }

        internal static string TIMEOUT_CONDITION_DETECTED_AUTO_LOGIN_SUCCESSFUL {
            get {
                return ResourceManager.GetString("TIMEOUT_CONDITION_DETECTED_AUTO_LOGIN_SUCCESSFUL", resourceCulture);
            }
        }

        internal static string TIMEOUT_EXCEEDED {
            get {
                return ResourceManager.GetString("TIMEOUT_EXCEEDED", resourceCulture);
            }
        }

        internal static string TITLE {
            get {
                return ResourceManager.GetString("TITLE", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DELETE {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DELETE", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DELETE_DOCUMENT {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DELETE_DOCUMENT", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DELETE_EDOC {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DELETE_EDOC", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DELETE_ENTRIES {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DELETE_ENTRIES", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DELETE_PAGES {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DELETE_PAGES", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DELETE_SEARCH {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DELETE_SEARCH", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DELETE_VERSION {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DELETE_VERSION", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_DOWNLOAD {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_DOWNLOAD", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_EFILE_DELETE {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_EFILE_DELETE", resourceCulture);
            }
        }

        internal static string TITLE_CONFIRM_RELEASE_LOCK {
            get {
                return ResourceManager.GetString("TITLE_CONFIRM_RELEASE_LOCK", resourceCulture);
            }
        }

        internal static string TITLE_DELETE_ANNOTATION_CONFIRM {
            get {
                return ResourceManager.GetString("TITLE_DELETE_ANNOTATION_CONFIRM", resourceCulture);
            }
        }

        internal static string TITLE_DELETE_ANNOTATION_CONFIRM_MULTISELECT {
            get {
                return ResourceManager.GetString("TITLE_DELETE_ANNOTATION_CONFIRM_MULTISELECT", resourceCulture);
            }
        }

        internal static string TITLE_DISCARD_CHANGES {
            get {
                return ResourceManager.GetString("TITLE_DISCARD_CHANGES", resourceCulture);
            }
        }

        internal static string TITLE_IMAGE_LOC_NOT_FOUND {
            get {
                return ResourceManager.GetString("TITLE_IMAGE_LOC_NOT_FOUND", resourceCulture);
            }
        }

        internal static string TITLE_POSSIBLE_DATA_LOSS {
            get {
                return ResourceManager.GetString("TITLE_POSSIBLE_DATA_LOSS", resourceCulture);
            }
        }

        internal static string TITLE_REVERT_ABANDON_FIELDS {
            get {
                return ResourceManager.GetString("TITLE_REVERT_ABANDON_FIELDS", resourceCulture);
            }
        }

        internal static string TITLE_SAVE_CHANGES {
            get {
                return ResourceManager.GetString("TITLE_SAVE_CHANGES", resourceCulture);
            }
        }

        internal static string TO_DO_PROMPT {
            get {
                return ResourceManager.GetString("TO_DO_PROMPT", resourceCulture);
            }
        }

        internal static string TO_LOWERCASE {
            get {
                return ResourceManager.GetString("TO_LOWERCASE", resourceCulture);
            }
        }

        internal static string TO_PROMPT {
            get {
                return ResourceManager.GetString("TO_PROMPT", resourceCulture);
            }
        }

        internal static string TODAY {
            get {
                return ResourceManager.GetString("TODAY", resourceCulture);
            }
        }

        internal static string TODAY_LOWERCASE {
            get {
                return ResourceManager.GetString("TODAY_LOWERCASE", resourceCulture);
            }
        }

        internal static string TOGGLE_COMPACT_VIEW {
            get {
                return ResourceManager.GetString("TOGGLE_COMPACT_VIEW", resourceCulture);
            }
        }

        internal static string TOGGLE_EDIT_TEXT {
            get {
                return ResourceManager.GetString("TOGGLE_EDIT_TEXT", resourceCulture);
            }
        }

        internal static string TOGGLE_LISTING_MODE {
            get {
                return ResourceManager.GetString("TOGGLE_LISTING_MODE", resourceCulture);
            }
        }

        internal static string TOGGLE_METADATA_PANE {
            get {
                return ResourceManager.GetString("TOGGLE_METADATA_PANE", resourceCulture);
            }
        }

        internal static string TOGGLE_PANES {
            get {
                return ResourceManager.GetString("TOGGLE_PANES", resourceCulture);
            }
        }

        internal static string TOKEN_COUNT_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_COUNT_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_COUNT_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_COUNT_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_DATE_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_DATE_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_DATE_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_DATE_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_DATETIME_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_DATETIME_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_DATETIME_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_DATETIME_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_FILE_EXTENSION_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_FILE_EXTENSION_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_FILE_MODIFIED_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_FILE_MODIFIED_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_FILENAME_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_FILENAME_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_GCOUNT_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_GCOUNT_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_GCOUNT_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_GCOUNT_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_ID_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_ID_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_ID_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_ID_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_IMPORTERUSER_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_IMPORTERUSER_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_LIST_DROPDOWN_FORMATTER {
            get {
                return ResourceManager.GetString("TOKEN_LIST_DROPDOWN_FORMATTER", resourceCulture);
            }
        }

        internal static string TOKEN_NAME_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_NAME_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_NAME_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_NAME_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_PAGECOUNT_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_PAGECOUNT_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_PAGECOUNT_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_PAGECOUNT_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_PARENT_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_PARENT_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_PARENT_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_PARENT_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_PARENTID_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_PARENTID_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_PARENTID_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_PARENTID_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_PARENTNAME_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_PARENTNAME_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_PARENTNAME_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_PARENTNAME_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_PICKER_FOR_DEFAULT_VALUE {
            get {
                return ResourceManager.GetString("TOKEN_PICKER_FOR_DEFAULT_VALUE", resourceCulture);
            }
        }

        internal static string TOKEN_PROMPT_X {
            get {
                return ResourceManager.GetString("TOKEN_PROMPT_X", resourceCulture);
            }
        }

        internal static string TOKEN_PROMPT_X_LENGTH_PROMPT_Y_FORMATTER {
            get {
                return ResourceManager.GetString("TOKEN_PROMPT_X_LENGTH_PROMPT_Y_FORMATTER", resourceCulture);
            }
        }

        internal static string TOKEN_SENDER_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_SENDER_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_TIME_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_TIME_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_TIME_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_TIME_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOKEN_TIMERECEIVED_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_TIMERECEIVED_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_TIMESENT_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_TIMESENT_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_USERNAME_FRIENDLYNAME {
            get {
                return ResourceManager.GetString("TOKEN_USERNAME_FRIENDLYNAME", resourceCulture);
            }
        }

        internal static string TOKEN_USERNAME_TOKENTEXT {
            get {
                return ResourceManager.GetString("TOKEN_USERNAME_TOKENTEXT", resourceCulture);
            }
        }

        internal static string TOO_MANY_MATCHES {
            get {
                return ResourceManager.GetString("TOO_MANY_MATCHES", resourceCulture);
            }
        }

        internal static string TOO_SHORT_FOR_EMAIL_ID {
            get {
                return ResourceManager.GetString("TOO_SHORT_FOR_EMAIL_ID", resourceCulture);
            }
        }

        internal static string TOOLBAR {
            get {
                return ResourceManager.GetString("TOOLBAR", resourceCulture);
            }
        }

        internal static string TOOLBAR_CREATE_TITLE {
            get {
                return ResourceManager.GetString("TOOLBAR_CREATE_TITLE", resourceCulture);
            }
        }

        internal static string TOOLBAR_DISPLAYED {
            get {
                return ResourceManager.GetString("TOOLBAR_DISPLAYED", resourceCulture);
            }
        }

        internal static string TOOLBAR_DOCUMENT_VIEWER {
            get {
                return ResourceManager.GetString("TOOLBAR_DOCUMENT_VIEWER", resourceCulture);
            }
        }

        internal static string TOOLBAR_EMPTY_EXPOSED_LIST {
            get {
                return ResourceManager.GetString("TOOLBAR_EMPTY_EXPOSED_LIST", resourceCulture);
            }
        }

        internal static string TOOLBAR_FOLDER_BROWSER {
            get {
                return ResourceManager.GetString("TOOLBAR_FOLDER_BROWSER", resourceCulture);
            }
        }

        internal static string TOOLBAR_HIDDEN {
            get {
                return ResourceManager.GetString("TOOLBAR_HIDDEN", resourceCulture);
            }
        }

        internal static string TOOLBAR_LOCKDOWN {
            get {
                return ResourceManager.GetString("TOOLBAR_LOCKDOWN", resourceCulture);
            }
        }

        internal static string TOOLBAR_LOCKED_DOWN_PROMPT {
            get {
                return ResourceManager.GetString("TOOLBAR_LOCKED_DOWN_PROMPT", resourceCulture);
            }
        }

        internal static string TOOLBAR_PREVIEW_TOOL {
            get {
                return ResourceManager.GetString("TOOLBAR_PREVIEW_TOOL", resourceCulture);
            }
        }

        internal static string TOOLBAR_RECORD_MANAGEMENT {
            get {
                return ResourceManager.GetString("TOOLBAR_RECORD_MANAGEMENT", resourceCulture);
            }
        }

        internal static string TOOLS {
            get {
                return ResourceManager.GetString("TOOLS", resourceCulture);
            }
        }

        internal static string TOOLTIP_EXPORT {
            get {
                return ResourceManager.GetString("TOOLTIP_EXPORT", resourceCulture);
            }
        }

        internal static string TOOLTIP_REPLY_ADDRESS {
            get {
                return ResourceManager.GetString("TOOLTIP_REPLY_ADDRESS", resourceCulture);
            }
        }

        internal static string TOP {
            get {
                return ResourceManager.GetString("TOP", resourceCulture);
            }
        }

        internal static string TOP_RESULTS {
            get {
                return ResourceManager.GetString("TOP_RESULTS", resourceCulture);
            }
        }

        internal static string TOTAL {
            get {
                return ResourceManager.GetString("TOTAL", resourceCulture);
            }
        }

        internal static string TOTAL_JOBS {
            get {
                return ResourceManager.GetString("TOTAL_JOBS", resourceCulture);
            }
        }

        internal static string TOTAL_PAGES {
            get {
                return ResourceManager.GetString("TOTAL_PAGES", resourceCulture);
            }
        }

        internal static string TOTAL_PAGES_SIZE {
            get {
                return ResourceManager.GetString("TOTAL_PAGES_SIZE", resourceCulture);
            }
        }

        internal static string TOTAL_SIZE {
            get {
                return ResourceManager.GetString("TOTAL_SIZE", resourceCulture);
            }
        }

        internal static string TOTAL_SIZE_LOWER {
            get {
                return ResourceManager.GetString("TOTAL_SIZE_LOWER", resourceCulture);
            }
        }

        internal static string TRACE_FILE_PATH_HEADER {
            get {
                return ResourceManager.GetString("TRACE_FILE_PATH_HEADER", resourceCulture);
            }
        }

        internal static string TRACING {
            get {
                return ResourceManager.GetString("TRACING", resourceCulture);
            }
        }

        internal static string TRACING_DESCRIPTION {
            get {
                return ResourceManager.GetString("TRACING_DESCRIPTION", resourceCulture);
            }
        }

        internal static string TRANSCRIPT_ALLCAPS {
            get {
                return ResourceManager.GetString("TRANSCRIPT_ALLCAPS", resourceCulture);
            }
        }

        internal static string TRANSCRIPT_CUSTOMER_NOT_LICENSED {
            get {
                return ResourceManager.GetString("TRANSCRIPT_CUSTOMER_NOT_LICENSED", resourceCulture);
            }
        }

        internal static string TRANSCRIPT_DEFAULT_ERROR {
            get {
                return ResourceManager.GetString("TRANSCRIPT_DEFAULT_ERROR", resourceCulture);
            }
        }

        internal static string TRANSCRIPT_SUCCESS {
            get {
                return ResourceManager.GetString("TRANSCRIPT_SUCCESS", resourceCulture);
            }
        }

        internal static string TRANSCRIPT_UNSUPPORTED_MEDIA_TYPE {
            get {
                return ResourceManager.GetString("TRANSCRIPT_UNSUPPORTED_MEDIA_TYPE", resourceCulture);
            }
        }

        internal static string TRANSCRIPT_USAGE_MINUTES_LIMIT_REACHED {
            get {
                return ResourceManager.GetString("TRANSCRIPT_USAGE_MINUTES_LIMIT_REACHED", resourceCulture);
            }
        }

        internal static string TRANSFER {
            get {
                return ResourceManager.GetString("TRANSFER", resourceCulture);
            }
        }

        internal static string TRANSFER_ACCESSION_TO_NARA {
            get {
                return ResourceManager.GetString("TRANSFER_ACCESSION_TO_NARA", resourceCulture);
            }
        }

        internal static string TRANSFER_CONTAINS_PDFS_WARNING {
            get {
                return ResourceManager.GetString("TRANSFER_CONTAINS_PDFS_WARNING", resourceCulture);
            }
        }

        internal static string TRANSFER_CTRL_MSG {
            get {
                return ResourceManager.GetString("TRANSFER_CTRL_MSG", resourceCulture);
            }
        }

        internal static string TRANSFER_DURATION_FORMATTER {
            get {
                return ResourceManager.GetString("TRANSFER_DURATION_FORMATTER", resourceCulture);
            }
        }

        internal static string TRANSFER_EDIT_PROMPT {
            get {
                return ResourceManager.GetString("TRANSFER_EDIT_PROMPT", resourceCulture);
            }
        }

        internal static string TRANSFER_ELIGIBILITY_DATE {
            get {
                return ResourceManager.GetString("TRANSFER_ELIGIBILITY_DATE", resourceCulture);
            }
        }

        internal static string TRANSFER_INSTRUCTION {
            get {
                return ResourceManager.GetString("TRANSFER_INSTRUCTION", resourceCulture);
            }
        }

        internal static string TRANSFER_LOCATION {
            get {
                return ResourceManager.GetString("TRANSFER_LOCATION", resourceCulture);
            }
        }

        internal static string TRANSFER_MAY_CONTAIN_PDFS_WARNING {
            get {
                return ResourceManager.GetString("TRANSFER_MAY_CONTAIN_PDFS_WARNING", resourceCulture);
            }
        }

        internal static string TRANSFER_TO {
            get {
                return ResourceManager.GetString("TRANSFER_TO", resourceCulture);
            }
        }

        internal static string TRANSFER_WITH_PROMPT {
            get {
                return ResourceManager.GetString("TRANSFER_WITH_PROMPT", resourceCulture);
            }
        }

        internal static string TRANSFERRED {
            get {
                return ResourceManager.GetString("TRANSFERRED", resourceCulture);
            }
        }

        internal static string TRANSFERRED_TO_FORMATTER {
            get {
                return ResourceManager.GetString("TRANSFERRED_TO_FORMATTER", resourceCulture);
            }
        }
    }
}
