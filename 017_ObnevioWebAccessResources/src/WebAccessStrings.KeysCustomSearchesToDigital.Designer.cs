namespace Obnevio.WebAccess.Resources {
    
    
    internal partial class WebAccessStrings {
        
        internal static string CUSTOM_SEARCHES_SEARCH_QUERY {
            get {
                return ResourceManager.GetString("CUSTOM_SEARCHES_SEARCH_QUERY", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TAB {
            get {
                return ResourceManager.GetString("CUSTOM_TAB", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TAB_IS_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("CUSTOM_TAB_IS_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TAB_WARNING {
            get {
                return ResourceManager.GetString("CUSTOM_TAB_WARNING", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TABS {
            get {
                return ResourceManager.GetString("CUSTOM_TABS", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TOKENS {
            get {
                return ResourceManager.GetString("CUSTOM_TOKENS", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TOKENS_LABEL {
            get {
                return ResourceManager.GetString("CUSTOM_TOKENS_LABEL", resourceCulture);
            }
        }
        
        internal static string CUSTOMIZE {
            get {
                return ResourceManager.GetString("CUSTOMIZE", resourceCulture);
            }
        }
        
        internal static string CUSTOMIZE_COLUMNS_EXPAND {
            get {
                return ResourceManager.GetString("CUSTOMIZE_COLUMNS_EXPAND", resourceCulture);
            }
        }
        
        internal static string CUSTOMIZE_SEARCH {
            get {
                return ResourceManager.GetString("CUSTOMIZE_SEARCH", resourceCulture);
            }
        }
        
        internal static string CUSTOMIZE_TOOLBAR {
            get {
                return ResourceManager.GetString("CUSTOMIZE_TOOLBAR", resourceCulture);
            }
        }
        
        internal static string CUT {
            get {
                return ResourceManager.GetString("CUT", resourceCulture);
            }
        }
        
        internal static string CUT_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("CUT_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CUT_ERROR_FORMATTER_SINGLE {
            get {
                return ResourceManager.GetString("CUT_ERROR_FORMATTER_SINGLE", resourceCulture);
            }
        }
        
        internal static string CUT_PAGE {
            get {
                return ResourceManager.GetString("CUT_PAGE", resourceCulture);
            }
        }
        
        internal static string CUTOFF {
            get {
                return ResourceManager.GetString("CUTOFF", resourceCulture);
            }
        }
        
        internal static string CUTOFF_CRITERION {
            get {
                return ResourceManager.GetString("CUTOFF_CRITERION", resourceCulture);
            }
        }
        
        internal static string CUTOFF_CTRL_MSG {
            get {
                return ResourceManager.GetString("CUTOFF_CTRL_MSG", resourceCulture);
            }
        }
        
        internal static string CUTOFF_CTRL_MSG_2 {
            get {
                return ResourceManager.GetString("CUTOFF_CTRL_MSG_2", resourceCulture);
            }
        }
        
        internal static string CUTOFF_CTRL_MSG_IND_REC {
            get {
                return ResourceManager.GetString("CUTOFF_CTRL_MSG_IND_REC", resourceCulture);
            }
        }
        
        internal static string CUTOFF_DATE {
            get {
                return ResourceManager.GetString("CUTOFF_DATE", resourceCulture);
            }
        }
        
        internal static string CUTOFF_ELIGIBILITY_DATE {
            get {
                return ResourceManager.GetString("CUTOFF_ELIGIBILITY_DATE", resourceCulture);
            }
        }
        
        internal static string CUTOFF_INSTRUCTION {
            get {
                return ResourceManager.GetString("CUTOFF_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string CUTOFF_INSTRUCTION_LABEL {
            get {
                return ResourceManager.GetString("CUTOFF_INSTRUCTION_LABEL", resourceCulture);
            }
        }
        
        internal static string CUTOFF_INSTRUCTION_TYPE {
            get {
                return ResourceManager.GetString("CUTOFF_INSTRUCTION_TYPE", resourceCulture);
            }
        }
        
        internal static string CUTOFF_PERIOD {
            get {
                return ResourceManager.GetString("CUTOFF_PERIOD", resourceCulture);
            }
        }
        
        internal static string CYCLE {
            get {
                return ResourceManager.GetString("CYCLE", resourceCulture);
            }
        }
        
        internal static string DASH_OBNEVIO_WEB_ACCESS {
            get {
                return ResourceManager.GetString("DASH_OBNEVIO_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string DATA {
            get {
                return ResourceManager.GetString("DATA", resourceCulture);
            }
        }
        
        internal static string DATA_UPPERCASE {
            get {
                return ResourceManager.GetString("DATA_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string DATABASE_NAME {
            get {
                return ResourceManager.GetString("DATABASE_NAME", resourceCulture);
            }
        }
        
        internal static string DATE {
            get {
                return ResourceManager.GetString("DATE", resourceCulture);
            }
        }
        
        internal static string DATE_CHECKED_OUT_PROMPT {
            get {
                return ResourceManager.GetString("DATE_CHECKED_OUT_PROMPT", resourceCulture);
            }
        }
        
        internal static string DATE_CREATED {
            get {
                return ResourceManager.GetString("DATE_CREATED", resourceCulture);
            }
        }
        
        internal static string DATE_CREATED_PROMPT {
            get {
                return ResourceManager.GetString("DATE_CREATED_PROMPT", resourceCulture);
            }
        }
        
        internal static string DATE_FORMATTER {
            get {
                return ResourceManager.GetString("DATE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DATE_MODIFIED {
            get {
                return ResourceManager.GetString("DATE_MODIFIED", resourceCulture);
            }
        }
        
        internal static string DATE_MODIFIED_PROMPT {
            get {
                return ResourceManager.GetString("DATE_MODIFIED_PROMPT", resourceCulture);
            }
        }
        
        internal static string DATE_OUT_OF_BOUNDARY_FORMATTER {
            get {
                return ResourceManager.GetString("DATE_OUT_OF_BOUNDARY_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DATE_SEARCH {
            get {
                return ResourceManager.GetString("DATE_SEARCH", resourceCulture);
            }
        }
        
        internal static string DATE_SLASH_TIME {
            get {
                return ResourceManager.GetString("DATE_SLASH_TIME", resourceCulture);
            }
        }
        
        internal static string DATE_TIME_FIELD_VALIDATOR {
            get {
                return ResourceManager.GetString("DATE_TIME_FIELD_VALIDATOR", resourceCulture);
            }
        }
        
        internal static string DATE_TIME_OUT_OF_BOUNDARY_FORMATTER {
            get {
                return ResourceManager.GetString("DATE_TIME_OUT_OF_BOUNDARY_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DATEPICKER {
            get {
                return ResourceManager.GetString("DATEPICKER", resourceCulture);
            }
        }
        
        internal static string DATETIME_FORMATTER {
            get {
                return ResourceManager.GetString("DATETIME_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DAY {
            get {
                return ResourceManager.GetString("DAY", resourceCulture);
            }
        }
        
        internal static string DAY_PLURAL {
            get {
                return ResourceManager.GetString("DAY_PLURAL", resourceCulture);
            }
        }
        
        internal static string DAY_SINGULAR {
            get {
                return ResourceManager.GetString("DAY_SINGULAR", resourceCulture);
            }
        }
        
        internal static string DAY_UPPER {
            get {
                return ResourceManager.GetString("DAY_UPPER", resourceCulture);
            }
        }
        
        internal static string DAYS {
            get {
                return ResourceManager.GetString("DAYS", resourceCulture);
            }
        }
        
        internal static string DAYS_LOWERCASE {
            get {
                return ResourceManager.GetString("DAYS_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string DAYS_LOWERCASE_PLURAL {
            get {
                return ResourceManager.GetString("DAYS_LOWERCASE_PLURAL", resourceCulture);
            }
        }
        
        internal static string DCC_PORT_NUMBER {
            get {
                return ResourceManager.GetString("DCC_PORT_NUMBER", resourceCulture);
            }
        }
        
        internal static string DCC_SAVE_FAILED {
            get {
                return ResourceManager.GetString("DCC_SAVE_FAILED", resourceCulture);
            }
        }
        
        internal static string DCC_SAVE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("DCC_SAVE_SUCCESSFUL", resourceCulture);
            }
        }
        
        internal static string DCC_SCHEDULER_NAME {
            get {
                return ResourceManager.GetString("DCC_SCHEDULER_NAME", resourceCulture);
            }
        }
        
        internal static string DCC_SETTINGS_EMPTY {
            get {
                return ResourceManager.GetString("DCC_SETTINGS_EMPTY", resourceCulture);
            }
        }
        
        internal static string DCC_TEST_SUCCESSFUL {
            get {
                return ResourceManager.GetString("DCC_TEST_SUCCESSFUL", resourceCulture);
            }
        }
        
        internal static string DCCS_SCHEDULER_DOES_NOT_MEET_MIN_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("DCCS_SCHEDULER_DOES_NOT_MEET_MIN_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DEBUG_TEXT {
            get {
                return ResourceManager.GetString("DEBUG_TEXT", resourceCulture);
            }
        }
        
        internal static string DECEMBER {
            get {
                return ResourceManager.GetString("DECEMBER", resourceCulture);
            }
        }
        
        internal static string DECLINED {
            get {
                return ResourceManager.GetString("DECLINED", resourceCulture);
            }
        }
        
        internal static string DECOLUMNIZE_TEXT {
            get {
                return ResourceManager.GetString("DECOLUMNIZE_TEXT", resourceCulture);
            }
        }
        
        internal static string DEFAULT {
            get {
                return ResourceManager.GetString("DEFAULT", resourceCulture);
            }
        }
        
        internal static string DEFAULT_BRACKETS {
            get {
                return ResourceManager.GetString("DEFAULT_BRACKETS", resourceCulture);
            }
        }
        
        internal static string DEFAULT_COLLATION_FORMAT {
            get {
                return ResourceManager.GetString("DEFAULT_COLLATION_FORMAT", resourceCulture);
            }
        }
        
        internal static string DEFAULT_COLLATION_UNKNOWN {
            get {
                return ResourceManager.GetString("DEFAULT_COLLATION_UNKNOWN", resourceCulture);
            }
        }
        
        internal static string DEFAULT_CREATE_STAMP_NAME {
            get {
                return ResourceManager.GetString("DEFAULT_CREATE_STAMP_NAME", resourceCulture);
            }
        }
        
        internal static string DEFAULT_CREATE_STAMP_TEXT {
            get {
                return ResourceManager.GetString("DEFAULT_CREATE_STAMP_TEXT", resourceCulture);
            }
        }
        
        internal static string DEFAULT_DIRECT_SHARE_SUBJECT {
            get {
                return ResourceManager.GetString("DEFAULT_DIRECT_SHARE_SUBJECT", resourceCulture);
            }
        }
        
        internal static string DEFAULT_EMAIL_MESSAGE_MULTIPLE {
            get {
                return ResourceManager.GetString("DEFAULT_EMAIL_MESSAGE_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_EMAIL_MESSAGE_MULTIPLE_WITH_TOKEN {
            get {
                return ResourceManager.GetString("DEFAULT_EMAIL_MESSAGE_MULTIPLE_WITH_TOKEN", resourceCulture);
            }
        }
        
        internal static string DEFAULT_EMAIL_MESSAGE_SINGLE {
            get {
                return ResourceManager.GetString("DEFAULT_EMAIL_MESSAGE_SINGLE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_EMAIL_SUBJECT_MULTIPLE {
            get {
                return ResourceManager.GetString("DEFAULT_EMAIL_SUBJECT_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_EMAIL_SUBJECT_SINGLE {
            get {
                return ResourceManager.GetString("DEFAULT_EMAIL_SUBJECT_SINGLE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_FOR_ALL_USERS {
            get {
                return ResourceManager.GetString("DEFAULT_FOR_ALL_USERS", resourceCulture);
            }
        }
        
        internal static string DEFAULT_IMPORT_OPTIONS {
            get {
                return ResourceManager.GetString("DEFAULT_IMPORT_OPTIONS", resourceCulture);
            }
        }
        
        internal static string DEFAULT_MESSAGE {
            get {
                return ResourceManager.GetString("DEFAULT_MESSAGE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_PARENTHESES {
            get {
                return ResourceManager.GetString("DEFAULT_PARENTHESES", resourceCulture);
            }
        }
        
        internal static string DEFAULT_PRINTABLE_LIST_FILENAME {
            get {
                return ResourceManager.GetString("DEFAULT_PRINTABLE_LIST_FILENAME", resourceCulture);
            }
        }
        
        internal static string DEFAULT_PROFILE {
            get {
                return ResourceManager.GetString("DEFAULT_PROFILE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_QUICK_SEARCH_FILTERS {
            get {
                return ResourceManager.GetString("DEFAULT_QUICK_SEARCH_FILTERS", resourceCulture);
            }
        }
        
        internal static string DEFAULT_REPOSITORY_MUST_BE_DISPLAYED {
            get {
                return ResourceManager.GetString("DEFAULT_REPOSITORY_MUST_BE_DISPLAYED", resourceCulture);
            }
        }
        
        internal static string DEFAULT_RM_FILEPLAN_FILENAME {
            get {
                return ResourceManager.GetString("DEFAULT_RM_FILEPLAN_FILENAME", resourceCulture);
            }
        }
        
        internal static string DEFAULT_SCANNING_NAME_PROMPT {
            get {
                return ResourceManager.GetString("DEFAULT_SCANNING_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string DEFAULT_SECURITY {
            get {
                return ResourceManager.GetString("DEFAULT_SECURITY", resourceCulture);
            }
        }
        
        internal static string DEFAULT_SECURITY_REPORT_FILENAME {
            get {
                return ResourceManager.GetString("DEFAULT_SECURITY_REPORT_FILENAME", resourceCulture);
            }
        }
        
        internal static string DEFAULT_TEMPLATE {
            get {
                return ResourceManager.GetString("DEFAULT_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_VALUE {
            get {
                return ResourceManager.GetString("DEFAULT_VALUE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_VALUE_CAPITALIZE {
            get {
                return ResourceManager.GetString("DEFAULT_VALUE_CAPITALIZE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_VOLUME_PROMPT {
            get {
                return ResourceManager.GetString("DEFAULT_VOLUME_PROMPT", resourceCulture);
            }
        }
        
        internal static string DEGREE_SIGN {
            get {
                return ResourceManager.GetString("DEGREE_SIGN", resourceCulture);
            }
        }
        
        internal static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }
        
        internal static string DELETE_ANNOTATION_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_ANNOTATION_CONFIRM", resourceCulture);
            }
        }
        
        internal static string DELETE_ANNOTATIONS_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_ANNOTATIONS_CONFIRM", resourceCulture);
            }
        }
        
        internal static string DELETE_ASSOCIATED_EFILE {
            get {
                return ResourceManager.GetString("DELETE_ASSOCIATED_EFILE", resourceCulture);
            }
        }
        
        internal static string DELETE_BOTH_ANNOTATIONS {
            get {
                return ResourceManager.GetString("DELETE_BOTH_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string DELETE_CUSTOM_ACTION_DESCRIPTION_FORMATTER {
            get {
                return ResourceManager.GetString("DELETE_CUSTOM_ACTION_DESCRIPTION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETE_CUSTOM_ACTION_TITLE {
            get {
                return ResourceManager.GetString("DELETE_CUSTOM_ACTION_TITLE", resourceCulture);
            }
        }
        
        internal static string DELETE_CUSTOM_TAB_DESCRIPTION_FORMATTER {
            get {
                return ResourceManager.GetString("DELETE_CUSTOM_TAB_DESCRIPTION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETE_CUSTOM_TAB_TITLE {
            get {
                return ResourceManager.GetString("DELETE_CUSTOM_TAB_TITLE", resourceCulture);
            }
        }
        
        internal static string DELETE_DOC_ON_ALL_PAGES_REMOVED_CONFIRM_ONE {
            get {
                return ResourceManager.GetString("DELETE_DOC_ON_ALL_PAGES_REMOVED_CONFIRM_ONE", resourceCulture);
            }
        }
        
        internal static string DELETE_DOC_ON_ALL_PAGES_REMOVED_CONFIRM_ONE_PLACEHOLDER {
            get {
                return ResourceManager.GetString("DELETE_DOC_ON_ALL_PAGES_REMOVED_CONFIRM_ONE_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string DELETE_DOC_ON_ALL_PAGES_REMOVED_CONFIRM_TWO {
            get {
                return ResourceManager.GetString("DELETE_DOC_ON_ALL_PAGES_REMOVED_CONFIRM_TWO", resourceCulture);
            }
        }
        
        internal static string DELETE_EFILE_TITLE {
            get {
                return ResourceManager.GetString("DELETE_EFILE_TITLE", resourceCulture);
            }
        }
        
        internal static string DELETE_ELECTRONIC_FILES {
            get {
                return ResourceManager.GetString("DELETE_ELECTRONIC_FILES", resourceCulture);
            }
        }
        
        internal static string DELETE_ENTRIES_FAILED {
            get {
                return ResourceManager.GetString("DELETE_ENTRIES_FAILED", resourceCulture);
            }
        }
        
        internal static string DELETE_FILE {
            get {
                return ResourceManager.GetString("DELETE_FILE", resourceCulture);
            }
        }
        
        internal static string DELETE_GEOTAG_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_GEOTAG_CONFIRM", resourceCulture);
            }
        }
        
        internal static string DELETE_GEOTAG_WARNING {
            get {
                return ResourceManager.GetString("DELETE_GEOTAG_WARNING", resourceCulture);
            }
        }
        
        internal static string DELETE_IMAGE_ANNOTATION_ONLY {
            get {
                return ResourceManager.GetString("DELETE_IMAGE_ANNOTATION_ONLY", resourceCulture);
            }
        }
        
        internal static string DELETE_IMPORT_PROFILE_FORMATTER {
            get {
                return ResourceManager.GetString("DELETE_IMPORT_PROFILE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETE_IN_PROGRESS {
            get {
                return ResourceManager.GetString("DELETE_IN_PROGRESS", resourceCulture);
            }
        }
        
        internal static string DELETE_LINK_GROUP_FAILED {
            get {
                return ResourceManager.GetString("DELETE_LINK_GROUP_FAILED", resourceCulture);
            }
        }
        
        internal static string DELETE_MULTIPLE_FIELDS_HAS_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_MULTIPLE_FIELDS_HAS_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DELETE_MULTIPLE_FIELDS_NO_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_MULTIPLE_FIELDS_NO_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DELETE_MULTIPLE_TEMPLATES {
            get {
                return ResourceManager.GetString("DELETE_MULTIPLE_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string DELETE_PAGES {
            get {
                return ResourceManager.GetString("DELETE_PAGES", resourceCulture);
            }
        }
        
        internal static string DELETE_PROFILE_FAILED_MSG {
            get {
                return ResourceManager.GetString("DELETE_PROFILE_FAILED_MSG", resourceCulture);
            }
        }
        
        internal static string DELETE_PUBLICSTAMP_CONFIRM {
            get {
                return ResourceManager.GetString("DELETE_PUBLICSTAMP_CONFIRM", resourceCulture);
            }
        }
        
        internal static string DELETE_SEARCH {
            get {
                return ResourceManager.GetString("DELETE_SEARCH", resourceCulture);
            }
        }
        
        internal static string DELETE_SEARCH_FORMATTER {
            get {
                return ResourceManager.GetString("DELETE_SEARCH_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETE_SHORTCUTS_PERMANTELY_FORMATTER {
            get {
                return ResourceManager.GetString("DELETE_SHORTCUTS_PERMANTELY_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETE_SIGNATURE_PROMPT {
            get {
                return ResourceManager.GetString("DELETE_SIGNATURE_PROMPT", resourceCulture);
            }
        }
        
        internal static string DELETE_SIGNATURE_WARNING {
            get {
                return ResourceManager.GetString("DELETE_SIGNATURE_WARNING", resourceCulture);
            }
        }
        
        internal static string DELETE_SINGLE_FIELDS_HAS_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_SINGLE_FIELDS_HAS_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DELETE_SINGLE_FIELDS_NO_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_SINGLE_FIELDS_NO_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DELETE_SINGLE_TEMPLATE {
            get {
                return ResourceManager.GetString("DELETE_SINGLE_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DELETE_STAMP {
            get {
                return ResourceManager.GetString("DELETE_STAMP", resourceCulture);
            }
        }
        
        internal static string DELETE_TEXT_ANNOTATION_ONLY {
            get {
                return ResourceManager.GetString("DELETE_TEXT_ANNOTATION_ONLY", resourceCulture);
            }
        }
        
        internal static string DELETE_VERSION {
            get {
                return ResourceManager.GetString("DELETE_VERSION", resourceCulture);
            }
        }
        
        internal static string DELETE_VERSION_WARNING_FORMATTER {
            get {
                return ResourceManager.GetString("DELETE_VERSION_WARNING_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETE_VERSION_WARNING2 {
            get {
                return ResourceManager.GetString("DELETE_VERSION_WARNING2", resourceCulture);
            }
        }
        
        internal static string DELETE_VERSIONS_WARNING_FORMATTER {
            get {
                return ResourceManager.GetString("DELETE_VERSIONS_WARNING_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETE_WITH_COUNTERSIGS_PROMPT {
            get {
                return ResourceManager.GetString("DELETE_WITH_COUNTERSIGS_PROMPT", resourceCulture);
            }
        }
        
        internal static string DELETED {
            get {
                return ResourceManager.GetString("DELETED", resourceCulture);
            }
        }
        
        internal static string DELETED_ALL_UNDO {
            get {
                return ResourceManager.GetString("DELETED_ALL_UNDO", resourceCulture);
            }
        }
        
        internal static string DELETED_COLUMN_PROFILE_CANNOT_BE_BLANK {
            get {
                return ResourceManager.GetString("DELETED_COLUMN_PROFILE_CANNOT_BE_BLANK", resourceCulture);
            }
        }
        
        internal static string DELETED_ENTRY {
            get {
                return ResourceManager.GetString("DELETED_ENTRY", resourceCulture);
            }
        }
        
        internal static string DELETING {
            get {
                return ResourceManager.GetString("DELETING", resourceCulture);
            }
        }
        
        internal static string DELETING_EDOCS_FORMATTER {
            get {
                return ResourceManager.GetString("DELETING_EDOCS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETING_ENTRIES_FORMATTER {
            get {
                return ResourceManager.GetString("DELETING_ENTRIES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DELETION_TOO_LARGE_TO_UNDO {
            get {
                return ResourceManager.GetString("DELETION_TOO_LARGE_TO_UNDO", resourceCulture);
            }
        }
        
        internal static string DELIVERED {
            get {
                return ResourceManager.GetString("DELIVERED", resourceCulture);
            }
        }
        
        internal static string DEMONSTRATION_LICENSE {
            get {
                return ResourceManager.GetString("DEMONSTRATION_LICENSE", resourceCulture);
            }
        }
        
        internal static string DENIED {
            get {
                return ResourceManager.GetString("DENIED", resourceCulture);
            }
        }
        
        internal static string DENY {
            get {
                return ResourceManager.GetString("DENY", resourceCulture);
            }
        }
        
        internal static string DENY_ALL {
            get {
                return ResourceManager.GetString("DENY_ALL", resourceCulture);
            }
        }
        
        internal static string DESCENDING {
            get {
                return ResourceManager.GetString("DESCENDING", resourceCulture);
            }
        }
        
        internal static string DESCRIPTION {
            get {
                return ResourceManager.GetString("DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string DESCRIPTION_PROMPT {
            get {
                return ResourceManager.GetString("DESCRIPTION_PROMPT", resourceCulture);
            }
        }
        
        internal static string DESIGNATE_RECORDS_WITHIN_THIS_COLLECTION_AS_VITAL {
            get {
                return ResourceManager.GetString("DESIGNATE_RECORDS_WITHIN_THIS_COLLECTION_AS_VITAL", resourceCulture);
            }
        }
        
        internal static string DESIGNATE_THESE_RECORDS_AS_PERMANENT {
            get {
                return ResourceManager.GetString("DESIGNATE_THESE_RECORDS_AS_PERMANENT", resourceCulture);
            }
        }
        
        internal static string DESTINATION_VOLUME_PROMPT {
            get {
                return ResourceManager.GetString("DESTINATION_VOLUME_PROMPT", resourceCulture);
            }
        }
        
        internal static string DESTROY {
            get {
                return ResourceManager.GetString("DESTROY", resourceCulture);
            }
        }
        
        internal static string DESTROY_CONFIRM_NO_RETAIN_MSG {
            get {
                return ResourceManager.GetString("DESTROY_CONFIRM_NO_RETAIN_MSG", resourceCulture);
            }
        }
        
        internal static string DESTROY_CONFIRM_RETAIN_MSG {
            get {
                return ResourceManager.GetString("DESTROY_CONFIRM_RETAIN_MSG", resourceCulture);
            }
        }
        
        internal static string DESTROY_CTRL_MSG {
            get {
                return ResourceManager.GetString("DESTROY_CTRL_MSG", resourceCulture);
            }
        }
        
        internal static string DESTROY_CTRL_MSG_IND_REC {
            get {
                return ResourceManager.GetString("DESTROY_CTRL_MSG_IND_REC", resourceCulture);
            }
        }
        
        internal static string DESTROY_RECORDS {
            get {
                return ResourceManager.GetString("DESTROY_RECORDS", resourceCulture);
            }
        }
        
        internal static string DESTROYED {
            get {
                return ResourceManager.GetString("DESTROYED", resourceCulture);
            }
        }
        
        internal static string DESTRUCTION {
            get {
                return ResourceManager.GetString("DESTRUCTION", resourceCulture);
            }
        }
        
        internal static string DETAILS {
            get {
                return ResourceManager.GetString("DETAILS", resourceCulture);
            }
        }
        
        internal static string DETAILS_ALLCAPS {
            get {
                return ResourceManager.GetString("DETAILS_ALLCAPS", resourceCulture);
            }
        }
        
        internal static string DETAILS_PANE {
            get {
                return ResourceManager.GetString("DETAILS_PANE", resourceCulture);
            }
        }
        
        internal static string DETECTING_WEBTOOLS_AGENT {
            get {
                return ResourceManager.GetString("DETECTING_WEBTOOLS_AGENT", resourceCulture);
            }
        }
        
        internal static string DIALOG_WRAPPER_NOT_FOUND_UNABLE_TO_DISPLAY_STAMPMANAGER_ERROR {
            get {
                return ResourceManager.GetString("DIALOG_WRAPPER_NOT_FOUND_UNABLE_TO_DISPLAY_STAMPMANAGER_ERROR", resourceCulture);
            }
        }
        
        internal static string DIALOG_WRAPPER_NOT_FOUND_UNABLE_TO_DISPLAY_UPLOADATTACHMENTFORM_ERROR {
            get {
                return ResourceManager.GetString("DIALOG_WRAPPER_NOT_FOUND_UNABLE_TO_DISPLAY_UPLOADATTACHMENTFORM_ERROR", resourceCulture);
            }
        }
        
        internal static string DIALOG_WRAPPER_NOT_FOUND_UNABLE_TO_DISPLAY_UPLOADBITMAPFORM_ERROR {
            get {
                return ResourceManager.GetString("DIALOG_WRAPPER_NOT_FOUND_UNABLE_TO_DISPLAY_UPLOADBITMAPFORM_ERROR", resourceCulture);
            }
        }
        
        internal static string DIAMOND {
            get {
                return ResourceManager.GetString("DIAMOND", resourceCulture);
            }
        }
        
        internal static string DID_NOT_PRINT_SOME_DOCUMENTS {
            get {
                return ResourceManager.GetString("DID_NOT_PRINT_SOME_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string DIFFERENT_FOR_ALL_FOLDERS {
            get {
                return ResourceManager.GetString("DIFFERENT_FOR_ALL_FOLDERS", resourceCulture);
            }
        }
        
        internal static string DIFFERENT_RECORD_STATUSES_WARNING {
            get {
                return ResourceManager.GetString("DIFFERENT_RECORD_STATUSES_WARNING", resourceCulture);
            }
        }
        
        internal static string DIFFERENT_VALUES_ASSIGNED {
            get {
                return ResourceManager.GetString("DIFFERENT_VALUES_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string DIGITAL_SIGNATURE {
            get {
                return ResourceManager.GetString("DIGITAL_SIGNATURE", resourceCulture);
            }
        }
        
        internal static string DIGITAL_SIGNATURE_SEARCH {
            get {
                return ResourceManager.GetString("DIGITAL_SIGNATURE_SEARCH", resourceCulture);
            }
        }
        
        internal static string DIGITAL_SIGNATURE_VALIDATION_REPORT {
            get {
                return ResourceManager.GetString("DIGITAL_SIGNATURE_VALIDATION_REPORT", resourceCulture);
            }
        }
        
        internal static string DIGITAL_SIGNATURES {
            get {
                return ResourceManager.GetString("DIGITAL_SIGNATURES", resourceCulture);
            }
        }
    }
}
