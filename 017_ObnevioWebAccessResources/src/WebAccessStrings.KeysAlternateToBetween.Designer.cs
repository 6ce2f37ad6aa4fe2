namespace Obnevio.WebAccess.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class WebAccessStrings {
        
        internal static string ALTERNATE_EVENT_DATE {
            get {
                return ResourceManager.GetString("ALTERNATE_EVENT_DATE", resourceCulture);
            }
        }
        
        internal static string ALTERNATE_NAME {
            get {
                return ResourceManager.GetString("ALTERNATE_NAME", resourceCulture);
            }
        }
        
        internal static string ALTERNATE_RETENTION {
            get {
                return ResourceManager.GetString("ALTERNATE_RETENTION", resourceCulture);
            }
        }
        
        internal static string ALTERNATE_RETENTION_MSG {
            get {
                return ResourceManager.GetString("ALTERNATE_RETENTION_MSG", resourceCulture);
            }
        }
        
        internal static string ALTERNATE_RETENTION_MSG_IND_REC {
            get {
                return ResourceManager.GetString("ALTERNATE_RETENTION_MSG_IND_REC", resourceCulture);
            }
        }
        
        internal static string ALTERNATE_RETENTION_SCHEDULE {
            get {
                return ResourceManager.GetString("ALTERNATE_RETENTION_SCHEDULE", resourceCulture);
            }
        }
        
        internal static string ALTERNATE_RETENTION_SCHEDULE_EVENT {
            get {
                return ResourceManager.GetString("ALTERNATE_RETENTION_SCHEDULE_EVENT", resourceCulture);
            }
        }
        
        internal static string ALTERNATE_RETENTION_SET_DATE_MSG {
            get {
                return ResourceManager.GetString("ALTERNATE_RETENTION_SET_DATE_MSG", resourceCulture);
            }
        }
        
        internal static string ALWAYS_DOWNLOAD {
            get {
                return ResourceManager.GetString("ALWAYS_DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string ALWAYS_SHOW_IMPORT_DIALOG {
            get {
                return ResourceManager.GetString("ALWAYS_SHOW_IMPORT_DIALOG", resourceCulture);
            }
        }
        
        internal static string AN_ERROR_OCCURED {
            get {
                return ResourceManager.GetString("AN_ERROR_OCCURED", resourceCulture);
            }
        }
        
        internal static string AN_ERROR_OCCURED_PROMPT {
            get {
                return ResourceManager.GetString("AN_ERROR_OCCURED_PROMPT", resourceCulture);
            }
        }
        
        internal static string AN_OBJECT_WITH_THE_NAME {
            get {
                return ResourceManager.GetString("AN_OBJECT_WITH_THE_NAME", resourceCulture);
            }
        }
        
        internal static string AND {
            get {
                return ResourceManager.GetString("AND", resourceCulture);
            }
        }
        
        internal static string AND_DOCUMENTS_FORMATTER {
            get {
                return ResourceManager.GetString("AND_DOCUMENTS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string AND_LOWERCASE {
            get {
                return ResourceManager.GetString("AND_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string ANN_TYPE_NORMAL {
            get {
                return ResourceManager.GetString("ANN_TYPE_NORMAL", resourceCulture);
            }
        }
        
        internal static string ANN_TYPE_PRIVATE {
            get {
                return ResourceManager.GetString("ANN_TYPE_PRIVATE", resourceCulture);
            }
        }
        
        internal static string ANN_TYPE_PROTECTED {
            get {
                return ResourceManager.GetString("ANN_TYPE_PROTECTED", resourceCulture);
            }
        }
        
        internal static string ANNOTATE {
            get {
                return ResourceManager.GetString("ANNOTATE", resourceCulture);
            }
        }
        
        internal static string ANNOTATION {
            get {
                return ResourceManager.GetString("ANNOTATION", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_ACTION_READ_ONLY_VOLUME_ERROR {
            get {
                return ResourceManager.GetString("ANNOTATION_ACTION_READ_ONLY_VOLUME_ERROR", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_CHANGES_MUST_BE_SAVED_BEFORE_EDIT_TEXT {
            get {
                return ResourceManager.GetString("ANNOTATION_CHANGES_MUST_BE_SAVED_BEFORE_EDIT_TEXT", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_COMMENT {
            get {
                return ResourceManager.GetString("ANNOTATION_COMMENT", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_DEFAULT_STYLE {
            get {
                return ResourceManager.GetString("ANNOTATION_DEFAULT_STYLE", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_MODIFIED_BY_CREATOR_ONLY {
            get {
                return ResourceManager.GetString("ANNOTATION_MODIFIED_BY_CREATOR_ONLY", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_MOVED {
            get {
                return ResourceManager.GetString("ANNOTATION_MOVED", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_PROPERTIES_TITLE {
            get {
                return ResourceManager.GetString("ANNOTATION_PROPERTIES_TITLE", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_PROPERTIES_TITLE_MULTISELECT {
            get {
                return ResourceManager.GetString("ANNOTATION_PROPERTIES_TITLE_MULTISELECT", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_REASON_EXPLAINATION_TEXT {
            get {
                return ResourceManager.GetString("ANNOTATION_REASON_EXPLAINATION_TEXT", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_SEARCH {
            get {
                return ResourceManager.GetString("ANNOTATION_SEARCH", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_TEXT {
            get {
                return ResourceManager.GetString("ANNOTATION_TEXT", resourceCulture);
            }
        }
        
        internal static string ANNOTATION_VISIBLE_TO_CREATOR_ONLY {
            get {
                return ResourceManager.GetString("ANNOTATION_VISIBLE_TO_CREATOR_ONLY", resourceCulture);
            }
        }
        
        internal static string ANNOTATIONS {
            get {
                return ResourceManager.GetString("ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string ANNOTATIONS_MOVED {
            get {
                return ResourceManager.GetString("ANNOTATIONS_MOVED", resourceCulture);
            }
        }
        
        internal static string ANNOTATIONS_SHORTCUTS {
            get {
                return ResourceManager.GetString("ANNOTATIONS_SHORTCUTS", resourceCulture);
            }
        }
        
        internal static string ANNOTATIONS_TOOLBAR_HIDDEN {
            get {
                return ResourceManager.GetString("ANNOTATIONS_TOOLBAR_HIDDEN", resourceCulture);
            }
        }
        
        internal static string ANY {
            get {
                return ResourceManager.GetString("ANY", resourceCulture);
            }
        }
        
        internal static string ANY_FIELD {
            get {
                return ResourceManager.GetString("ANY_FIELD", resourceCulture);
            }
        }
        
        internal static string ANY_LOCATION {
            get {
                return ResourceManager.GetString("ANY_LOCATION", resourceCulture);
            }
        }
        
        internal static string ANY_OF_THESE {
            get {
                return ResourceManager.GetString("ANY_OF_THESE", resourceCulture);
            }
        }
        
        internal static string ANYONE {
            get {
                return ResourceManager.GetString("ANYONE", resourceCulture);
            }
        }
        
        internal static string ANYTIME {
            get {
                return ResourceManager.GetString("ANYTIME", resourceCulture);
            }
        }
        
        internal static string ANYTIME_LOWERCASE {
            get {
                return ResourceManager.GetString("ANYTIME_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string ANYTIME_TITLE {
            get {
                return ResourceManager.GetString("ANYTIME_TITLE", resourceCulture);
            }
        }
        
        internal static string APP_KEY {
            get {
                return ResourceManager.GetString("APP_KEY", resourceCulture);
            }
        }
        
        internal static string APPEARANCE {
            get {
                return ResourceManager.GetString("APPEARANCE", resourceCulture);
            }
        }
        
        internal static string APPLICATION_ID {
            get {
                return ResourceManager.GetString("APPLICATION_ID", resourceCulture);
            }
        }
        
        internal static string APPLICATIONS {
            get {
                return ResourceManager.GetString("APPLICATIONS", resourceCulture);
            }
        }
        
        internal static string APPLY {
            get {
                return ResourceManager.GetString("APPLY", resourceCulture);
            }
        }
        
        internal static string APPLY_CHANGES {
            get {
                return ResourceManager.GetString("APPLY_CHANGES", resourceCulture);
            }
        }
        
        internal static string APPLY_CHANGES_TITLE {
            get {
                return ResourceManager.GetString("APPLY_CHANGES_TITLE", resourceCulture);
            }
        }
        
        internal static string APPLY_COLUMN_PROFILE {
            get {
                return ResourceManager.GetString("APPLY_COLUMN_PROFILE", resourceCulture);
            }
        }
        
        internal static string APPLY_LOCATION_DESCRIPTION_TO_ALL {
            get {
                return ResourceManager.GetString("APPLY_LOCATION_DESCRIPTION_TO_ALL", resourceCulture);
            }
        }
        
        internal static string APPLY_LOCATION_TO_ALL {
            get {
                return ResourceManager.GetString("APPLY_LOCATION_TO_ALL", resourceCulture);
            }
        }
        
        internal static string APPLY_LOCATION_TO_ONE_OR_ALL {
            get {
                return ResourceManager.GetString("APPLY_LOCATION_TO_ONE_OR_ALL", resourceCulture);
            }
        }
        
        internal static string APPLY_METADATA_TO_ATTACHMENTS {
            get {
                return ResourceManager.GetString("APPLY_METADATA_TO_ATTACHMENTS", resourceCulture);
            }
        }
        
        internal static string APPLY_PROFILE_ON_IMPORT {
            get {
                return ResourceManager.GetString("APPLY_PROFILE_ON_IMPORT", resourceCulture);
            }
        }
        
        internal static string APPLY_PROFILE_TO_PAGES {
            get {
                return ResourceManager.GetString("APPLY_PROFILE_TO_PAGES", resourceCulture);
            }
        }
        
        internal static string APPLY_STAMP {
            get {
                return ResourceManager.GetString("APPLY_STAMP", resourceCulture);
            }
        }
        
        internal static string APPLY_TAG_TO_ALL {
            get {
                return ResourceManager.GetString("APPLY_TAG_TO_ALL", resourceCulture);
            }
        }
        
        internal static string APPLY_TAG_TO_ALL_PROMPT {
            get {
                return ResourceManager.GetString("APPLY_TAG_TO_ALL_PROMPT", resourceCulture);
            }
        }
        
        internal static string APPLY_TO {
            get {
                return ResourceManager.GetString("APPLY_TO", resourceCulture);
            }
        }
        
        internal static string APPLY_TO_ALL {
            get {
                return ResourceManager.GetString("APPLY_TO_ALL", resourceCulture);
            }
        }
        
        internal static string APPLY_TO_ALL_DOCUMENTS {
            get {
                return ResourceManager.GetString("APPLY_TO_ALL_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string APPLY_TO_ALL_SUBFOLDERS {
            get {
                return ResourceManager.GetString("APPLY_TO_ALL_SUBFOLDERS", resourceCulture);
            }
        }
        
        internal static string APPLY_TO_EXISTING_DOCUMENTS {
            get {
                return ResourceManager.GetString("APPLY_TO_EXISTING_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string APPLY_TO_GROUP {
            get {
                return ResourceManager.GetString("APPLY_TO_GROUP", resourceCulture);
            }
        }
        
        internal static string APPLY_TO_MYSELF {
            get {
                return ResourceManager.GetString("APPLY_TO_MYSELF", resourceCulture);
            }
        }
        
        internal static string APPLY_WATERMARKS_TO_ALL_DOCUMENTS {
            get {
                return ResourceManager.GetString("APPLY_WATERMARKS_TO_ALL_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string APPLY_WHEN_DOWNLOADING {
            get {
                return ResourceManager.GetString("APPLY_WHEN_DOWNLOADING", resourceCulture);
            }
        }
        
        internal static string APPLYANNOTATIONCHANGES_PROMPT_ANNOTATION_NOT_FOUND {
            get {
                return ResourceManager.GetString("APPLYANNOTATIONCHANGES_PROMPT_ANNOTATION_NOT_FOUND", resourceCulture);
            }
        }
        
        internal static string APRIL {
            get {
                return ResourceManager.GetString("APRIL", resourceCulture);
            }
        }
        
        internal static string AQUA {
            get {
                return ResourceManager.GetString("AQUA", resourceCulture);
            }
        }
        
        internal static string ARCGIS_CHOOSE_LAYERS {
            get {
                return ResourceManager.GetString("ARCGIS_CHOOSE_LAYERS", resourceCulture);
            }
        }
        
        internal static string ARCGIS_CHOOSE_MAP {
            get {
                return ResourceManager.GetString("ARCGIS_CHOOSE_MAP", resourceCulture);
            }
        }
        
        internal static string ARCGIS_LOGOUT {
            get {
                return ResourceManager.GetString("ARCGIS_LOGOUT", resourceCulture);
            }
        }
        
        internal static string ARCGIS_NO_LAYERS_DEFINED {
            get {
                return ResourceManager.GetString("ARCGIS_NO_LAYERS_DEFINED", resourceCulture);
            }
        }
        
        internal static string ARCGIS_ONLINE_GEOCODING {
            get {
                return ResourceManager.GetString("ARCGIS_ONLINE_GEOCODING", resourceCulture);
            }
        }
        
        internal static string ARCGIS_SIGN_IN {
            get {
                return ResourceManager.GetString("ARCGIS_SIGN_IN", resourceCulture);
            }
        }
        
        internal static string ARCGIS_SIGN_IN_TITLE {
            get {
                return ResourceManager.GetString("ARCGIS_SIGN_IN_TITLE", resourceCulture);
            }
        }
        
        internal static string ARCGIS_TOKEN_EXPIRED {
            get {
                return ResourceManager.GetString("ARCGIS_TOKEN_EXPIRED", resourceCulture);
            }
        }
        
        internal static string ARE_OF_TOTAL_SIZE {
            get {
                return ResourceManager.GetString("ARE_OF_TOTAL_SIZE", resourceCulture);
            }
        }
        
        internal static string ARROW {
            get {
                return ResourceManager.GetString("ARROW", resourceCulture);
            }
        }
        
        internal static string ASCENDING {
            get {
                return ResourceManager.GetString("ASCENDING", resourceCulture);
            }
        }
        
        internal static string ASSIGN_RIGHTS {
            get {
                return ResourceManager.GetString("ASSIGN_RIGHTS", resourceCulture);
            }
        }
        
        internal static string ASSIGNED {
            get {
                return ResourceManager.GetString("ASSIGNED", resourceCulture);
            }
        }
        
        internal static string ASSIGNED_RIGHTS_FOR {
            get {
                return ResourceManager.GetString("ASSIGNED_RIGHTS_FOR", resourceCulture);
            }
        }
        
        internal static string ASSIGNED_TAGS {
            get {
                return ResourceManager.GetString("ASSIGNED_TAGS", resourceCulture);
            }
        }
        
        internal static string ASSIGNED_TEMPLATE_COUNT {
            get {
                return ResourceManager.GetString("ASSIGNED_TEMPLATE_COUNT", resourceCulture);
            }
        }
        
        internal static string ASSIGNED_TEMPLATES {
            get {
                return ResourceManager.GetString("ASSIGNED_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string ASSIGNED_TO_PROMPT {
            get {
                return ResourceManager.GetString("ASSIGNED_TO_PROMPT", resourceCulture);
            }
        }
        
        internal static string ASSOCIATED_REPOSITORY {
            get {
                return ResourceManager.GetString("ASSOCIATED_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string AT_LEAST_ONE {
            get {
                return ResourceManager.GetString("AT_LEAST_ONE", resourceCulture);
            }
        }
        
        internal static string ATTACH_FILE_PROMPT {
            get {
                return ResourceManager.GetString("ATTACH_FILE_PROMPT", resourceCulture);
            }
        }
        
        internal static string ATTACHMENT {
            get {
                return ResourceManager.GetString("ATTACHMENT", resourceCulture);
            }
        }
        
        internal static string ATTACHMENT_PROPERTIES {
            get {
                return ResourceManager.GetString("ATTACHMENT_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string ATTACHMENTS {
            get {
                return ResourceManager.GetString("ATTACHMENTS", resourceCulture);
            }
        }
        
        internal static string ATTACHMENTSIZE_PROMPT {
            get {
                return ResourceManager.GetString("ATTACHMENTSIZE_PROMPT", resourceCulture);
            }
        }
        
        internal static string ATTEMPTING_TO_CUT_COPY_PASTE_BETWEEN_REPOSITORIES {
            get {
                return ResourceManager.GetString("ATTEMPTING_TO_CUT_COPY_PASTE_BETWEEN_REPOSITORIES", resourceCulture);
            }
        }
        
        internal static string ATTRIBUTES {
            get {
                return ResourceManager.GetString("ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string AUDIO_AND_VIDEO {
            get {
                return ResourceManager.GetString("AUDIO_AND_VIDEO", resourceCulture);
            }
        }
        
        internal static string AUDIT_ACCOUNT_DESC {
            get {
                return ResourceManager.GetString("AUDIT_ACCOUNT_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_ANNOTATION_DESC {
            get {
                return ResourceManager.GetString("AUDIT_ANNOTATION_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_AUDIT_CONFIGURATION_DESC {
            get {
                return ResourceManager.GetString("AUDIT_AUDIT_CONFIGURATION_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_CUSTOM_DESC {
            get {
                return ResourceManager.GetString("AUDIT_CUSTOM_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_DELETE_SECTION_PROMPT {
            get {
                return ResourceManager.GetString("AUDIT_DELETE_SECTION_PROMPT", resourceCulture);
            }
        }
        
        internal static string AUDIT_ENTRY_DESC {
            get {
                return ResourceManager.GetString("AUDIT_ENTRY_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_ENTRY_LISTING_DESC {
            get {
                return ResourceManager.GetString("AUDIT_ENTRY_LISTING_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_EXPORT_DESC {
            get {
                return ResourceManager.GetString("AUDIT_EXPORT_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_FAILURE_DESC {
            get {
                return ResourceManager.GetString("AUDIT_FAILURE_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_FILE_PLAN_DESC {
            get {
                return ResourceManager.GetString("AUDIT_FILE_PLAN_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_MASK {
            get {
                return ResourceManager.GetString("AUDIT_MASK", resourceCulture);
            }
        }
        
        internal static string AUDIT_MASK_FORMATTER {
            get {
                return ResourceManager.GetString("AUDIT_MASK_FORMATTER", resourceCulture);
            }
        }
        
        internal static string AUDIT_METADATA_DESC {
            get {
                return ResourceManager.GetString("AUDIT_METADATA_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_PAGE_DESC {
            get {
                return ResourceManager.GetString("AUDIT_PAGE_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_PRIVILEGED_DESC {
            get {
                return ResourceManager.GetString("AUDIT_PRIVILEGED_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_REASON_DELETE_PAGE_TITLE {
            get {
                return ResourceManager.GetString("AUDIT_REASON_DELETE_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string AUDIT_REASON_PAGE_EXPORTING_TITLE {
            get {
                return ResourceManager.GetString("AUDIT_REASON_PAGE_EXPORTING_TITLE", resourceCulture);
            }
        }
        
        internal static string AUDIT_REASON_PAGE_PRINTING_TITLE {
            get {
                return ResourceManager.GetString("AUDIT_REASON_PAGE_PRINTING_TITLE", resourceCulture);
            }
        }
        
        internal static string AUDIT_REASON_PAGE_SHARING_TITLE {
            get {
                return ResourceManager.GetString("AUDIT_REASON_PAGE_SHARING_TITLE", resourceCulture);
            }
        }
        
        internal static string AUDIT_RECORDS_MANAGEMENT_DESC {
            get {
                return ResourceManager.GetString("AUDIT_RECORDS_MANAGEMENT_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_SEARCH_DESC {
            get {
                return ResourceManager.GetString("AUDIT_SEARCH_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_SESSION_DESC {
            get {
                return ResourceManager.GetString("AUDIT_SESSION_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_SUCCESS_DESC {
            get {
                return ResourceManager.GetString("AUDIT_SUCCESS_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_TRAIL_SERVER {
            get {
                return ResourceManager.GetString("AUDIT_TRAIL_SERVER", resourceCulture);
            }
        }
        
        internal static string AUDIT_TRAIL_SERVER_URL_PROMPT {
            get {
                return ResourceManager.GetString("AUDIT_TRAIL_SERVER_URL_PROMPT", resourceCulture);
            }
        }
        
        internal static string AUDIT_VIEW_CONTENT_DESC {
            get {
                return ResourceManager.GetString("AUDIT_VIEW_CONTENT_DESC", resourceCulture);
            }
        }
        
        internal static string AUDIT_VOLUME_DESC {
            get {
                return ResourceManager.GetString("AUDIT_VOLUME_DESC", resourceCulture);
            }
        }
        
        internal static string AUDITING {
            get {
                return ResourceManager.GetString("AUDITING", resourceCulture);
            }
        }
        
        internal static string AUGUST {
            get {
                return ResourceManager.GetString("AUGUST", resourceCulture);
            }
        }
        
        internal static string AUTH_URI {
            get {
                return ResourceManager.GetString("AUTH_URI", resourceCulture);
            }
        }
        
        internal static string AUTHENTICATED_USER_PROMPT_X_FORMATTER {
            get {
                return ResourceManager.GetString("AUTHENTICATED_USER_PROMPT_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string AUTHENTICATION {
            get {
                return ResourceManager.GetString("AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string AUTHENTICATION_KEY_PROMPT_X_FORMATTER {
            get {
                return ResourceManager.GetString("AUTHENTICATION_KEY_PROMPT_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string AUTHORITY {
            get {
                return ResourceManager.GetString("AUTHORITY", resourceCulture);
            }
        }
        
        internal static string AUTO_CHECKOUT_PROMPT_DESC {
            get {
                return ResourceManager.GetString("AUTO_CHECKOUT_PROMPT_DESC", resourceCulture);
            }
        }
        
        internal static string AUTO_EXTRACT_TEXT_FROM_OFFICE {
            get {
                return ResourceManager.GetString("AUTO_EXTRACT_TEXT_FROM_OFFICE", resourceCulture);
            }
        }
        
        internal static string AUTO_LOGIN {
            get {
                return ResourceManager.GetString("AUTO_LOGIN", resourceCulture);
            }
        }
        
        internal static string AUTO_LOGIN_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("AUTO_LOGIN_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        internal static string AUTO_RECONNECT_RETRY_WARNING {
            get {
                return ResourceManager.GetString("AUTO_RECONNECT_RETRY_WARNING", resourceCulture);
            }
        }
        
        internal static string AUTO_VERSION_CHILDREN_OFF_ACTION {
            get {
                return ResourceManager.GetString("AUTO_VERSION_CHILDREN_OFF_ACTION", resourceCulture);
            }
        }
        
        internal static string AUTO_VERSION_CHILDREN_ON_ACTION {
            get {
                return ResourceManager.GetString("AUTO_VERSION_CHILDREN_ON_ACTION", resourceCulture);
            }
        }
        
        internal static string AUTODISCOVERY_FAILED {
            get {
                return ResourceManager.GetString("AUTODISCOVERY_FAILED", resourceCulture);
            }
        }
        
        internal static string AUTOMATICALLY_RENAME {
            get {
                return ResourceManager.GetString("AUTOMATICALLY_RENAME", resourceCulture);
            }
        }
        
        internal static string AUTOSAVE_WARNING {
            get {
                return ResourceManager.GetString("AUTOSAVE_WARNING", resourceCulture);
            }
        }
        
        internal static string AUTOSIGN_NO_DOCUMENTS_SIGNED_DELETED {
            get {
                return ResourceManager.GetString("AUTOSIGN_NO_DOCUMENTS_SIGNED_DELETED", resourceCulture);
            }
        }
        
        internal static string AUTOSIGN_REQUIRED_BROWSER_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("AUTOSIGN_REQUIRED_BROWSER_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string AVAILABLE {
            get {
                return ResourceManager.GetString("AVAILABLE", resourceCulture);
            }
        }
        
        internal static string AVAILABLE_COLUMNS {
            get {
                return ResourceManager.GetString("AVAILABLE_COLUMNS", resourceCulture);
            }
        }
        
        internal static string AVERAGE {
            get {
                return ResourceManager.GetString("AVERAGE", resourceCulture);
            }
        }
        
        internal static string AVERAGE_DURATION_PROMPT {
            get {
                return ResourceManager.GetString("AVERAGE_DURATION_PROMPT", resourceCulture);
            }
        }
        
        internal static string BACK {
            get {
                return ResourceManager.GetString("BACK", resourceCulture);
            }
        }
        
        internal static string BACK_TO_METADATA {
            get {
                return ResourceManager.GetString("BACK_TO_METADATA", resourceCulture);
            }
        }
        
        internal static string BACK_TO_PAGE {
            get {
                return ResourceManager.GetString("BACK_TO_PAGE", resourceCulture);
            }
        }
        
        internal static string BAD_ATTACH_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_ATTACH_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_DOCUMENT_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_DOCUMENT_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_EDOC_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_EDOC_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_EMAIL_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_EMAIL_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_FOLDER_EXPORT_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_FOLDER_EXPORT_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_IMAGE_ANN_EXPORT_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_IMAGE_ANN_EXPORT_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_IMAGE_EXPORT_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_IMAGE_EXPORT_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_MSG_EMAIL_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_MSG_EMAIL_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_NETWORK_CONNECTION {
            get {
                return ResourceManager.GetString("BAD_NETWORK_CONNECTION", resourceCulture);
            }
        }
        
        internal static string BAD_PDF_ANN_EXPORT_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_PDF_ANN_EXPORT_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAD_PDF_EXPORT_CHECKSUM_PROMPT {
            get {
                return ResourceManager.GetString("BAD_PDF_EXPORT_CHECKSUM_PROMPT", resourceCulture);
            }
        }
        
        internal static string BAR {
            get {
                return ResourceManager.GetString("BAR", resourceCulture);
            }
        }
        
        internal static string BASIC {
            get {
                return ResourceManager.GetString("BASIC", resourceCulture);
            }
        }
        
        internal static string BASIC_SCANNING_MODE_DESCRIPTION {
            get {
                return ResourceManager.GetString("BASIC_SCANNING_MODE_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string BASIC_SEARCH {
            get {
                return ResourceManager.GetString("BASIC_SEARCH", resourceCulture);
            }
        }
        
        internal static string BATCH_IMPORT {
            get {
                return ResourceManager.GetString("BATCH_IMPORT", resourceCulture);
            }
        }
        
        internal static string BATCH_PRINT_SIZE_TOO_LARGE {
            get {
                return ResourceManager.GetString("BATCH_PRINT_SIZE_TOO_LARGE", resourceCulture);
            }
        }
        
        internal static string BCC_PROMPT {
            get {
                return ResourceManager.GetString("BCC_PROMPT", resourceCulture);
            }
        }
        
        internal static string BCCS {
            get {
                return ResourceManager.GetString("BCCS", resourceCulture);
            }
        }
        
        internal static string BEFORE {
            get {
                return ResourceManager.GetString("BEFORE", resourceCulture);
            }
        }
        
        internal static string BEFORE_FIRST_PAGE {
            get {
                return ResourceManager.GetString("BEFORE_FIRST_PAGE", resourceCulture);
            }
        }
        
        internal static string BEFORE_LOWERCASE {
            get {
                return ResourceManager.GetString("BEFORE_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string BEGINS_WITH {
            get {
                return ResourceManager.GetString("BEGINS_WITH", resourceCulture);
            }
        }
        
        internal static string BETA_LICENSE_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("BETA_LICENSE_NOT_ALLOWED", resourceCulture);
            }
        }
        
        internal static string BETA_LICENSE_REQUIRED {
            get {
                return ResourceManager.GetString("BETA_LICENSE_REQUIRED", resourceCulture);
            }
        }
        
        internal static string BETWEEN {
            get {
                return ResourceManager.GetString("BETWEEN", resourceCulture);
            }
        }
        
        internal static string BETWEEN_2_NUM {
            get {
                return ResourceManager.GetString("BETWEEN_2_NUM", resourceCulture);
            }
        }
        
        internal static string BETWEEN_LOWERCASE {
            get {
                return ResourceManager.GetString("BETWEEN_LOWERCASE", resourceCulture);
            }
        }
    }
}
