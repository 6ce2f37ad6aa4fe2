namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string SCOPE_DOCUMENTSONLY_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_DOCUMENTSONLY_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_FOLDERS_DESC {
            get {
                return ResourceManager.GetString("SCOPE_FOLDERS_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_FOLDERS_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_FOLDERS_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_FOLDERSONLY_DESC {
            get {
                return ResourceManager.GetString("SCOPE_FOLDERSONLY_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_FOLDERSONLY_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_FOLDERSONLY_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_IMMEDIATE_DESC {
            get {
                return ResourceManager.GetString("SCOPE_IMMEDIATE_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_IMMEDIATE_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_IMMEDIATE_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_IMMEDIATECHILDREN_DESC {
            get {
                return ResourceManager.GetString("SCOPE_IMMEDIATECHILDREN_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_IMMEDIATECHILDREN_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_IMMEDIATECHILDREN_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_IMMEDIATEDOCUMENTS_DESC {
            get {
                return ResourceManager.GetString("SCOPE_IMMEDIATEDOCUMENTS_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_IMMEDIATEDOCUMENTS_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_IMMEDIATEDOCUMENTS_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_NONE_DESC {
            get {
                return ResourceManager.GetString("SCOPE_NONE_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_NONE_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_NONE_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_NOTTHISENTRY_DESC {
            get {
                return ResourceManager.GetString("SCOPE_NOTTHISENTRY_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_NOTTHISENTRY_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_NOTTHISENTRY_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_SELECTION {
            get {
                return ResourceManager.GetString("SCOPE_SELECTION", resourceCulture);
            }
        }
        
        internal static string SCOPE_THISENTRY_DESC {
            get {
                return ResourceManager.GetString("SCOPE_THISENTRY_DESC", resourceCulture);
            }
        }
        
        internal static string SCOPE_THISENTRY_LONG_DESC {
            get {
                return ResourceManager.GetString("SCOPE_THISENTRY_LONG_DESC", resourceCulture);
            }
        }
        
        internal static string SCROLLING {
            get {
                return ResourceManager.GetString("SCROLLING", resourceCulture);
            }
        }
        
        internal static string SEARCH {
            get {
                return ResourceManager.GetString("SEARCH", resourceCulture);
            }
        }
        
        internal static string SEARCH_ALLCAPS {
            get {
                return ResourceManager.GetString("SEARCH_ALLCAPS", resourceCulture);
            }
        }
        
        internal static string SEARCH_ANNOTATION_TEXT_PROMPT_FRAGMENT {
            get {
                return ResourceManager.GetString("SEARCH_ANNOTATION_TEXT_PROMPT_FRAGMENT", resourceCulture);
            }
        }
        
        internal static string SEARCH_ANNOTATIONS {
            get {
                return ResourceManager.GetString("SEARCH_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string SEARCH_BPS {
            get {
                return ResourceManager.GetString("SEARCH_BPS", resourceCulture);
            }
        }
        
        internal static string SEARCH_BUILDER {
            get {
                return ResourceManager.GetString("SEARCH_BUILDER", resourceCulture);
            }
        }
        
        internal static string SEARCH_CURRENT_FOLDER_PROMPT {
            get {
                return ResourceManager.GetString("SEARCH_CURRENT_FOLDER_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEARCH_CURRENT_LOCATIONS {
            get {
                return ResourceManager.GetString("SEARCH_CURRENT_LOCATIONS", resourceCulture);
            }
        }
        
        internal static string SEARCH_CUSTOMIZE_QUICK_SEARCH {
            get {
                return ResourceManager.GetString("SEARCH_CUSTOMIZE_QUICK_SEARCH", resourceCulture);
            }
        }
        
        internal static string SEARCH_CUTOFF_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("SEARCH_CUTOFF_INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string SEARCH_DOCUMENT {
            get {
                return ResourceManager.GetString("SEARCH_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string SEARCH_DOCUMENT_EXPAND {
            get {
                return ResourceManager.GetString("SEARCH_DOCUMENT_EXPAND", resourceCulture);
            }
        }
        
        internal static string SEARCH_DOCUMENT_TEXT_PROMPT_FRAGMENT {
            get {
                return ResourceManager.GetString("SEARCH_DOCUMENT_TEXT_PROMPT_FRAGMENT", resourceCulture);
            }
        }
        
        internal static string SEARCH_ENTRY_NAMES {
            get {
                return ResourceManager.GetString("SEARCH_ENTRY_NAMES", resourceCulture);
            }
        }
        
        internal static string SEARCH_ENTRY_NAMES_PROMPT_FRAGMENT {
            get {
                return ResourceManager.GetString("SEARCH_ENTRY_NAMES_PROMPT_FRAGMENT", resourceCulture);
            }
        }
        
        internal static string SEARCH_EVENTS {
            get {
                return ResourceManager.GetString("SEARCH_EVENTS", resourceCulture);
            }
        }
        
        internal static string SEARCH_EXTENSIONS {
            get {
                return ResourceManager.GetString("SEARCH_EXTENSIONS", resourceCulture);
            }
        }
        
        internal static string SEARCH_FIELD_PROMPT {
            get {
                return ResourceManager.GetString("SEARCH_FIELD_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEARCH_FIELDS {
            get {
                return ResourceManager.GetString("SEARCH_FIELDS", resourceCulture);
            }
        }
        
        internal static string SEARCH_FIELDS_PROMPT_FRAGMENT {
            get {
                return ResourceManager.GetString("SEARCH_FIELDS_PROMPT_FRAGMENT", resourceCulture);
            }
        }
        
        internal static string SEARCH_FILTERS {
            get {
                return ResourceManager.GetString("SEARCH_FILTERS", resourceCulture);
            }
        }
        
        internal static string SEARCH_FOR_RECORD_SERIES_CODE {
            get {
                return ResourceManager.GetString("SEARCH_FOR_RECORD_SERIES_CODE", resourceCulture);
            }
        }
        
        internal static string SEARCH_FOR_TRUSTEES {
            get {
                return ResourceManager.GetString("SEARCH_FOR_TRUSTEES", resourceCulture);
            }
        }
        
        internal static string SEARCH_HIT_HIGHLIGHT {
            get {
                return ResourceManager.GetString("SEARCH_HIT_HIGHLIGHT", resourceCulture);
            }
        }
        
        internal static string SEARCH_IN_DOCUMENT {
            get {
                return ResourceManager.GetString("SEARCH_IN_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string SEARCH_IN_FREEZE_REASONS_PLACEHOLDER {
            get {
                return ResourceManager.GetString("SEARCH_IN_FREEZE_REASONS_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string SEARCH_IN_FREEZE_REASONS_PROMPT {
            get {
                return ResourceManager.GetString("SEARCH_IN_FREEZE_REASONS_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEARCH_INPUT {
            get {
                return ResourceManager.GetString("SEARCH_INPUT", resourceCulture);
            }
        }
        
        internal static string SEARCH_JOURNAL {
            get {
                return ResourceManager.GetString("SEARCH_JOURNAL", resourceCulture);
            }
        }
        
        internal static string SEARCH_LINK_GROUP_COMMENTS {
            get {
                return ResourceManager.GetString("SEARCH_LINK_GROUP_COMMENTS", resourceCulture);
            }
        }
        
        internal static string SEARCH_MODIFIER_COMMENTS_CHANGES {
            get {
                return ResourceManager.GetString("SEARCH_MODIFIER_COMMENTS_CHANGES", resourceCulture);
            }
        }
        
        internal static string SEARCH_NAME_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("SEARCH_NAME_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string SEARCH_NAME_EXISTS {
            get {
                return ResourceManager.GetString("SEARCH_NAME_EXISTS", resourceCulture);
            }
        }
        
        internal static string SEARCH_ON {
            get {
                return ResourceManager.GetString("SEARCH_ON", resourceCulture);
            }
        }
        
        internal static string SEARCH_OPTIONS {
            get {
                return ResourceManager.GetString("SEARCH_OPTIONS", resourceCulture);
            }
        }
        
        internal static string SEARCH_OPTIONS_EXPAND {
            get {
                return ResourceManager.GetString("SEARCH_OPTIONS_EXPAND", resourceCulture);
            }
        }
        
        internal static string SEARCH_PROMPT_ELLIPSIS_FRAGMENT {
            get {
                return ResourceManager.GetString("SEARCH_PROMPT_ELLIPSIS_FRAGMENT", resourceCulture);
            }
        }
        
        internal static string SEARCH_QUERY {
            get {
                return ResourceManager.GetString("SEARCH_QUERY", resourceCulture);
            }
        }
        
        internal static string SEARCH_RECORDS_ONLY {
            get {
                return ResourceManager.GetString("SEARCH_RECORDS_ONLY", resourceCulture);
            }
        }
        
        internal static string SEARCH_RELATIONSHIPS {
            get {
                return ResourceManager.GetString("SEARCH_RELATIONSHIPS", resourceCulture);
            }
        }
        
        internal static string SEARCH_REPOSITORY_PROMPT {
            get {
                return ResourceManager.GetString("SEARCH_REPOSITORY_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("SEARCH_RESULTS", resourceCulture);
            }
        }
        
        internal static string SEARCH_RESULTS_CANCELLED {
            get {
                return ResourceManager.GetString("SEARCH_RESULTS_CANCELLED", resourceCulture);
            }
        }
        
        internal static string SEARCH_RESULTS_DASH_OBNEVIO_WEB_ACCESS {
            get {
                return ResourceManager.GetString("SEARCH_RESULTS_DASH_OBNEVIO_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string SEARCH_RESULTS_HIDE {
            get {
                return ResourceManager.GetString("SEARCH_RESULTS_HIDE", resourceCulture);
            }
        }
        
        internal static string SEARCH_RESULTS_LIMITED {
            get {
                return ResourceManager.GetString("SEARCH_RESULTS_LIMITED", resourceCulture);
            }
        }
        
        internal static string SEARCH_RESULTS_SHOW {
            get {
                return ResourceManager.GetString("SEARCH_RESULTS_SHOW", resourceCulture);
            }
        }
        
        internal static string SEARCH_RETENTION_SCHEDULES {
            get {
                return ResourceManager.GetString("SEARCH_RETENTION_SCHEDULES", resourceCulture);
            }
        }
        
        internal static string SEARCH_SAVED_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("SEARCH_SAVED_SUCCESSFULLY", resourceCulture);
            }
        }
        
        internal static string SEARCH_SIGNERS {
            get {
                return ResourceManager.GetString("SEARCH_SIGNERS", resourceCulture);
            }
        }
        
        internal static string SEARCH_STAMPS {
            get {
                return ResourceManager.GetString("SEARCH_STAMPS", resourceCulture);
            }
        }
        
        internal static string SEARCH_STRING_MAY_NOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("SEARCH_STRING_MAY_NOT_BE_EMPTY", resourceCulture);
            }
        }
        
        internal static string SEARCH_SUBFOLDERS {
            get {
                return ResourceManager.GetString("SEARCH_SUBFOLDERS", resourceCulture);
            }
        }
        
        internal static string SEARCH_SUMMARY {
            get {
                return ResourceManager.GetString("SEARCH_SUMMARY", resourceCulture);
            }
        }
        
        internal static string SEARCH_SYNTAX {
            get {
                return ResourceManager.GetString("SEARCH_SYNTAX", resourceCulture);
            }
        }
        
        internal static string SEARCH_SYNTAX_COPIED {
            get {
                return ResourceManager.GetString("SEARCH_SYNTAX_COPIED", resourceCulture);
            }
        }
        
        internal static string SEARCH_SYNTAX_PLACEHOLDER {
            get {
                return ResourceManager.GetString("SEARCH_SYNTAX_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string SEARCH_SYNTAX_SEARCH {
            get {
                return ResourceManager.GetString("SEARCH_SYNTAX_SEARCH", resourceCulture);
            }
        }
        
        internal static string SEARCH_TAGS {
            get {
                return ResourceManager.GetString("SEARCH_TAGS", resourceCulture);
            }
        }
        
        internal static string SEARCH_TEMPLATES_PROMPT {
            get {
                return ResourceManager.GetString("SEARCH_TEMPLATES_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEARCH_TERMS_PROMPT {
            get {
                return ResourceManager.GetString("SEARCH_TERMS_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEARCH_TEXT {
            get {
                return ResourceManager.GetString("SEARCH_TEXT", resourceCulture);
            }
        }
        
        internal static string SEARCH_TYPES {
            get {
                return ResourceManager.GetString("SEARCH_TYPES", resourceCulture);
            }
        }
        
        internal static string SEARCH_VOLUMES {
            get {
                return ResourceManager.GetString("SEARCH_VOLUMES", resourceCulture);
            }
        }
        
        internal static string SEARCH_WAS_NOT_FOUND {
            get {
                return ResourceManager.GetString("SEARCH_WAS_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string SEARCH_WAS_NOT_FOUND_RERUN_SEARCH {
            get {
                return ResourceManager.GetString("SEARCH_WAS_NOT_FOUND_RERUN_SEARCH", resourceCulture);
            }
        }
        
        internal static string SEARCH_WEB_ACCESS {
            get {
                return ResourceManager.GetString("SEARCH_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string SEARCH_WITHIN {
            get {
                return ResourceManager.GetString("SEARCH_WITHIN", resourceCulture);
            }
        }
        
        internal static string SEARCH_WITHIN_ENTIRE_REPOSITORY {
            get {
                return ResourceManager.GetString("SEARCH_WITHIN_ENTIRE_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string SEARCH_WITHIN_PROMPT {
            get {
                return ResourceManager.GetString("SEARCH_WITHIN_PROMPT", resourceCulture);
            }
        }
        
        internal static string SEARCH_WITHIN_RECORD_SERIES_DESCRIPTIONS {
            get {
                return ResourceManager.GetString("SEARCH_WITHIN_RECORD_SERIES_DESCRIPTIONS", resourceCulture);
            }
        }
        
        internal static string SEARCH_WITHIN_RESULTS {
            get {
                return ResourceManager.GetString("SEARCH_WITHIN_RESULTS", resourceCulture);
            }
        }
        
        internal static string SEARCHING_EXPAND {
            get {
                return ResourceManager.GetString("SEARCHING_EXPAND", resourceCulture);
            }
        }
        
        internal static string SEARCHTERM_TOKEN_UNUSED_WARNING {
            get {
                return ResourceManager.GetString("SEARCHTERM_TOKEN_UNUSED_WARNING", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_BP_STATUS {
            get {
                return ResourceManager.GetString("SEARCHTYPE_BP_STATUS", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_TAGS {
            get {
                return ResourceManager.GetString("SEARCHTYPE_TAGS", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_TAGS_BY_COMMENT {
            get {
                return ResourceManager.GetString("SEARCHTYPE_TAGS_BY_COMMENT", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_TAGS_BY_TAGS {
            get {
                return ResourceManager.GetString("SEARCHTYPE_TAGS_BY_TAGS", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_VERSIONS {
            get {
                return ResourceManager.GetString("SEARCHTYPE_VERSIONS", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_VERSIONS_BY_COMMENT {
            get {
                return ResourceManager.GetString("SEARCHTYPE_VERSIONS_BY_COMMENT", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_VERSIONS_BY_CREATED_DATE {
            get {
                return ResourceManager.GetString("SEARCHTYPE_VERSIONS_BY_CREATED_DATE", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_VERSIONS_BY_LABEL {
            get {
                return ResourceManager.GetString("SEARCHTYPE_VERSIONS_BY_LABEL", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_VERSIONS_BY_MODIFIED_USER {
            get {
                return ResourceManager.GetString("SEARCHTYPE_VERSIONS_BY_MODIFIED_USER", resourceCulture);
            }
        }
        
        internal static string SEARCHTYPE_VERSIONS_PREFIX {
            get {
                return ResourceManager.GetString("SEARCHTYPE_VERSIONS_PREFIX", resourceCulture);
            }
        }
        
        internal static string SECOND_PLURAL {
            get {
                return ResourceManager.GetString("SECOND_PLURAL", resourceCulture);
            }
        }
        
        internal static string SECOND_SINGULAR {
            get {
                return ResourceManager.GetString("SECOND_SINGULAR", resourceCulture);
            }
        }
        
        internal static string SECURE_SHARE {
            get {
                return ResourceManager.GetString("SECURE_SHARE", resourceCulture);
            }
        }
        
        internal static string SECURE_SHARE_EMPTY_DOC {
            get {
                return ResourceManager.GetString("SECURE_SHARE_EMPTY_DOC", resourceCulture);
            }
        }
        
        internal static string SECURE_VOLUME_IMAGE {
            get {
                return ResourceManager.GetString("SECURE_VOLUME_IMAGE", resourceCulture);
            }
        }
        
        internal static string SECURITY {
            get {
                return ResourceManager.GetString("SECURITY", resourceCulture);
            }
        }
        
        internal static string SECURITY_FEATURE {
            get {
                return ResourceManager.GetString("SECURITY_FEATURE", resourceCulture);
            }
        }
        
        internal static string SECURITY_OPERATIONS_HEADER {
            get {
                return ResourceManager.GetString("SECURITY_OPERATIONS_HEADER", resourceCulture);
            }
        }
        
        internal static string SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER {
            get {
                return ResourceManager.GetString("SECURITY_REPORT_NAME_TIMESTAMP_FORMATTER", resourceCulture);
            }
        }
        
        internal static string SECURITY_REPORT_PROMPT {
            get {
                return ResourceManager.GetString("SECURITY_REPORT_PROMPT", resourceCulture);
            }
        }
        
        internal static string SECURITY_TAG {
            get {
                return ResourceManager.GetString("SECURITY_TAG", resourceCulture);
            }
        }
        
        internal static string SECURITY_UPDATED {
            get {
                return ResourceManager.GetString("SECURITY_UPDATED", resourceCulture);
            }
        }
        
        internal static string SEE_TEMPLATE_INFO {
            get {
                return ResourceManager.GetString("SEE_TEMPLATE_INFO", resourceCulture);
            }
        }
        
        internal static string SELECT {
            get {
                return ResourceManager.GetString("SELECT", resourceCulture);
            }
        }
        
        internal static string SELECT_A_COLOR_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_A_COLOR_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_A_COLUMN_PROFILE {
            get {
                return ResourceManager.GetString("SELECT_A_COLUMN_PROFILE", resourceCulture);
            }
        }
        
        internal static string SELECT_A_FILE {
            get {
                return ResourceManager.GetString("SELECT_A_FILE", resourceCulture);
            }
        }
        
        internal static string SELECT_A_FOLDER {
            get {
                return ResourceManager.GetString("SELECT_A_FOLDER", resourceCulture);
            }
        }
        
        internal static string SELECT_A_FOLDER_TO_SEARCH {
            get {
                return ResourceManager.GetString("SELECT_A_FOLDER_TO_SEARCH", resourceCulture);
            }
        }
        
        internal static string SELECT_A_LOGIN_DOMAIN {
            get {
                return ResourceManager.GetString("SELECT_A_LOGIN_DOMAIN", resourceCulture);
            }
        }
        
        internal static string SELECT_A_REASON_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_A_REASON_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_A_RIGHT_ABOVE_TO_VIEW_DETAILED_INHERITANCE {
            get {
                return ResourceManager.GetString("SELECT_A_RIGHT_ABOVE_TO_VIEW_DETAILED_INHERITANCE", resourceCulture);
            }
        }
        
        internal static string SELECT_A_RIGHT_TO_VIEW_WHY {
            get {
                return ResourceManager.GetString("SELECT_A_RIGHT_TO_VIEW_WHY", resourceCulture);
            }
        }
        
        internal static string SELECT_A_TRUSTEE {
            get {
                return ResourceManager.GetString("SELECT_A_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string SELECT_A_WATERMARK_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_A_WATERMARK_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_A_WATERMARK_TITLE {
            get {
                return ResourceManager.GetString("SELECT_A_WATERMARK_TITLE", resourceCulture);
            }
        }
        
        internal static string SELECT_ACTIONS {
            get {
                return ResourceManager.GetString("SELECT_ACTIONS", resourceCulture);
            }
        }
        
        internal static string SELECT_ALL {
            get {
                return ResourceManager.GetString("SELECT_ALL", resourceCulture);
            }
        }
        
        internal static string SELECT_ALL_MORE_THAN_200 {
            get {
                return ResourceManager.GetString("SELECT_ALL_MORE_THAN_200", resourceCulture);
            }
        }
        
        internal static string SELECT_AN_ENTRY {
            get {
                return ResourceManager.GetString("SELECT_AN_ENTRY", resourceCulture);
            }
        }
        
        internal static string SELECT_ANOTHER_TRUSTEE {
            get {
                return ResourceManager.GetString("SELECT_ANOTHER_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string SELECT_ASSOCIATED_EFILE {
            get {
                return ResourceManager.GetString("SELECT_ASSOCIATED_EFILE", resourceCulture);
            }
        }
        
        internal static string SELECT_CUTOFF_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("SELECT_CUTOFF_INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string SELECT_DEFAULT_EDOC_OPEN_BEHAVIOR {
            get {
                return ResourceManager.GetString("SELECT_DEFAULT_EDOC_OPEN_BEHAVIOR", resourceCulture);
            }
        }
        
        internal static string SELECT_DOCUMENT_TO_CHECK_IN_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_DOCUMENT_TO_CHECK_IN_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_ENTRIES {
            get {
                return ResourceManager.GetString("SELECT_ENTRIES", resourceCulture);
            }
        }
        
        internal static string SELECT_EVENTS {
            get {
                return ResourceManager.GetString("SELECT_EVENTS", resourceCulture);
            }
        }
        
        internal static string SELECT_EXTENSIONS {
            get {
                return ResourceManager.GetString("SELECT_EXTENSIONS", resourceCulture);
            }
        }
        
        internal static string SELECT_FILE_EXTENSIONS {
            get {
                return ResourceManager.GetString("SELECT_FILE_EXTENSIONS", resourceCulture);
            }
        }
        
        internal static string SELECT_FILE_TO_UPLOAD {
            get {
                return ResourceManager.GetString("SELECT_FILE_TO_UPLOAD", resourceCulture);
            }
        }
        
        internal static string SELECT_FILE_UPLOAD_OTHER {
            get {
                return ResourceManager.GetString("SELECT_FILE_UPLOAD_OTHER", resourceCulture);
            }
        }
        
        internal static string SELECT_FILE_UPLOAD_WEB_APPS {
            get {
                return ResourceManager.GetString("SELECT_FILE_UPLOAD_WEB_APPS", resourceCulture);
            }
        }
        
        internal static string SELECT_FILES_TO_UPLOAD {
            get {
                return ResourceManager.GetString("SELECT_FILES_TO_UPLOAD", resourceCulture);
            }
        }
        
        internal static string SELECT_FILTER {
            get {
                return ResourceManager.GetString("SELECT_FILTER", resourceCulture);
            }
        }
        
        internal static string SELECT_FREEZES_TO_REMOVE_MULTIPLE_ENTRIES {
            get {
                return ResourceManager.GetString("SELECT_FREEZES_TO_REMOVE_MULTIPLE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string SELECT_FREEZES_TO_REMOVE_SINGLE_ENTRY {
            get {
                return ResourceManager.GetString("SELECT_FREEZES_TO_REMOVE_SINGLE_ENTRY", resourceCulture);
            }
        }
        
        internal static string SELECT_IMAGE {
            get {
                return ResourceManager.GetString("SELECT_IMAGE", resourceCulture);
            }
        }
        
        internal static string SELECT_IMAGE_FILE_512KB_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_IMAGE_FILE_512KB_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_LARGE_AMOUNT_OF_ENTRIES_WARNING {
            get {
                return ResourceManager.GetString("SELECT_LARGE_AMOUNT_OF_ENTRIES_WARNING", resourceCulture);
            }
        }
        
        internal static string SELECT_LISTING_STYLE {
            get {
                return ResourceManager.GetString("SELECT_LISTING_STYLE", resourceCulture);
            }
        }
        
        internal static string SELECT_LOG_LEVEL {
            get {
                return ResourceManager.GetString("SELECT_LOG_LEVEL", resourceCulture);
            }
        }
        
        internal static string SELECT_MATCHED_TEMPLATE {
            get {
                return ResourceManager.GetString("SELECT_MATCHED_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string SELECT_ONE_OR_MORE_EVENT_TYPES_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_ONE_OR_MORE_EVENT_TYPES_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_ONE_OR_MORE_LOCATIONS_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_ONE_OR_MORE_LOCATIONS_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_PAGES_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_PAGES_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_PAGES_TO_EXPORT_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_PAGES_TO_EXPORT_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_REPO_WX_SUPPORT {
            get {
                return ResourceManager.GetString("SELECT_REPO_WX_SUPPORT", resourceCulture);
            }
        }
        
        internal static string SELECT_REPORT_TYPE_TITLE {
            get {
                return ResourceManager.GetString("SELECT_REPORT_TYPE_TITLE", resourceCulture);
            }
        }
        
        internal static string SELECT_SAVED_SEARCHES {
            get {
                return ResourceManager.GetString("SELECT_SAVED_SEARCHES", resourceCulture);
            }
        }
        
        internal static string SELECT_SEARCH_TO_LOAD {
            get {
                return ResourceManager.GetString("SELECT_SEARCH_TO_LOAD", resourceCulture);
            }
        }
        
        internal static string SELECT_SIGNERS {
            get {
                return ResourceManager.GetString("SELECT_SIGNERS", resourceCulture);
            }
        }
        
        internal static string SELECT_STAMP {
            get {
                return ResourceManager.GetString("SELECT_STAMP", resourceCulture);
            }
        }
        
        internal static string SELECT_STAMP_COLOR_FROM {
            get {
                return ResourceManager.GetString("SELECT_STAMP_COLOR_FROM", resourceCulture);
            }
        }
        
        internal static string SELECT_STAMP_DROPDOWN_DEFAULT {
            get {
                return ResourceManager.GetString("SELECT_STAMP_DROPDOWN_DEFAULT", resourceCulture);
            }
        }
        
        internal static string SELECT_STAMP_FILE_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_STAMP_FILE_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_STAMP_FROM {
            get {
                return ResourceManager.GetString("SELECT_STAMP_FROM", resourceCulture);
            }
        }
        
        internal static string SELECT_STAMP_SEE_PREVIEW {
            get {
                return ResourceManager.GetString("SELECT_STAMP_SEE_PREVIEW", resourceCulture);
            }
        }
        
        internal static string SELECT_TEMPLATE_TITLE {
            get {
                return ResourceManager.GetString("SELECT_TEMPLATE_TITLE", resourceCulture);
            }
        }
        
        internal static string SELECT_THE_FIELD_DELIMITER_CHARACTER_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_THE_FIELD_DELIMITER_CHARACTER_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_THE_REPORT_FORMAT_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_THE_REPORT_FORMAT_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_VISIBLE_REPOSITORIES {
            get {
                return ResourceManager.GetString("SELECT_VISIBLE_REPOSITORIES", resourceCulture);
            }
        }
    }
}
