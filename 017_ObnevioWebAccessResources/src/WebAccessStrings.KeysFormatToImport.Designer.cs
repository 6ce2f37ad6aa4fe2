namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string FORMAT_TYPE_CURRENCY {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_CURRENCY", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_CUSTOM {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_CUSTOM", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_GENERALNUMBER {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_GENERALNUMBER", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_LONGDATE {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_LONGDATE", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_LONGDATETIME {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_LONGDATETIME", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_LONGTIME {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_LONGTIME", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_NONE {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_NONE", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_NOTAPPLICABLE {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_NOTAPPLICABLE", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_PERCENT {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_PERCENT", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_SCIENTIFIC {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_SCIENTIFIC", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_SHORTDATE {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_SHORTDATE", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_SHORTDATETIME {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_SHORTDATETIME", resourceCulture);
            }
        }
        
        internal static string FORMAT_TYPE_SHORTTIME {
            get {
                return ResourceManager.GetString("FORMAT_TYPE_SHORTTIME", resourceCulture);
            }
        }
        
        internal static string FOUND_PROMPT {
            get {
                return ResourceManager.GetString("FOUND_PROMPT", resourceCulture);
            }
        }
        
        internal static string FREEHAND {
            get {
                return ResourceManager.GetString("FREEHAND", resourceCulture);
            }
        }
        
        internal static string FREEHAND_PROPERTIES {
            get {
                return ResourceManager.GetString("FREEHAND_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string FREEZE {
            get {
                return ResourceManager.GetString("FREEZE", resourceCulture);
            }
        }
        
        internal static string FREEZE_ACTIONS {
            get {
                return ResourceManager.GetString("FREEZE_ACTIONS", resourceCulture);
            }
        }
        
        internal static string FREEZE_ADDED {
            get {
                return ResourceManager.GetString("FREEZE_ADDED", resourceCulture);
            }
        }
        
        internal static string FREEZE_DATE {
            get {
                return ResourceManager.GetString("FREEZE_DATE", resourceCulture);
            }
        }
        
        internal static string FREEZE_DUE_DATE {
            get {
                return ResourceManager.GetString("FREEZE_DUE_DATE", resourceCulture);
            }
        }
        
        internal static string FREEZE_ENTRIES {
            get {
                return ResourceManager.GetString("FREEZE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string FREEZE_REASON {
            get {
                return ResourceManager.GetString("FREEZE_REASON", resourceCulture);
            }
        }
        
        internal static string FREEZE_REMOVED {
            get {
                return ResourceManager.GetString("FREEZE_REMOVED", resourceCulture);
            }
        }
        
        internal static string FREEZES {
            get {
                return ResourceManager.GetString("FREEZES", resourceCulture);
            }
        }
        
        internal static string FRIDAY {
            get {
                return ResourceManager.GetString("FRIDAY", resourceCulture);
            }
        }
        
        internal static string FROM_COLON {
            get {
                return ResourceManager.GetString("FROM_COLON", resourceCulture);
            }
        }
        
        internal static string FROM_PROMPT {
            get {
                return ResourceManager.GetString("FROM_PROMPT", resourceCulture);
            }
        }
        
        internal static string FROZEN {
            get {
                return ResourceManager.GetString("FROZEN", resourceCulture);
            }
        }
        
        internal static string FROZEN_ENTRIES {
            get {
                return ResourceManager.GetString("FROZEN_ENTRIES", resourceCulture);
            }
        }
        
        internal static string FROZEN_PARENTHESES {
            get {
                return ResourceManager.GetString("FROZEN_PARENTHESES", resourceCulture);
            }
        }
        
        internal static string FROZEN_RECORD {
            get {
                return ResourceManager.GetString("FROZEN_RECORD", resourceCulture);
            }
        }
        
        internal static string FROZEN_RECORD_SEARCH {
            get {
                return ResourceManager.GetString("FROZEN_RECORD_SEARCH", resourceCulture);
            }
        }
        
        internal static string FROZEN_RECORDS {
            get {
                return ResourceManager.GetString("FROZEN_RECORDS", resourceCulture);
            }
        }
        
        internal static string FROZEN_STATUS {
            get {
                return ResourceManager.GetString("FROZEN_STATUS", resourceCulture);
            }
        }
        
        internal static string FROZEN_STATUS_DESCRIPTION {
            get {
                return ResourceManager.GetString("FROZEN_STATUS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string FUCHSIA {
            get {
                return ResourceManager.GetString("FUCHSIA", resourceCulture);
            }
        }
        
        internal static string FULL {
            get {
                return ResourceManager.GetString("FULL", resourceCulture);
            }
        }
        
        internal static string FULL_PATH {
            get {
                return ResourceManager.GetString("FULL_PATH", resourceCulture);
            }
        }
        
        internal static string FULL_PATH_PROMPT {
            get {
                return ResourceManager.GetString("FULL_PATH_PROMPT", resourceCulture);
            }
        }
        
        internal static string FULL_SCREEN {
            get {
                return ResourceManager.GetString("FULL_SCREEN", resourceCulture);
            }
        }
        
        internal static string FULL_SCREEN_PROMPT {
            get {
                return ResourceManager.GetString("FULL_SCREEN_PROMPT", resourceCulture);
            }
        }
        
        internal static string FULL_SCREEN_TWO_HTML_LINES {
            get {
                return ResourceManager.GetString("FULL_SCREEN_TWO_HTML_LINES", resourceCulture);
            }
        }
        
        internal static string FUZZY_IS_OFF {
            get {
                return ResourceManager.GetString("FUZZY_IS_OFF", resourceCulture);
            }
        }
        
        internal static string FUZZY_IS_ON {
            get {
                return ResourceManager.GetString("FUZZY_IS_ON", resourceCulture);
            }
        }
        
        internal static string FUZZY_SEARCH_SENTENCE_CASE {
            get {
                return ResourceManager.GetString("FUZZY_SEARCH_SENTENCE_CASE", resourceCulture);
            }
        }
        
        internal static string GENERAL {
            get {
                return ResourceManager.GetString("GENERAL", resourceCulture);
            }
        }
        
        internal static string GENERAL_ENCRYPTION_ERROR {
            get {
                return ResourceManager.GetString("GENERAL_ENCRYPTION_ERROR", resourceCulture);
            }
        }
        
        internal static string GENERAL_INFORMATION {
            get {
                return ResourceManager.GetString("GENERAL_INFORMATION", resourceCulture);
            }
        }
        
        internal static string GENERAL_SERVICES {
            get {
                return ResourceManager.GetString("GENERAL_SERVICES", resourceCulture);
            }
        }
        
        internal static string GENERAL_SERVICES_CONFIG {
            get {
                return ResourceManager.GetString("GENERAL_SERVICES_CONFIG", resourceCulture);
            }
        }
        
        internal static string GENERATE {
            get {
                return ResourceManager.GetString("GENERATE", resourceCulture);
            }
        }
        
        internal static string GENERATE_FILE_PLAN {
            get {
                return ResourceManager.GetString("GENERATE_FILE_PLAN", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGE_STATUS_INPROG_FORMATTER {
            get {
                return ResourceManager.GetString("GENERATE_PAGE_STATUS_INPROG_FORMATTER", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGES {
            get {
                return ResourceManager.GetString("GENERATE_PAGES", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGES_AS_MONOCHROME {
            get {
                return ResourceManager.GetString("GENERATE_PAGES_AS_MONOCHROME", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGES_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("GENERATE_PAGES_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGES_FRIENDLY_ERROR {
            get {
                return ResourceManager.GetString("GENERATE_PAGES_FRIENDLY_ERROR", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGES_IMPORT_FRIENDLY_ERROR {
            get {
                return ResourceManager.GetString("GENERATE_PAGES_IMPORT_FRIENDLY_ERROR", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGES_TITLE {
            get {
                return ResourceManager.GetString("GENERATE_PAGES_TITLE", resourceCulture);
            }
        }
        
        internal static string GENERATE_PAGES_WHEN_IMPORTING_PDFS {
            get {
                return ResourceManager.GetString("GENERATE_PAGES_WHEN_IMPORTING_PDFS", resourceCulture);
            }
        }
        
        internal static string GENERATE_PASSWORD {
            get {
                return ResourceManager.GetString("GENERATE_PASSWORD", resourceCulture);
            }
        }
        
        internal static string GENERATE_SEARCH_URL {
            get {
                return ResourceManager.GetString("GENERATE_SEARCH_URL", resourceCulture);
            }
        }
        
        internal static string GENERATE_SEARCHABLE_TEXT {
            get {
                return ResourceManager.GetString("GENERATE_SEARCHABLE_TEXT", resourceCulture);
            }
        }
        
        internal static string GENERATE_SEARCHABLE_TEXT_WHEN_IMPORTING_DOCUMENTS {
            get {
                return ResourceManager.GetString("GENERATE_SEARCHABLE_TEXT_WHEN_IMPORTING_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string GENERATE_TEXT_CHECKBOX_TEXT {
            get {
                return ResourceManager.GetString("GENERATE_TEXT_CHECKBOX_TEXT", resourceCulture);
            }
        }
        
        internal static string GENERATE_TEXT_FROM_DOCUMENT_EXPAND {
            get {
                return ResourceManager.GetString("GENERATE_TEXT_FROM_DOCUMENT_EXPAND", resourceCulture);
            }
        }
        
        internal static string GENERATE_VALIDATION_REPORT {
            get {
                return ResourceManager.GetString("GENERATE_VALIDATION_REPORT", resourceCulture);
            }
        }
        
        internal static string GENERATE_WILL_REPLACE_EXISTING_PAGES {
            get {
                return ResourceManager.GetString("GENERATE_WILL_REPLACE_EXISTING_PAGES", resourceCulture);
            }
        }
        
        internal static string GENERATED_PAGES_SUCCESS {
            get {
                return ResourceManager.GetString("GENERATED_PAGES_SUCCESS", resourceCulture);
            }
        }
        
        internal static string GENERATING_PAGES {
            get {
                return ResourceManager.GetString("GENERATING_PAGES", resourceCulture);
            }
        }
        
        internal static string GENERATING_REPORT_TITLE {
            get {
                return ResourceManager.GetString("GENERATING_REPORT_TITLE", resourceCulture);
            }
        }
        
        internal static string GENERIC {
            get {
                return ResourceManager.GetString("GENERIC", resourceCulture);
            }
        }
        
        internal static string GEO_COORDINATE_FORMATTER {
            get {
                return ResourceManager.GetString("GEO_COORDINATE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string GEO_LOCATION {
            get {
                return ResourceManager.GetString("GEO_LOCATION", resourceCulture);
            }
        }
        
        internal static string GEO_SEARCH {
            get {
                return ResourceManager.GetString("GEO_SEARCH", resourceCulture);
            }
        }
        
        internal static string GEOCODE_FAILED {
            get {
                return ResourceManager.GetString("GEOCODE_FAILED", resourceCulture);
            }
        }
        
        internal static string GET_RESULTS {
            get {
                return ResourceManager.GetString("GET_RESULTS", resourceCulture);
            }
        }
        
        internal static string GIGABYTES_FORMATTER {
            get {
                return ResourceManager.GetString("GIGABYTES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string GLOBAL {
            get {
                return ResourceManager.GetString("GLOBAL", resourceCulture);
            }
        }
        
        internal static string GLOBAL_PARENTHESES {
            get {
                return ResourceManager.GetString("GLOBAL_PARENTHESES", resourceCulture);
            }
        }
        
        internal static string GLOBAL_QUICK_SEARCH_NOT_EDITABLE {
            get {
                return ResourceManager.GetString("GLOBAL_QUICK_SEARCH_NOT_EDITABLE", resourceCulture);
            }
        }
        
        internal static string GLOBAL_SAVED_SEARCH_NOT_EDITABLE {
            get {
                return ResourceManager.GetString("GLOBAL_SAVED_SEARCH_NOT_EDITABLE", resourceCulture);
            }
        }
        
        internal static string GO_TO {
            get {
                return ResourceManager.GetString("GO_TO", resourceCulture);
            }
        }
        
        internal static string GO_TO_DESKTOP_SITE {
            get {
                return ResourceManager.GetString("GO_TO_DESKTOP_SITE", resourceCulture);
            }
        }
        
        internal static string GO_TO_DOCUMENTS {
            get {
                return ResourceManager.GetString("GO_TO_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string GO_TO_FOLDERS {
            get {
                return ResourceManager.GetString("GO_TO_FOLDERS", resourceCulture);
            }
        }
        
        internal static string GO_TO_MOBILE_SITE {
            get {
                return ResourceManager.GetString("GO_TO_MOBILE_SITE", resourceCulture);
            }
        }
        
        internal static string GOOGLE_GEOCODING_API_KEY {
            get {
                return ResourceManager.GetString("GOOGLE_GEOCODING_API_KEY", resourceCulture);
            }
        }
        
        internal static string GOOGLE_JAVASCRIPT_API_KEY {
            get {
                return ResourceManager.GetString("GOOGLE_JAVASCRIPT_API_KEY", resourceCulture);
            }
        }
        
        internal static string GOOGLE_MAPS_TITLE {
            get {
                return ResourceManager.GetString("GOOGLE_MAPS_TITLE", resourceCulture);
            }
        }
        
        internal static string GRANTED {
            get {
                return ResourceManager.GetString("GRANTED", resourceCulture);
            }
        }
        
        internal static string GRAPHRESOURCE_ID {
            get {
                return ResourceManager.GetString("GRAPHRESOURCE_ID", resourceCulture);
            }
        }
        
        internal static string GRAY {
            get {
                return ResourceManager.GetString("GRAY", resourceCulture);
            }
        }
        
        internal static string GREATER_THAN {
            get {
                return ResourceManager.GetString("GREATER_THAN", resourceCulture);
            }
        }
        
        internal static string GREATER_THAN_UPPER {
            get {
                return ResourceManager.GetString("GREATER_THAN_UPPER", resourceCulture);
            }
        }
        
        internal static string GREEN {
            get {
                return ResourceManager.GetString("GREEN", resourceCulture);
            }
        }
        
        internal static string GRID_SEARCH_ERROR_MSG {
            get {
                return ResourceManager.GetString("GRID_SEARCH_ERROR_MSG", resourceCulture);
            }
        }
        
        internal static string GRID_VIEW {
            get {
                return ResourceManager.GetString("GRID_VIEW", resourceCulture);
            }
        }
        
        internal static string GROUP {
            get {
                return ResourceManager.GetString("GROUP", resourceCulture);
            }
        }
        
        internal static string GROUP_NUMBER {
            get {
                return ResourceManager.GetString("GROUP_NUMBER", resourceCulture);
            }
        }
        
        internal static string GROUPS {
            get {
                return ResourceManager.GetString("GROUPS", resourceCulture);
            }
        }
        
        internal static string GROUPS_DROPDOWN {
            get {
                return ResourceManager.GetString("GROUPS_DROPDOWN", resourceCulture);
            }
        }
        
        internal static string HAS {
            get {
                return ResourceManager.GetString("HAS", resourceCulture);
            }
        }
        
        internal static string HAS_CHECKED_OUT {
            get {
                return ResourceManager.GetString("HAS_CHECKED_OUT", resourceCulture);
            }
        }
        
        internal static string HAS_FIELD_DATA {
            get {
                return ResourceManager.GetString("HAS_FIELD_DATA", resourceCulture);
            }
        }
        
        internal static string HAS_TAG_ASSIGNED_PROMPT {
            get {
                return ResourceManager.GetString("HAS_TAG_ASSIGNED_PROMPT", resourceCulture);
            }
        }
        
        internal static string HAVE_BEEN {
            get {
                return ResourceManager.GetString("HAVE_BEEN", resourceCulture);
            }
        }
        
        internal static string HAVE_BEEN_REVIEWED {
            get {
                return ResourceManager.GetString("HAVE_BEEN_REVIEWED", resourceCulture);
            }
        }
        
        internal static string HEAD_STYLE {
            get {
                return ResourceManager.GetString("HEAD_STYLE", resourceCulture);
            }
        }
        
        internal static string HEADER_KEYBOARD_DESCRIPTION {
            get {
                return ResourceManager.GetString("HEADER_KEYBOARD_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string HELP {
            get {
                return ResourceManager.GetString("HELP", resourceCulture);
            }
        }
        
        internal static string HELP_MANAGEMENT {
            get {
                return ResourceManager.GetString("HELP_MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string HERE_LOWERCASE {
            get {
                return ResourceManager.GetString("HERE_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string HIDE {
            get {
                return ResourceManager.GetString("HIDE", resourceCulture);
            }
        }
        
        internal static string HIDE_ADVANCED {
            get {
                return ResourceManager.GetString("HIDE_ADVANCED", resourceCulture);
            }
        }
        
        internal static string HIDE_ADVANCED_SEARCH {
            get {
                return ResourceManager.GetString("HIDE_ADVANCED_SEARCH", resourceCulture);
            }
        }
        
        internal static string HIDE_ANNOTATIONS {
            get {
                return ResourceManager.GetString("HIDE_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string HIDE_CUSTOM_PROPERTIES_OPTIONAL {
            get {
                return ResourceManager.GetString("HIDE_CUSTOM_PROPERTIES_OPTIONAL", resourceCulture);
            }
        }
        
        internal static string HIDE_DETAILS {
            get {
                return ResourceManager.GetString("HIDE_DETAILS", resourceCulture);
            }
        }
        
        internal static string HIDE_LEFT_PANE {
            get {
                return ResourceManager.GetString("HIDE_LEFT_PANE", resourceCulture);
            }
        }
        
        internal static string HIDE_LIST_VALUES_FOR_ALL_TEMPLATES {
            get {
                return ResourceManager.GetString("HIDE_LIST_VALUES_FOR_ALL_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string HIDE_LIST_VALUES_PROMPT {
            get {
                return ResourceManager.GetString("HIDE_LIST_VALUES_PROMPT", resourceCulture);
            }
        }
        
        internal static string HIDE_MAP {
            get {
                return ResourceManager.GetString("HIDE_MAP", resourceCulture);
            }
        }
        
        internal static string HIDE_METADATA {
            get {
                return ResourceManager.GetString("HIDE_METADATA", resourceCulture);
            }
        }
        
        internal static string HIDE_PREVIEW {
            get {
                return ResourceManager.GetString("HIDE_PREVIEW", resourceCulture);
            }
        }
        
        internal static string HIDE_PROPS {
            get {
                return ResourceManager.GetString("HIDE_PROPS", resourceCulture);
            }
        }
        
        internal static string HIDE_RIGHT_PANE {
            get {
                return ResourceManager.GetString("HIDE_RIGHT_PANE", resourceCulture);
            }
        }
        
        internal static string HIDE_SEARCH_OPTIONS {
            get {
                return ResourceManager.GetString("HIDE_SEARCH_OPTIONS", resourceCulture);
            }
        }
        
        internal static string HIDE_SYNTAX {
            get {
                return ResourceManager.GetString("HIDE_SYNTAX", resourceCulture);
            }
        }
        
        internal static string HIDE_TEXT {
            get {
                return ResourceManager.GetString("HIDE_TEXT", resourceCulture);
            }
        }
        
        internal static string HIDE_THUMBNAILS {
            get {
                return ResourceManager.GetString("HIDE_THUMBNAILS", resourceCulture);
            }
        }
        
        internal static string HIGH {
            get {
                return ResourceManager.GetString("HIGH", resourceCulture);
            }
        }
        
        internal static string HIGHLIGHT {
            get {
                return ResourceManager.GetString("HIGHLIGHT", resourceCulture);
            }
        }
        
        internal static string HIGHLIGHT_PROPERTIES {
            get {
                return ResourceManager.GetString("HIGHLIGHT_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string HISTORY {
            get {
                return ResourceManager.GetString("HISTORY", resourceCulture);
            }
        }
        
        internal static string HISTORY_DURATION {
            get {
                return ResourceManager.GetString("HISTORY_DURATION", resourceCulture);
            }
        }
        
        internal static string HISTORY_RESOLUTION_LABEL {
            get {
                return ResourceManager.GetString("HISTORY_RESOLUTION_LABEL", resourceCulture);
            }
        }
        
        internal static string HISTORY_STEP_LABEL {
            get {
                return ResourceManager.GetString("HISTORY_STEP_LABEL", resourceCulture);
            }
        }
        
        internal static string HIT_LOWERCASE {
            get {
                return ResourceManager.GetString("HIT_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string HITCOUNT {
            get {
                return ResourceManager.GetString("HITCOUNT", resourceCulture);
            }
        }
        
        internal static string HITS_LOWERCASE {
            get {
                return ResourceManager.GetString("HITS_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string HORIZONTAL_PADDING_PROMPT {
            get {
                return ResourceManager.GetString("HORIZONTAL_PADDING_PROMPT", resourceCulture);
            }
        }
        
        internal static string HOST_NAME {
            get {
                return ResourceManager.GetString("HOST_NAME", resourceCulture);
            }
        }
        
        internal static string HOUR_PLURAL {
            get {
                return ResourceManager.GetString("HOUR_PLURAL", resourceCulture);
            }
        }
        
        internal static string HOUR_SINGULAR {
            get {
                return ResourceManager.GetString("HOUR_SINGULAR", resourceCulture);
            }
        }
        
        internal static string HTML5_MEDIA_NOT_SUPPROTED {
            get {
                return ResourceManager.GetString("HTML5_MEDIA_NOT_SUPPROTED", resourceCulture);
            }
        }
        
        internal static string HTTPS_REDIRECTION {
            get {
                return ResourceManager.GetString("HTTPS_REDIRECTION", resourceCulture);
            }
        }
        
        internal static string HTTPS_REDIRECTION_EXP {
            get {
                return ResourceManager.GetString("HTTPS_REDIRECTION_EXP", resourceCulture);
            }
        }
        
        internal static string ICON {
            get {
                return ResourceManager.GetString("ICON", resourceCulture);
            }
        }
        
        internal static string ID {
            get {
                return ResourceManager.GetString("ID", resourceCulture);
            }
        }
        
        internal static string IDLE_DISCONNECT {
            get {
                return ResourceManager.GetString("IDLE_DISCONNECT", resourceCulture);
            }
        }
        
        internal static string IDLE_DISCONNECT_WARNING {
            get {
                return ResourceManager.GetString("IDLE_DISCONNECT_WARNING", resourceCulture);
            }
        }
        
        internal static string IDLE_TIME_EXCEEDED {
            get {
                return ResourceManager.GetString("IDLE_TIME_EXCEEDED", resourceCulture);
            }
        }
        
        internal static string IDLE_TOO_LONG {
            get {
                return ResourceManager.GetString("IDLE_TOO_LONG", resourceCulture);
            }
        }
        
        internal static string IGNORE_ALL_FIELD_DATA_IN_THIS_BRIEFCASE {
            get {
                return ResourceManager.GetString("IGNORE_ALL_FIELD_DATA_IN_THIS_BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string IGNORE_BOTH_DOCUMENTS {
            get {
                return ResourceManager.GetString("IGNORE_BOTH_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string IGNORE_FIELD_DATA {
            get {
                return ResourceManager.GetString("IGNORE_FIELD_DATA", resourceCulture);
            }
        }
        
        internal static string IMAGE {
            get {
                return ResourceManager.GetString("IMAGE", resourceCulture);
            }
        }
        
        internal static string IMAGE_AND_TEXT {
            get {
                return ResourceManager.GetString("IMAGE_AND_TEXT", resourceCulture);
            }
        }
        
        internal static string IMAGE_CHECKSUM_WARNING {
            get {
                return ResourceManager.GetString("IMAGE_CHECKSUM_WARNING", resourceCulture);
            }
        }
        
        internal static string IMAGE_FORMAT_PROMPT {
            get {
                return ResourceManager.GetString("IMAGE_FORMAT_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMAGE_PAGE_RANGE_PICKER_DESCRIPTION {
            get {
                return ResourceManager.GetString("IMAGE_PAGE_RANGE_PICKER_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string IMAGE_PATH {
            get {
                return ResourceManager.GetString("IMAGE_PATH", resourceCulture);
            }
        }
        
        internal static string IMAGE_PATH_TC {
            get {
                return ResourceManager.GetString("IMAGE_PATH_TC", resourceCulture);
            }
        }
        
        internal static string IMAGE_PROPERTIES {
            get {
                return ResourceManager.GetString("IMAGE_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string IMAGEPAGES_PROMPT {
            get {
                return ResourceManager.GetString("IMAGEPAGES_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMAGES {
            get {
                return ResourceManager.GetString("IMAGES", resourceCulture);
            }
        }
        
        internal static string IMAGESIZE_PROMPT {
            get {
                return ResourceManager.GetString("IMAGESIZE_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMPEDED {
            get {
                return ResourceManager.GetString("IMPEDED", resourceCulture);
            }
        }
        
        internal static string IMPORT {
            get {
                return ResourceManager.GetString("IMPORT", resourceCulture);
            }
        }
        
        internal static string IMPORT_COMPLETE {
            get {
                return ResourceManager.GetString("IMPORT_COMPLETE", resourceCulture);
            }
        }
        
        internal static string IMPORT_DEFAULTS_PROMPT {
            get {
                return ResourceManager.GetString("IMPORT_DEFAULTS_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMPORT_DOCUMENT {
            get {
                return ResourceManager.GetString("IMPORT_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string IMPORT_DOCUMENT_ACTIVEX_CONTROL_NOT_FOUND_SIGNING {
            get {
                return ResourceManager.GetString("IMPORT_DOCUMENT_ACTIVEX_CONTROL_NOT_FOUND_SIGNING", resourceCulture);
            }
        }
        
        internal static string IMPORT_DOCUMENT_ACTIVEX_CONTROL_NOT_YET_LOADED {
            get {
                return ResourceManager.GetString("IMPORT_DOCUMENT_ACTIVEX_CONTROL_NOT_YET_LOADED", resourceCulture);
            }
        }
        
        internal static string IMPORT_DOCUMENT_FORMATTER {
            get {
                return ResourceManager.GetString("IMPORT_DOCUMENT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string IMPORT_DOCUMENT_IN_RECORD_SERIES {
            get {
                return ResourceManager.GetString("IMPORT_DOCUMENT_IN_RECORD_SERIES", resourceCulture);
            }
        }
        
        internal static string IMPORT_DOCUMENTS {
            get {
                return ResourceManager.GetString("IMPORT_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string IMPORT_EMAIL {
            get {
                return ResourceManager.GetString("IMPORT_EMAIL", resourceCulture);
            }
        }
        
        internal static string IMPORT_ENTRY {
            get {
                return ResourceManager.GetString("IMPORT_ENTRY", resourceCulture);
            }
        }
        
        internal static string IMPORT_ERROR {
            get {
                return ResourceManager.GetString("IMPORT_ERROR", resourceCulture);
            }
        }
        
        internal static string IMPORT_ERROR_DESCRIPTION {
            get {
                return ResourceManager.GetString("IMPORT_ERROR_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string IMPORT_EXPORT_PICKER_PAGE_TITLE {
            get {
                return ResourceManager.GetString("IMPORT_EXPORT_PICKER_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string IMPORT_FAILED {
            get {
                return ResourceManager.GetString("IMPORT_FAILED", resourceCulture);
            }
        }
        
        internal static string IMPORT_FAILED_PROMPT {
            get {
                return ResourceManager.GetString("IMPORT_FAILED_PROMPT", resourceCulture);
            }
        }
        
        internal static string IMPORT_FAILED_TO_FIND_FILE_TIMEOUT {
            get {
                return ResourceManager.GetString("IMPORT_FAILED_TO_FIND_FILE_TIMEOUT", resourceCulture);
            }
        }
        
        internal static string IMPORT_FILE_CANCELLED_FORMATTER {
            get {
                return ResourceManager.GetString("IMPORT_FILE_CANCELLED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string IMPORT_FILE_FAILED_FORMATTER {
            get {
                return ResourceManager.GetString("IMPORT_FILE_FAILED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string IMPORT_FILE_SUCCEED_FORMATTER {
            get {
                return ResourceManager.GetString("IMPORT_FILE_SUCCEED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string IMPORT_FROM_EXISTING_FILE {
            get {
                return ResourceManager.GetString("IMPORT_FROM_EXISTING_FILE", resourceCulture);
            }
        }
        
        internal static string IMPORT_INVALID_VOLUME_SELECTED_ERROR {
            get {
                return ResourceManager.GetString("IMPORT_INVALID_VOLUME_SELECTED_ERROR", resourceCulture);
            }
        }
        
        internal static string IMPORT_INVALID_VOLUME_SELECTED_ERROR_FOLDER {
            get {
                return ResourceManager.GetString("IMPORT_INVALID_VOLUME_SELECTED_ERROR_FOLDER", resourceCulture);
            }
        }
    }
}
