namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string MANAGEMENT_ACTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACTION_DISPOSITION {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACTION_DISPOSITION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACTION_TRANSFER {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACTION_TRANSFER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACTION_TRANSFERANY {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACTION_TRANSFERANY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACTIVE_EXPIRED_SHARES {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACTIVE_EXPIRED_SHARES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACTIVE_SHARES {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACTIVE_SHARES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACTIVITIES {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACTIVITIES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_ATTRIBUTE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_ATTRIBUTE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_CLASSIFICATION_LEVEL {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_CLASSIFICATION_LEVEL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_CUSTOM_TOKENS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_CUSTOM_TOKENS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_CUTOFF {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_CUTOFF", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_EVENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_EVENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_EXTERNAL_TABLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_EXTERNAL_TABLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_FIELD {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_FIELD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_FORM_ID {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_FORM_ID", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_OBNEVIO_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_OBNEVIO_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_LDAP_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_LDAP_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_LINK {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_LINK", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_LOCATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_LOCATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_REASONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_REASONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_REPOSITORY_GROUP {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_REPOSITORY_GROUP", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_REPOSITORY_USER {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_REPOSITORY_USER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_RETENTION_SCHEDULE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_RETENTION_SCHEDULE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_SERVER_PROFILE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_SERVER_PROFILE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_TAG {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_TAG", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_TEMPLATE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_TRANSFER {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_TRANSFER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ADD_WINDOWS_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ADD_WINDOWS_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AGE_LIMIT {
            get {
                return ResourceManager.GetString("MANAGEMENT_AGE_LIMIT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ALGORITHM {
            get {
                return ResourceManager.GetString("MANAGEMENT_ALGORITHM", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ALL {
            get {
                return ResourceManager.GetString("MANAGEMENT_ALL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ALL_EVENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ALL_EVENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ALLCAPS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ALLCAPS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ALLOW_PASSWORD {
            get {
                return ResourceManager.GetString("MANAGEMENT_ALLOW_PASSWORD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ALTERNATE_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ALTERNATE_INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ALWAYS_CREATE_NEW_OBJECT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ALWAYS_CREATE_NEW_OBJECT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ANNOTATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_ANNOTATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ANY_EVENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ANY_EVENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_APPLICATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_APPLICATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_APPLY_EMAIL_FIELD {
            get {
                return ResourceManager.GetString("MANAGEMENT_APPLY_EMAIL_FIELD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ARCHIVAL_LOCATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_ARCHIVAL_LOCATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ASSIGN_NAMED_USER {
            get {
                return ResourceManager.GetString("MANAGEMENT_ASSIGN_NAMED_USER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ASSIGN_OWNERSHIP {
            get {
                return ResourceManager.GetString("MANAGEMENT_ASSIGN_OWNERSHIP", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ATTACHMENTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ATTACHMENTS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ATTRIBUTE_IMPORT_CONTINUE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ATTRIBUTE_IMPORT_CONTINUE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ATTRIBUTE_IMPORT_REPLACE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ATTRIBUTE_IMPORT_REPLACE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ATTRIBUTE_IMPORT_RETAIN {
            get {
                return ResourceManager.GetString("MANAGEMENT_ATTRIBUTE_IMPORT_RETAIN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ATTRIBUTE_IMPORT_STOP {
            get {
                return ResourceManager.GetString("MANAGEMENT_ATTRIBUTE_IMPORT_STOP", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_CONFIGURATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_DATA_ENABLE_RETENTION_PERIOD {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_DATA_ENABLE_RETENTION_PERIOD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_DATA_PERMANENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_DATA_PERMANENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_DATA_RETENTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_DATA_RETENTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_DATA_RETENTION_COMMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_DATA_RETENTION_COMMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_DATA_RETENTION_DAYS {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_DATA_RETENTION_DAYS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_REASONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_REASONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_REASONS_DESCRIPTION {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_REASONS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUDIT_SETTINGS {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUDIT_SETTINGS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUTHENTICATE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUTHENTICATE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_AUTHENTICATION_TYPE {
            get {
                return ResourceManager.GetString("MANAGEMENT_AUTHENTICATION_TYPE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_BASE_DISTINGUISHED_NAME {
            get {
                return ResourceManager.GetString("MANAGEMENT_BASE_DISTINGUISHED_NAME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_BASE_DN {
            get {
                return ResourceManager.GetString("MANAGEMENT_BASE_DN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_BCC_EMAILS {
            get {
                return ResourceManager.GetString("MANAGEMENT_BCC_EMAILS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_BCCS {
            get {
                return ResourceManager.GetString("MANAGEMENT_BCCS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CANNOT_REMOVE_SELF {
            get {
                return ResourceManager.GetString("MANAGEMENT_CANNOT_REMOVE_SELF", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CANT_CHANGE_PASSWORD {
            get {
                return ResourceManager.GetString("MANAGEMENT_CANT_CHANGE_PASSWORD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CC_EMAILS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CC_EMAILS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CCS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CCS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CHANGE_WIDTH_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_CHANGE_WIDTH_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CHECKED_OUT {
            get {
                return ResourceManager.GetString("MANAGEMENT_CHECKED_OUT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CHECKED_OUT_DOCUMENT_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_CHECKED_OUT_DOCUMENT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CHECKED_OUT_DOCUMENTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CHECKED_OUT_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CHOOSE_MEMBERS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CHOOSE_MEMBERS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CLASSIFICATION_LEVEL {
            get {
                return ResourceManager.GetString("MANAGEMENT_CLASSIFICATION_LEVEL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CLEAR_EMAIL_SETTINGS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CLEAR_EMAIL_SETTINGS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_COMMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_COMMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_COMPLEXITY_REQUIREMENTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_COMPLEXITY_REQUIREMENTS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_COMPUTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_COMPUTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CONFIRM_END_TASK {
            get {
                return ResourceManager.GetString("MANAGEMENT_CONFIRM_END_TASK", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CONFIRM_SECURE_TAG {
            get {
                return ResourceManager.GetString("MANAGEMENT_CONFIRM_SECURE_TAG", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CONSTRAINTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CONSTRAINTS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CONTAIN_CHARACTERS_FOUR {
            get {
                return ResourceManager.GetString("MANAGEMENT_CONTAIN_CHARACTERS_FOUR", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CONTAIN_CHARACTERS_TWO {
            get {
                return ResourceManager.GetString("MANAGEMENT_CONTAIN_CHARACTERS_TWO", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CONVERSATION_ID {
            get {
                return ResourceManager.GetString("MANAGEMENT_CONVERSATION_ID", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_COPYING_ENTRIES {
            get {
                return ResourceManager.GetString("MANAGEMENT_COPYING_ENTRIES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CR_INPUT {
            get {
                return ResourceManager.GetString("MANAGEMENT_CR_INPUT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CR_INPUT_DESC {
            get {
                return ResourceManager.GetString("MANAGEMENT_CR_INPUT_DESC", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CR_METADATA {
            get {
                return ResourceManager.GetString("MANAGEMENT_CR_METADATA", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CR_METADATA_DESC {
            get {
                return ResourceManager.GetString("MANAGEMENT_CR_METADATA_DESC", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CR_OUTPUT {
            get {
                return ResourceManager.GetString("MANAGEMENT_CR_OUTPUT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CR_OUTPUT_DESC {
            get {
                return ResourceManager.GetString("MANAGEMENT_CR_OUTPUT_DESC", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CREATE_NEW_EVENT {
            get {
                return ResourceManager.GetString("MANAGEMENT_CREATE_NEW_EVENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CREATE_NEW_OBJECT_ONLY_IF_MATCHING_OBJECTS_DO_NOT_EXIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_CREATE_NEW_OBJECT_ONLY_IF_MATCHING_OBJECTS_DO_NOT_EXIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CREATE_REVIEW_CYCLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_CREATE_REVIEW_CYCLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CURRENT_ACTION_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_CURRENT_ACTION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CURRENT_ACTIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CURRENT_ACTIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CURRTENT_SECURITY_LEVEL {
            get {
                return ResourceManager.GetString("MANAGEMENT_CURRTENT_SECURITY_LEVEL", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CUSTOM {
            get {
                return ResourceManager.GetString("MANAGEMENT_CUSTOM", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CUTOFF_INSTRUCTIONS {
            get {
                return ResourceManager.GetString("MANAGEMENT_CUTOFF_INSTRUCTIONS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CUTOFF_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_CUTOFF_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_CYCLE_LIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_CYCLE_LIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DATETIME_SHARED {
            get {
                return ResourceManager.GetString("MANAGEMENT_DATETIME_SHARED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DEFAULT_BEHAVIOR {
            get {
                return ResourceManager.GetString("MANAGEMENT_DEFAULT_BEHAVIOR", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DEFAULT_EMAIL_IMPORT_FOLDER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DEFAULT_EMAIL_IMPORT_FOLDER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DEFINE_CUSTOM_TOKENS {
            get {
                return ResourceManager.GetString("MANAGEMENT_DEFINE_CUSTOM_TOKENS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_ATTRIBUTE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_ATTRIBUTE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_CERTIFICATE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_CERTIFICATE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_CLASSIFICATION_LEVEL_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_CLASSIFICATION_LEVEL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_CUTOFF_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_CUTOFF_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_CYCLE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_CYCLE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_DOCUMENT_VERSION {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_DOCUMENT_VERSION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_ENTRY {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_ENTRY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_EVENT_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_EVENT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_EXTERNAL_TABLE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_EXTERNAL_TABLE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_EXTERNAL_TABLE_TITLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_EXTERNAL_TABLE_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_EXTERNAL_TABLES_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_EXTERNAL_TABLES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_FREEZE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_FREEZE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_FREEZES_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_FREEZES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_GROUP_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_GROUP_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_LINK_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_LINK_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_LOCATION_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_LOCATION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_NAMED_USER_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_NAMED_USER_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_PAGE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_PAGE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_PROFILE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_PROFILE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_RETSCHEDULE_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_RETSCHEDULE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_TAG_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_TAG_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_TEMPLATE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_TITLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_USER_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_USER_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETE_VOLUME {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETE_VOLUME", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DELETING_ENTRIES {
            get {
                return ResourceManager.GetString("MANAGEMENT_DELETING_ENTRIES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DENY {
            get {
                return ResourceManager.GetString("MANAGEMENT_DENY", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DENY_DENY_ACCESS {
            get {
                return ResourceManager.GetString("MANAGEMENT_DENY_DENY_ACCESS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DIGIT_AMOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DIGIT_AMOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DIRECTORY_NAMED_USER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DIRECTORY_NAMED_USER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DIRECTORY_NAMED_USER_TITLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DIRECTORY_NAMED_USER_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISALLOW_PASSWORD {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISALLOW_PASSWORD", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCARD_ADMIN_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCARD_ADMIN_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCARD_GENERAL_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCARD_GENERAL_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCARD_INTEGRATION_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCARD_INTEGRATION_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCARD_LIST_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCARD_LIST_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCARD_METADATA_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCARD_METADATA_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCARD_USER_INFO_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCARD_USER_INFO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCONNECT {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCONNECT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCONNECT_SESSION_FORMATTER {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCONNECT_SESSION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISCONNECT_TITLE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISCONNECT_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DISPLAY_LAST_LOGIN {
            get {
                return ResourceManager.GetString("MANAGEMENT_DISPLAY_LAST_LOGIN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DOCUMENT_IN_USE {
            get {
                return ResourceManager.GetString("MANAGEMENT_DOCUMENT_IN_USE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DOCUMENT_LOCATION {
            get {
                return ResourceManager.GetString("MANAGEMENT_DOCUMENT_LOCATION", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DOCUMENT_NAMES {
            get {
                return ResourceManager.GetString("MANAGEMENT_DOCUMENT_NAMES", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DOCUSIGN_CREDENTIALS {
            get {
                return ResourceManager.GetString("MANAGEMENT_DOCUSIGN_CREDENTIALS", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DOESNT_CONTAIN {
            get {
                return ResourceManager.GetString("MANAGEMENT_DOESNT_CONTAIN", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_DOMAIN_ACCOUNTS {
            get {
                return ResourceManager.GetString("MANAGEMENT_DOMAIN_ACCOUNTS", resourceCulture);
            }
        }
    }
}
