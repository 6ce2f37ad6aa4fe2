namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string NO_FOLDER_SELECTED {
            get {
                return ResourceManager.GetString("NO_FOLDER_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_FREEZES_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_FREEZES_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_GROUPS_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_GROUPS_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_IMAGE {
            get {
                return ResourceManager.GetString("NO_IMAGE", resourceCulture);
            }
        }
        
        internal static string NO_IMAGE_LOCATION_FOR_TEXT {
            get {
                return ResourceManager.GetString("NO_IMAGE_LOCATION_FOR_TEXT", resourceCulture);
            }
        }
        
        internal static string NO_IMAGES_TO_EXPORT_EXCEPTION {
            get {
                return ResourceManager.GetString("NO_IMAGES_TO_EXPORT_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string NO_IMPORT_PROFILES {
            get {
                return ResourceManager.GetString("NO_IMPORT_PROFILES", resourceCulture);
            }
        }
        
        internal static string NO_ITEMS_TO_REDO {
            get {
                return ResourceManager.GetString("NO_ITEMS_TO_REDO", resourceCulture);
            }
        }
        
        internal static string NO_ITEMS_WERE_SELECTED_ERROR {
            get {
                return ResourceManager.GetString("NO_ITEMS_WERE_SELECTED_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_JOURNAL_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_JOURNAL_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_JOURNAL_FOR_MULTIPLE_ENTRIES {
            get {
                return ResourceManager.GetString("NO_JOURNAL_FOR_MULTIPLE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string NO_LINK {
            get {
                return ResourceManager.GetString("NO_LINK", resourceCulture);
            }
        }
        
        internal static string NO_LINK_GROUP {
            get {
                return ResourceManager.GetString("NO_LINK_GROUP", resourceCulture);
            }
        }
        
        internal static string NO_LINKS {
            get {
                return ResourceManager.GetString("NO_LINKS", resourceCulture);
            }
        }
        
        internal static string NO_LOCATION {
            get {
                return ResourceManager.GetString("NO_LOCATION", resourceCulture);
            }
        }
        
        internal static string NO_LOCATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("NO_LOCATION_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string NO_LOCATIONS_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_LOCATIONS_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_LOCATIONS_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_LOCATIONS_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_LOCATIONS_FOR_RANGE_MSG {
            get {
                return ResourceManager.GetString("NO_LOCATIONS_FOR_RANGE_MSG", resourceCulture);
            }
        }
        
        internal static string NO_LOCATIONS_FOR_RANGE_TITLE {
            get {
                return ResourceManager.GetString("NO_LOCATIONS_FOR_RANGE_TITLE", resourceCulture);
            }
        }
        
        internal static string NO_MATCHED_FIELD_GROUPS {
            get {
                return ResourceManager.GetString("NO_MATCHED_FIELD_GROUPS", resourceCulture);
            }
        }
        
        internal static string NO_MATCHES_FOUND {
            get {
                return ResourceManager.GetString("NO_MATCHES_FOUND", resourceCulture);
            }
        }
        
        internal static string NO_MATCHES_FOUND_FOR_FORMATTER {
            get {
                return ResourceManager.GetString("NO_MATCHES_FOUND_FOR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string NO_MULTIVALUE_FIELDS {
            get {
                return ResourceManager.GetString("NO_MULTIVALUE_FIELDS", resourceCulture);
            }
        }
        
        internal static string NO_OPTIONAL_WATERMARKS {
            get {
                return ResourceManager.GetString("NO_OPTIONAL_WATERMARKS", resourceCulture);
            }
        }
        
        internal static string NO_OWNER_ASSIGNED {
            get {
                return ResourceManager.GetString("NO_OWNER_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NO_PAGE_ANNOTATIONS {
            get {
                return ResourceManager.GetString("NO_PAGE_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string NO_PAGE_SELECTED_MOVE_ERROR {
            get {
                return ResourceManager.GetString("NO_PAGE_SELECTED_MOVE_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_PAGE_TYPE_ASSIGNED {
            get {
                return ResourceManager.GetString("NO_PAGE_TYPE_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NO_PAGES {
            get {
                return ResourceManager.GetString("NO_PAGES", resourceCulture);
            }
        }
        
        internal static string NO_PAGES_SELECTED {
            get {
                return ResourceManager.GetString("NO_PAGES_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_PERMISSION_TO_CREATE_SPECIFIED_PARENT_FOLDER_STRUCTURE {
            get {
                return ResourceManager.GetString("NO_PERMISSION_TO_CREATE_SPECIFIED_PARENT_FOLDER_STRUCTURE", resourceCulture);
            }
        }
        
        internal static string NO_PINNED_ITEMS {
            get {
                return ResourceManager.GetString("NO_PINNED_ITEMS", resourceCulture);
            }
        }
        
        internal static string NO_PRINT_RIGHTS_EXCEPTION {
            get {
                return ResourceManager.GetString("NO_PRINT_RIGHTS_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string NO_PRIVILEGE {
            get {
                return ResourceManager.GetString("NO_PRIVILEGE", resourceCulture);
            }
        }
        
        internal static string NO_PROFILE {
            get {
                return ResourceManager.GetString("NO_PROFILE", resourceCulture);
            }
        }
        
        internal static string NO_REASON {
            get {
                return ResourceManager.GetString("NO_REASON", resourceCulture);
            }
        }
        
        internal static string NO_RECORD_PROPERTIES_FOR_FOLDERS {
            get {
                return ResourceManager.GetString("NO_RECORD_PROPERTIES_FOR_FOLDERS", resourceCulture);
            }
        }
        
        internal static string NO_RECORDS_RESULTS {
            get {
                return ResourceManager.GetString("NO_RECORDS_RESULTS", resourceCulture);
            }
        }
        
        internal static string NO_RELATIONSHIPS_MATCH_CRITERIA {
            get {
                return ResourceManager.GetString("NO_RELATIONSHIPS_MATCH_CRITERIA", resourceCulture);
            }
        }
        
        internal static string NO_RELEVANT_RIGHTS_FOUND {
            get {
                return ResourceManager.GetString("NO_RELEVANT_RIGHTS_FOUND", resourceCulture);
            }
        }
        
        internal static string NO_RESULTS {
            get {
                return ResourceManager.GetString("NO_RESULTS", resourceCulture);
            }
        }
        
        internal static string NO_RESULTS_FOUND {
            get {
                return ResourceManager.GetString("NO_RESULTS_FOUND", resourceCulture);
            }
        }
        
        internal static string NO_RESULTS_RETURNED {
            get {
                return ResourceManager.GetString("NO_RESULTS_RETURNED", resourceCulture);
            }
        }
        
        internal static string NO_RETENTION_SCHEDULE {
            get {
                return ResourceManager.GetString("NO_RETENTION_SCHEDULE", resourceCulture);
            }
        }
        
        internal static string NO_RETENTION_SCHEDULES_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_RETENTION_SCHEDULES_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_RETENTION_SCHEDULES_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_RETENTION_SCHEDULES_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_RIGHT_TO_SIGN {
            get {
                return ResourceManager.GetString("NO_RIGHT_TO_SIGN", resourceCulture);
            }
        }
        
        internal static string NO_SAVED_SEARCHES {
            get {
                return ResourceManager.GetString("NO_SAVED_SEARCHES", resourceCulture);
            }
        }
        
        internal static string NO_SEARCH_RESULTS_EX {
            get {
                return ResourceManager.GetString("NO_SEARCH_RESULTS_EX", resourceCulture);
            }
        }
        
        internal static string NO_SEARCH_RESULTS_FOUND {
            get {
                return ResourceManager.GetString("NO_SEARCH_RESULTS_FOUND", resourceCulture);
            }
        }
        
        internal static string NO_SHARE_SELECTED {
            get {
                return ResourceManager.GetString("NO_SHARE_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_SHARES_EMPTY_STATE {
            get {
                return ResourceManager.GetString("NO_SHARES_EMPTY_STATE", resourceCulture);
            }
        }
        
        internal static string NO_SIGNATURE_SUBJECT_SELECTED_ERROR {
            get {
                return ResourceManager.GetString("NO_SIGNATURE_SUBJECT_SELECTED_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_SIGNATURES {
            get {
                return ResourceManager.GetString("NO_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string NO_SIGNER_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_SIGNER_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_SIGNERS_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_SIGNERS_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_STAMP_NAME_ERROR {
            get {
                return ResourceManager.GetString("NO_STAMP_NAME_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_STARRED_ITEMS {
            get {
                return ResourceManager.GetString("NO_STARRED_ITEMS", resourceCulture);
            }
        }
        
        internal static string NO_STARTABLE_BUSINESS_PROCESS {
            get {
                return ResourceManager.GetString("NO_STARTABLE_BUSINESS_PROCESS", resourceCulture);
            }
        }
        
        internal static string NO_SUPPLEMENTAL_FIELDS {
            get {
                return ResourceManager.GetString("NO_SUPPLEMENTAL_FIELDS", resourceCulture);
            }
        }
        
        internal static string NO_TAG_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_TAG_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_TAG_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_TAG_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_TAGS_ASSIGNED {
            get {
                return ResourceManager.GetString("NO_TAGS_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NO_TEMPLATE_ASSIGNED {
            get {
                return ResourceManager.GetString("NO_TEMPLATE_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NO_TEMPLATE_IN_REPOSITORY {
            get {
                return ResourceManager.GetString("NO_TEMPLATE_IN_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string NO_TEXT_CHANGES_TO_DISCARD {
            get {
                return ResourceManager.GetString("NO_TEXT_CHANGES_TO_DISCARD", resourceCulture);
            }
        }
        
        internal static string NO_TEXT_DATA_AVAILABLE_FOR_EXPORT {
            get {
                return ResourceManager.GetString("NO_TEXT_DATA_AVAILABLE_FOR_EXPORT", resourceCulture);
            }
        }
        
        internal static string NO_TEXT_FOUND {
            get {
                return ResourceManager.GetString("NO_TEXT_FOUND", resourceCulture);
            }
        }
        
        internal static string NO_TRANSCRIPT {
            get {
                return ResourceManager.GetString("NO_TRANSCRIPT", resourceCulture);
            }
        }
        
        internal static string NO_UPPERCASE {
            get {
                return ResourceManager.GetString("NO_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string NO_USERNAME_ENTERED {
            get {
                return ResourceManager.GetString("NO_USERNAME_ENTERED", resourceCulture);
            }
        }
        
        internal static string NO_USERS_FOUND {
            get {
                return ResourceManager.GetString("NO_USERS_FOUND", resourceCulture);
            }
        }
        
        internal static string NO_VALID_IMAGE_UPLOAD_ERROR {
            get {
                return ResourceManager.GetString("NO_VALID_IMAGE_UPLOAD_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_VALID_SEARCH_CRITERIA_SPECIFIED {
            get {
                return ResourceManager.GetString("NO_VALID_SEARCH_CRITERIA_SPECIFIED", resourceCulture);
            }
        }
        
        internal static string NO_VOLUME_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_VOLUME_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_VOLUMES_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_VOLUMES_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NON_INDEX_NOT_RETURN_WARNING {
            get {
                return ResourceManager.GetString("NON_INDEX_NOT_RETURN_WARNING", resourceCulture);
            }
        }
        
        internal static string NON_NUMERICAL_PORT_NUMBER {
            get {
                return ResourceManager.GetString("NON_NUMERICAL_PORT_NUMBER", resourceCulture);
            }
        }
        
        internal static string NONE {
            get {
                return ResourceManager.GetString("NONE", resourceCulture);
            }
        }
        
        internal static string NONE_ASSIGNED {
            get {
                return ResourceManager.GetString("NONE_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NONE_PARENTHESES {
            get {
                return ResourceManager.GetString("NONE_PARENTHESES", resourceCulture);
            }
        }
        
        internal static string NORMAL {
            get {
                return ResourceManager.GetString("NORMAL", resourceCulture);
            }
        }
        
        internal static string NORMAL_SCREEN {
            get {
                return ResourceManager.GetString("NORMAL_SCREEN", resourceCulture);
            }
        }
        
        internal static string NORMAL_SCREEN_TWO_HTML_LINES {
            get {
                return ResourceManager.GetString("NORMAL_SCREEN_TWO_HTML_LINES", resourceCulture);
            }
        }
        
        internal static string NORTH_ABBREVIATION {
            get {
                return ResourceManager.GetString("NORTH_ABBREVIATION", resourceCulture);
            }
        }
        
        internal static string NOT {
            get {
                return ResourceManager.GetString("NOT", resourceCulture);
            }
        }
        
        internal static string NOT_A_DOCUMENT {
            get {
                return ResourceManager.GetString("NOT_A_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NOT_A_FOLDER {
            get {
                return ResourceManager.GetString("NOT_A_FOLDER", resourceCulture);
            }
        }
        
        internal static string NOT_ALL_DOCUMENTS_UNDER_VERSION_CONTROL {
            get {
                return ResourceManager.GetString("NOT_ALL_DOCUMENTS_UNDER_VERSION_CONTROL", resourceCulture);
            }
        }
        
        internal static string NOT_APPLICABLE {
            get {
                return ResourceManager.GetString("NOT_APPLICABLE", resourceCulture);
            }
        }
        
        internal static string NOT_ASSIGNED {
            get {
                return ResourceManager.GetString("NOT_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NOT_CHECKED {
            get {
                return ResourceManager.GetString("NOT_CHECKED", resourceCulture);
            }
        }
        
        internal static string NOT_CONNECTED {
            get {
                return ResourceManager.GetString("NOT_CONNECTED", resourceCulture);
            }
        }
        
        internal static string NOT_GRANTED {
            get {
                return ResourceManager.GetString("NOT_GRANTED", resourceCulture);
            }
        }
        
        internal static string NOT_IMAGE_FILE_ERROR {
            get {
                return ResourceManager.GetString("NOT_IMAGE_FILE_ERROR", resourceCulture);
            }
        }
        
        internal static string NOT_IN {
            get {
                return ResourceManager.GetString("NOT_IN", resourceCulture);
            }
        }
        
        internal static string NOT_IN_LINK_GROUP {
            get {
                return ResourceManager.GetString("NOT_IN_LINK_GROUP", resourceCulture);
            }
        }
        
        internal static string NOT_INDEX {
            get {
                return ResourceManager.GetString("NOT_INDEX", resourceCulture);
            }
        }
        
        internal static string NOT_INHERITED {
            get {
                return ResourceManager.GetString("NOT_INHERITED", resourceCulture);
            }
        }
        
        internal static string NOT_INHERITED_SENTENCE_CASE {
            get {
                return ResourceManager.GetString("NOT_INHERITED_SENTENCE_CASE", resourceCulture);
            }
        }
        
        internal static string NOT_LOWERCASE {
            get {
                return ResourceManager.GetString("NOT_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string NOT_MODIFIED {
            get {
                return ResourceManager.GetString("NOT_MODIFIED", resourceCulture);
            }
        }
        
        internal static string NOT_RETAIN_METADATA_MSG {
            get {
                return ResourceManager.GetString("NOT_RETAIN_METADATA_MSG", resourceCulture);
            }
        }
        
        internal static string NOT_SAVED {
            get {
                return ResourceManager.GetString("NOT_SAVED", resourceCulture);
            }
        }
        
        internal static string NOT_SIGNED_BY {
            get {
                return ResourceManager.GetString("NOT_SIGNED_BY", resourceCulture);
            }
        }
        
        internal static string NOT_SUPPORTED_FILE_TYPE_ERROR {
            get {
                return ResourceManager.GetString("NOT_SUPPORTED_FILE_TYPE_ERROR", resourceCulture);
            }
        }
        
        internal static string NOT_VALID_DCC_SCHEDULER_ERROR_MSG {
            get {
                return ResourceManager.GetString("NOT_VALID_DCC_SCHEDULER_ERROR_MSG", resourceCulture);
            }
        }
        
        internal static string NOT_VALID_STAMP_IMAGE_ERROR {
            get {
                return ResourceManager.GetString("NOT_VALID_STAMP_IMAGE_ERROR", resourceCulture);
            }
        }
        
        internal static string NOT_VERIFIED {
            get {
                return ResourceManager.GetString("NOT_VERIFIED", resourceCulture);
            }
        }
        
        internal static string NOTE_PROMPT {
            get {
                return ResourceManager.GetString("NOTE_PROMPT", resourceCulture);
            }
        }
        
        internal static string NOVEL_E_DIRECTORY {
            get {
                return ResourceManager.GetString("NOVEL_E_DIRECTORY", resourceCulture);
            }
        }
        
        internal static string NOVEMBER {
            get {
                return ResourceManager.GetString("NOVEMBER", resourceCulture);
            }
        }
        
        internal static string NUMBER {
            get {
                return ResourceManager.GetString("NUMBER", resourceCulture);
            }
        }
        
        internal static string NUMBER_FIELD_VALIDATOR_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("NUMBER_FIELD_VALIDATOR_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        internal static string NUMBER_LOWERCASE {
            get {
                return ResourceManager.GetString("NUMBER_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string NUMBER_OF_LETTERS_PROMPT {
            get {
                return ResourceManager.GetString("NUMBER_OF_LETTERS_PROMPT", resourceCulture);
            }
        }
        
        internal static string NUMBER_OF_PARAGRAPHS {
            get {
                return ResourceManager.GetString("NUMBER_OF_PARAGRAPHS", resourceCulture);
            }
        }
        
        internal static string NUMBER_OF_SENTENCES {
            get {
                return ResourceManager.GetString("NUMBER_OF_SENTENCES", resourceCulture);
            }
        }
        
        internal static string NUMBER_OF_WORDS {
            get {
                return ResourceManager.GetString("NUMBER_OF_WORDS", resourceCulture);
            }
        }
        
        internal static string NUMERIC_CONSTRAINT {
            get {
                return ResourceManager.GetString("NUMERIC_CONSTRAINT", resourceCulture);
            }
        }
        
        internal static string OBJECT_WITH_THAT_NAME_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("OBJECT_WITH_THAT_NAME_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string OCR_ALLPAGES {
            get {
                return ResourceManager.GetString("OCR_ALLPAGES", resourceCulture);
            }
        }
        
        internal static string OCR_AUTO_ORIENT {
            get {
                return ResourceManager.GetString("OCR_AUTO_ORIENT", resourceCulture);
            }
        }
        
        internal static string OCR_DESKEW {
            get {
                return ResourceManager.GetString("OCR_DESKEW", resourceCulture);
            }
        }
        
        internal static string OCR_DESPECKLE {
            get {
                return ResourceManager.GetString("OCR_DESPECKLE", resourceCulture);
            }
        }
        
        internal static string OCR_DOCUMENTS_TOTAL {
            get {
                return ResourceManager.GetString("OCR_DOCUMENTS_TOTAL", resourceCulture);
            }
        }
        
        internal static string OCR_EXISTING_IMAGES {
            get {
                return ResourceManager.GetString("OCR_EXISTING_IMAGES", resourceCulture);
            }
        }
        
        internal static string OCR_HORIZONTAL_LINE_REMOVAL {
            get {
                return ResourceManager.GetString("OCR_HORIZONTAL_LINE_REMOVAL", resourceCulture);
            }
        }
        
        internal static string OCR_JOB_STATUS {
            get {
                return ResourceManager.GetString("OCR_JOB_STATUS", resourceCulture);
            }
        }
        
        internal static string OCR_JOBS_FAILED {
            get {
                return ResourceManager.GetString("OCR_JOBS_FAILED", resourceCulture);
            }
        }
        
        internal static string OCR_JOBS_IMPEDED {
            get {
                return ResourceManager.GetString("OCR_JOBS_IMPEDED", resourceCulture);
            }
        }
        
        internal static string OCR_LANGUAGE {
            get {
                return ResourceManager.GetString("OCR_LANGUAGE", resourceCulture);
            }
        }
        
        internal static string OCR_LANGUAGES {
            get {
                return ResourceManager.GetString("OCR_LANGUAGES", resourceCulture);
            }
        }
        
        internal static string OCR_LANGUAGES_SHORT {
            get {
                return ResourceManager.GetString("OCR_LANGUAGES_SHORT", resourceCulture);
            }
        }
        
        internal static string OCR_LINE_REMOVAL {
            get {
                return ResourceManager.GetString("OCR_LINE_REMOVAL", resourceCulture);
            }
        }
        
        internal static string OCR_MODULE_NOT_AVALIABLE_ERROR_MSG {
            get {
                return ResourceManager.GetString("OCR_MODULE_NOT_AVALIABLE_ERROR_MSG", resourceCulture);
            }
        }
        
        internal static string OCR_NO_DOCUMENTS {
            get {
                return ResourceManager.GetString("OCR_NO_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string OCR_NO_JOBS {
            get {
                return ResourceManager.GetString("OCR_NO_JOBS", resourceCulture);
            }
        }
        
        internal static string OCR_NO_MATCH {
            get {
                return ResourceManager.GetString("OCR_NO_MATCH", resourceCulture);
            }
        }
        
        internal static string OCR_NONE {
            get {
                return ResourceManager.GetString("OCR_NONE", resourceCulture);
            }
        }
        
        internal static string OCR_OPTIMIZATION_PRIORITY {
            get {
                return ResourceManager.GetString("OCR_OPTIMIZATION_PRIORITY", resourceCulture);
            }
        }
        
        internal static string OCR_PRIORITES {
            get {
                return ResourceManager.GetString("OCR_PRIORITES", resourceCulture);
            }
        }
        
        internal static string OCR_ROTATE_AMOUNT {
            get {
                return ResourceManager.GetString("OCR_ROTATE_AMOUNT", resourceCulture);
            }
        }
        
        internal static string OCR_ROTATE_IMAGE {
            get {
                return ResourceManager.GetString("OCR_ROTATE_IMAGE", resourceCulture);
            }
        }
        
        internal static string OCR_SETTINGS {
            get {
                return ResourceManager.GetString("OCR_SETTINGS", resourceCulture);
            }
        }
        
        internal static string OCR_SOMEPAGES {
            get {
                return ResourceManager.GetString("OCR_SOMEPAGES", resourceCulture);
            }
        }
        
        internal static string OCR_VERTICAL_LINE_REMOVAL {
            get {
                return ResourceManager.GetString("OCR_VERTICAL_LINE_REMOVAL", resourceCulture);
            }
        }
        
        internal static string OCTOBER {
            get {
                return ResourceManager.GetString("OCTOBER", resourceCulture);
            }
        }
        
        internal static string OF_LOWERCASE {
            get {
                return ResourceManager.GetString("OF_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string OFF_UPPERCASE {
            get {
                return ResourceManager.GetString("OFF_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string OFFICE_ADDINS_WEB_SERVER {
            get {
                return ResourceManager.GetString("OFFICE_ADDINS_WEB_SERVER", resourceCulture);
            }
        }
        
        internal static string OFFICE_ADDINS_WEB_URL_PROMPT {
            get {
                return ResourceManager.GetString("OFFICE_ADDINS_WEB_URL_PROMPT", resourceCulture);
            }
        }
        
        internal static string OFFICE_DOCUMENT_VIEWER {
            get {
                return ResourceManager.GetString("OFFICE_DOCUMENT_VIEWER", resourceCulture);
            }
        }
        
        internal static string OFFICE_INTEGRATION_DOWNLOAD_PROMPT {
            get {
                return ResourceManager.GetString("OFFICE_INTEGRATION_DOWNLOAD_PROMPT", resourceCulture);
            }
        }
        
        internal static string OFFICE_INTEGRATION_INSTALL_JUST_CHECKIN {
            get {
                return ResourceManager.GetString("OFFICE_INTEGRATION_INSTALL_JUST_CHECKIN", resourceCulture);
            }
        }
        
        internal static string OFFICE_INTEGRATION_INSTALL_JUST_CHECKOUT {
            get {
                return ResourceManager.GetString("OFFICE_INTEGRATION_INSTALL_JUST_CHECKOUT", resourceCulture);
            }
        }
        
        internal static string OFFICE_INTEGRATION_INSTALL_JUST_EXPORT {
            get {
                return ResourceManager.GetString("OFFICE_INTEGRATION_INSTALL_JUST_EXPORT", resourceCulture);
            }
        }
        
        internal static string OFFICE_INTEGRATION_INSTALL_TITLE {
            get {
                return ResourceManager.GetString("OFFICE_INTEGRATION_INSTALL_TITLE", resourceCulture);
            }
        }
        
        internal static string OFFICE_INTEGRATION_PUBLISH_UPGRADE_TITLE {
            get {
                return ResourceManager.GetString("OFFICE_INTEGRATION_PUBLISH_UPGRADE_TITLE", resourceCulture);
            }
        }
        
        internal static string OFFICE_INTEGRATION_UPGRADE_PROMPT {
            get {
                return ResourceManager.GetString("OFFICE_INTEGRATION_UPGRADE_PROMPT", resourceCulture);
            }
        }
        
        internal static string OFFICE_PLUGIN_DESCRIPTION {
            get {
                return ResourceManager.GetString("OFFICE_PLUGIN_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OFFICE_PROMPT_TITLE {
            get {
                return ResourceManager.GetString("OFFICE_PROMPT_TITLE", resourceCulture);
            }
        }
        
        internal static string OFFICE_SEARCH_DESCRIPTION {
            get {
                return ResourceManager.GetString("OFFICE_SEARCH_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OFFICE_WEB_APPS_SERVER {
            get {
                return ResourceManager.GetString("OFFICE_WEB_APPS_SERVER", resourceCulture);
            }
        }
        
        internal static string OFFICE_WEB_APPS_URL_PROMPT {
            get {
                return ResourceManager.GetString("OFFICE_WEB_APPS_URL_PROMPT", resourceCulture);
            }
        }
        
        internal static string OFFICE365_DESCRIPTION {
            get {
                return ResourceManager.GetString("OFFICE365_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OFFICEPLUGIN_NOT_SUPPORTED_ON_IE_X64 {
            get {
                return ResourceManager.GetString("OFFICEPLUGIN_NOT_SUPPORTED_ON_IE_X64", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string OLD_PASSWORD {
            get {
                return ResourceManager.GetString("OLD_PASSWORD", resourceCulture);
            }
        }
        
        internal static string OLD_PASSWORD_IS_INCORRECT_ERROR {
            get {
                return ResourceManager.GetString("OLD_PASSWORD_IS_INCORRECT_ERROR", resourceCulture);
            }
        }
        
        internal static string OLDER {
            get {
                return ResourceManager.GetString("OLDER", resourceCulture);
            }
        }
        
        internal static string OLIVE {
            get {
                return ResourceManager.GetString("OLIVE", resourceCulture);
            }
        }
        
        internal static string ON_LOWERCASE {
            get {
                return ResourceManager.GetString("ON_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string ON_UPPERCASE {
            get {
                return ResourceManager.GetString("ON_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string ONE_ANNOTATION_ADDED {
            get {
                return ResourceManager.GetString("ONE_ANNOTATION_ADDED", resourceCulture);
            }
        }
        
        internal static string ONE_ANNOTATION_CHANGED {
            get {
                return ResourceManager.GetString("ONE_ANNOTATION_CHANGED", resourceCulture);
            }
        }
        
        internal static string ONE_ANNOTATION_DELETED {
            get {
                return ResourceManager.GetString("ONE_ANNOTATION_DELETED", resourceCulture);
            }
        }
        
        internal static string ONE_ENTRY {
            get {
                return ResourceManager.GetString("ONE_ENTRY", resourceCulture);
            }
        }
        
        internal static string ONE_ENTRY_SELECTED {
            get {
                return ResourceManager.GetString("ONE_ENTRY_SELECTED", resourceCulture);
            }
        }
        
        internal static string ONE_ENTRY_SELECTED_FORMATTER {
            get {
                return ResourceManager.GetString("ONE_ENTRY_SELECTED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string ONE_FIELD_ADDED {
            get {
                return ResourceManager.GetString("ONE_FIELD_ADDED", resourceCulture);
            }
        }
        
        internal static string ONE_FIELD_CHANGED {
            get {
                return ResourceManager.GetString("ONE_FIELD_CHANGED", resourceCulture);
            }
        }
    }
}
