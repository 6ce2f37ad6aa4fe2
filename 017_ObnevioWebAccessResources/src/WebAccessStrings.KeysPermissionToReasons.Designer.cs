#pragma warning disable 1591

namespace Obnevio.WebAccess.Resources {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class WebAccessStrings {
        
        internal static string PERMISSION_DESCRIPTION_BRS {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_BRS", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_CLS {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_CLS", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_COW {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_COW", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_CRD {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_CRD", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_CRF {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_CRF", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_DEL {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_DEL", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_DPG {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_DPG", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_EVT {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_EVT", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_FRZ {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_FRZ", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_MCN {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_MCN", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_RAC {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_RAC", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_REA {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_REA", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_RED {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_RED", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_REN {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_REN", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_SAN {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_SAN", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_SRD {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_SRD", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_WAC {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_WAC", resourceCulture);
            }
        }
        
        internal static string PERMISSION_DESCRIPTION_WME {
            get {
                return ResourceManager.GetString("PERMISSION_DESCRIPTION_WME", resourceCulture);
            }
        }
        
        internal static string PERSONAL {
            get {
                return ResourceManager.GetString("PERSONAL", resourceCulture);
            }
        }
        
        internal static string PERSONAL_STAMP {
            get {
                return ResourceManager.GetString("PERSONAL_STAMP", resourceCulture);
            }
        }
        
        internal static string PERSONAL_STAMPS {
            get {
                return ResourceManager.GetString("PERSONAL_STAMPS", resourceCulture);
            }
        }
        
        internal static string PHONE {
            get {
                return ResourceManager.GetString("PHONE", resourceCulture);
            }
        }
        
        internal static string PHONE1 {
            get {
                return ResourceManager.GetString("PHONE1", resourceCulture);
            }
        }
        
        internal static string PHONE2 {
            get {
                return ResourceManager.GetString("PHONE2", resourceCulture);
            }
        }
        
        internal static string PHRASE {
            get {
                return ResourceManager.GetString("PHRASE", resourceCulture);
            }
        }
        
        internal static string PHRASE_LOWERCASE {
            get {
                return ResourceManager.GetString("PHRASE_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string PICK_LOCATION {
            get {
                return ResourceManager.GetString("PICK_LOCATION", resourceCulture);
            }
        }
        
        internal static string PINK {
            get {
                return ResourceManager.GetString("PINK", resourceCulture);
            }
        }
        
        internal static string PINNED_ITEMS {
            get {
                return ResourceManager.GetString("PINNED_ITEMS", resourceCulture);
            }
        }
        
        internal static string PLACE_ALL_DOCS_UNDER_VERSION_CONTROL {
            get {
                return ResourceManager.GetString("PLACE_ALL_DOCS_UNDER_VERSION_CONTROL", resourceCulture);
            }
        }
        
        internal static string PLAN {
            get {
                return ResourceManager.GetString("PLAN", resourceCulture);
            }
        }
        
        internal static string PLAN_POLICY {
            get {
                return ResourceManager.GetString("PLAN_POLICY", resourceCulture);
            }
        }
        
        internal static string PLEASE_CHOOSE_A_NEW_STAMP_NAME {
            get {
                return ResourceManager.GetString("PLEASE_CHOOSE_A_NEW_STAMP_NAME", resourceCulture);
            }
        }
        
        internal static string PLEASE_ENTER_A_DOCUMENT_NAME {
            get {
                return ResourceManager.GetString("PLEASE_ENTER_A_DOCUMENT_NAME", resourceCulture);
            }
        }
        
        internal static string PLEASE_ENTER_A_NEW_NAME_PROMPT {
            get {
                return ResourceManager.GetString("PLEASE_ENTER_A_NEW_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string PLEASE_SELECT_A_TEMPLATE {
            get {
                return ResourceManager.GetString("PLEASE_SELECT_A_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string PLEASE_SELECT_A_TRUSTEE {
            get {
                return ResourceManager.GetString("PLEASE_SELECT_A_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string PLEASE_SELECT_A_VALID_FOLDER {
            get {
                return ResourceManager.GetString("PLEASE_SELECT_A_VALID_FOLDER", resourceCulture);
            }
        }
        
        internal static string PLEASE_SELECT_A_VALID_RESTORE_PATH_MSG {
            get {
                return ResourceManager.GetString("PLEASE_SELECT_A_VALID_RESTORE_PATH_MSG", resourceCulture);
            }
        }
        
        internal static string PLEASE_SELECT_ANOTHER_FOLDER {
            get {
                return ResourceManager.GetString("PLEASE_SELECT_ANOTHER_FOLDER", resourceCulture);
            }
        }
        
        internal static string PLEASE_SELECT_VALID_ENTRIES {
            get {
                return ResourceManager.GetString("PLEASE_SELECT_VALID_ENTRIES", resourceCulture);
            }
        }
        
        internal static string PLUGIN_ALREADY_INSTALLED_MESSAGE {
            get {
                return ResourceManager.GetString("PLUGIN_ALREADY_INSTALLED_MESSAGE", resourceCulture);
            }
        }
        
        internal static string PLUGIN_DISABLED {
            get {
                return ResourceManager.GetString("PLUGIN_DISABLED", resourceCulture);
            }
        }
        
        internal static string PLUGIN_DISABLED_DESC {
            get {
                return ResourceManager.GetString("PLUGIN_DISABLED_DESC", resourceCulture);
            }
        }
        
        internal static string PLUGIN_UPGRADE_FOUND_FORMATTER {
            get {
                return ResourceManager.GetString("PLUGIN_UPGRADE_FOUND_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PLUS_NEW_STAMP {
            get {
                return ResourceManager.GetString("PLUS_NEW_STAMP", resourceCulture);
            }
        }
        
        internal static string POINTER {
            get {
                return ResourceManager.GetString("POINTER", resourceCulture);
            }
        }
        
        internal static string POLYGON {
            get {
                return ResourceManager.GetString("POLYGON", resourceCulture);
            }
        }
        
        internal static string POLYGON_PROPERTIES {
            get {
                return ResourceManager.GetString("POLYGON_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string POP_OUT {
            get {
                return ResourceManager.GetString("POP_OUT", resourceCulture);
            }
        }
        
        internal static string POSITION {
            get {
                return ResourceManager.GetString("POSITION", resourceCulture);
            }
        }
        
        internal static string POWERPOINT_DOCUMENT {
            get {
                return ResourceManager.GetString("POWERPOINT_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string PRESERVE_FOLDER_STRUCTURE {
            get {
                return ResourceManager.GetString("PRESERVE_FOLDER_STRUCTURE", resourceCulture);
            }
        }
        
        internal static string PRESERVE_PDF_ANNOTATIONS {
            get {
                return ResourceManager.GetString("PRESERVE_PDF_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string PREVIEW {
            get {
                return ResourceManager.GetString("PREVIEW", resourceCulture);
            }
        }
        
        internal static string PREVIEW_COULD_NOT_BE_LOADED {
            get {
                return ResourceManager.GetString("PREVIEW_COULD_NOT_BE_LOADED", resourceCulture);
            }
        }
        
        internal static string PREVIEW_NOT_FOR_FOLDERS {
            get {
                return ResourceManager.GetString("PREVIEW_NOT_FOR_FOLDERS", resourceCulture);
            }
        }
        
        internal static string PREVIOUS {
            get {
                return ResourceManager.GetString("PREVIOUS", resourceCulture);
            }
        }
        
        internal static string PREVIOUS_DOCUMENT {
            get {
                return ResourceManager.GetString("PREVIOUS_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string PREVIOUS_HIT {
            get {
                return ResourceManager.GetString("PREVIOUS_HIT", resourceCulture);
            }
        }
        
        internal static string PREVIOUS_PAGE {
            get {
                return ResourceManager.GetString("PREVIOUS_PAGE", resourceCulture);
            }
        }
        
        internal static string PREVIOUS_PAGE_ACTION_NOT_SUPPORTED_FIRST_DOCUMENT {
            get {
                return ResourceManager.GetString("PREVIOUS_PAGE_ACTION_NOT_SUPPORTED_FIRST_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string PRINT {
            get {
                return ResourceManager.GetString("PRINT", resourceCulture);
            }
        }
        
        internal static string PRINT_FILE_PLAN_DISPOSITION_INSTRUCTION {
            get {
                return ResourceManager.GetString("PRINT_FILE_PLAN_DISPOSITION_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string PRINT_FOLDER_CONTENTS {
            get {
                return ResourceManager.GetString("PRINT_FOLDER_CONTENTS", resourceCulture);
            }
        }
        
        internal static string PRINT_LIST {
            get {
                return ResourceManager.GetString("PRINT_LIST", resourceCulture);
            }
        }
        
        internal static string PRINT_LISTING_OPTIONS {
            get {
                return ResourceManager.GetString("PRINT_LISTING_OPTIONS", resourceCulture);
            }
        }
        
        internal static string PRINT_METADATA_SUMMARY {
            get {
                return ResourceManager.GetString("PRINT_METADATA_SUMMARY", resourceCulture);
            }
        }
        
        internal static string PRINTED_DOCUMENTS {
            get {
                return ResourceManager.GetString("PRINTED_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string PRIORITY {
            get {
                return ResourceManager.GetString("PRIORITY", resourceCulture);
            }
        }
        
        internal static string PRIV_ACTIVITY_LOG_DESC {
            get {
                return ResourceManager.GetString("PRIV_ACTIVITY_LOG_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_BYPASS_BROWSE_DESC {
            get {
                return ResourceManager.GetString("PRIV_BYPASS_BROWSE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_BYPASS_FFE_DESC {
            get {
                return ResourceManager.GetString("PRIV_BYPASS_FFE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_CERTIFICATE_DESC {
            get {
                return ResourceManager.GetString("PRIV_CERTIFICATE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_CLASSIFICATION_LEVEL_DESC {
            get {
                return ResourceManager.GetString("PRIV_CLASSIFICATION_LEVEL_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_CONFIG_AUDIT_DESC {
            get {
                return ResourceManager.GetString("PRIV_CONFIG_AUDIT_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_CONFIG_SEARCH_DESC {
            get {
                return ResourceManager.GetString("PRIV_CONFIG_SEARCH_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_CONFIGURE_DESC {
            get {
                return ResourceManager.GetString("PRIV_CONFIGURE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_CONNECTION_DESC {
            get {
                return ResourceManager.GetString("PRIV_CONNECTION_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_CREATE_FIELD_DESC {
            get {
                return ResourceManager.GetString("PRIV_CREATE_FIELD_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_DELETE_VERSION_DESC {
            get {
                return ResourceManager.GetString("PRIV_DELETE_VERSION_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_ENTRY_ACCESS_DESC {
            get {
                return ResourceManager.GetString("PRIV_ENTRY_ACCESS_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_EXTERNAL_TABLE_DESC {
            get {
                return ResourceManager.GetString("PRIV_EXTERNAL_TABLE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_LINK_DESC {
            get {
                return ResourceManager.GetString("PRIV_LINK_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_MANAGE_FFE_DESC {
            get {
                return ResourceManager.GetString("PRIV_MANAGE_FFE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_MANAGE_METADATA_DESC {
            get {
                return ResourceManager.GetString("PRIV_MANAGE_METADATA_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_METADATA_DESC {
            get {
                return ResourceManager.GetString("PRIV_METADATA_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_PURGE_DESC {
            get {
                return ResourceManager.GetString("PRIV_PURGE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_RECORDS_MANAGEMENT_DESC {
            get {
                return ResourceManager.GetString("PRIV_RECORDS_MANAGEMENT_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_RETRIEVE_AUDIT_DESC {
            get {
                return ResourceManager.GetString("PRIV_RETRIEVE_AUDIT_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_SET_LF_PRIVS_DESC {
            get {
                return ResourceManager.GetString("PRIV_SET_LF_PRIVS_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_SET_PRIVILEGE_DESC {
            get {
                return ResourceManager.GetString("PRIV_SET_PRIVILEGE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_STAMP_DESC {
            get {
                return ResourceManager.GetString("PRIV_STAMP_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_TAG_DESC {
            get {
                return ResourceManager.GetString("PRIV_TAG_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_TRUSTEE_DESC {
            get {
                return ResourceManager.GetString("PRIV_TRUSTEE_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_VERSION_COMMENT_DESC {
            get {
                return ResourceManager.GetString("PRIV_VERSION_COMMENT_DESC", resourceCulture);
            }
        }
        
        internal static string PRIV_VOLUME_DESC {
            get {
                return ResourceManager.GetString("PRIV_VOLUME_DESC", resourceCulture);
            }
        }
        
        internal static string PRIVATE_MODE {
            get {
                return ResourceManager.GetString("PRIVATE_MODE", resourceCulture);
            }
        }
        
        internal static string PRIVATE_TYPE {
            get {
                return ResourceManager.GetString("PRIVATE_TYPE", resourceCulture);
            }
        }
        
        internal static string PRIVILEGES {
            get {
                return ResourceManager.GetString("PRIVILEGES", resourceCulture);
            }
        }
        
        internal static string PROCESS_NOT_STARTED {
            get {
                return ResourceManager.GetString("PROCESS_NOT_STARTED", resourceCulture);
            }
        }
        
        internal static string PROCESSING_DOCUMENT_FORMATTER {
            get {
                return ResourceManager.GetString("PROCESSING_DOCUMENT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PROCESSING_EXPAND {
            get {
                return ResourceManager.GetString("PROCESSING_EXPAND", resourceCulture);
            }
        }
        
        internal static string PROCESSING_PROMPT {
            get {
                return ResourceManager.GetString("PROCESSING_PROMPT", resourceCulture);
            }
        }
        
        internal static string PROFILE {
            get {
                return ResourceManager.GetString("PROFILE", resourceCulture);
            }
        }
        
        internal static string PROFILE_BLANK_PROFILE_NAME_ERROR {
            get {
                return ResourceManager.GetString("PROFILE_BLANK_PROFILE_NAME_ERROR", resourceCulture);
            }
        }
        
        internal static string PROFILE_BLANK_PROFILE_NAME_ERROR_TWO {
            get {
                return ResourceManager.GetString("PROFILE_BLANK_PROFILE_NAME_ERROR_TWO", resourceCulture);
            }
        }
        
        internal static string PROFILE_NAME_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("PROFILE_NAME_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string PROFILE_NEW_PROFILE_NAME_ALREADY_EXIST_ERROR {
            get {
                return ResourceManager.GetString("PROFILE_NEW_PROFILE_NAME_ALREADY_EXIST_ERROR", resourceCulture);
            }
        }
        
        internal static string PROFILE_OLD_PROFILE_NAME_DOES_NOT_EXIST_ERROR {
            get {
                return ResourceManager.GetString("PROFILE_OLD_PROFILE_NAME_DOES_NOT_EXIST_ERROR", resourceCulture);
            }
        }
        
        internal static string PROFILE_UNABLE_TO_CHANGE_PROFILE_NAME_ERROR {
            get {
                return ResourceManager.GetString("PROFILE_UNABLE_TO_CHANGE_PROFILE_NAME_ERROR", resourceCulture);
            }
        }
        
        internal static string PROFILES {
            get {
                return ResourceManager.GetString("PROFILES", resourceCulture);
            }
        }
        
        internal static string PROGRESS_FORMATTER {
            get {
                return ResourceManager.GetString("PROGRESS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PROGRESS_TITLE {
            get {
                return ResourceManager.GetString("PROGRESS_TITLE", resourceCulture);
            }
        }
        
        internal static string PROJECTED_DATE {
            get {
                return ResourceManager.GetString("PROJECTED_DATE", resourceCulture);
            }
        }
        
        internal static string PROJECTED_ELIGIBILITY_DATES {
            get {
                return ResourceManager.GetString("PROJECTED_ELIGIBILITY_DATES", resourceCulture);
            }
        }
        
        internal static string PROMPT_EACH_TIME {
            get {
                return ResourceManager.GetString("PROMPT_EACH_TIME", resourceCulture);
            }
        }
        
        internal static string PROMPT_FOR_CREDENTIALS_TO_DOMAIN {
            get {
                return ResourceManager.GetString("PROMPT_FOR_CREDENTIALS_TO_DOMAIN", resourceCulture);
            }
        }
        
        internal static string PROPAGATE_CHANGES_TO_CHILDREN {
            get {
                return ResourceManager.GetString("PROPAGATE_CHANGES_TO_CHILDREN", resourceCulture);
            }
        }
        
        internal static string PROPERTIES {
            get {
                return ResourceManager.GetString("PROPERTIES", resourceCulture);
            }
        }
        
        internal static string PROPERTIES_NO_PROMPT {
            get {
                return ResourceManager.GetString("PROPERTIES_NO_PROMPT", resourceCulture);
            }
        }
        
        internal static string PROPERTY {
            get {
                return ResourceManager.GetString("PROPERTY", resourceCulture);
            }
        }
        
        internal static string PROPERTY_CHANGED_FORMATTER {
            get {
                return ResourceManager.GetString("PROPERTY_CHANGED_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PROPERTY_CHANGED_FORMATTER_NO_VALUES {
            get {
                return ResourceManager.GetString("PROPERTY_CHANGED_FORMATTER_NO_VALUES", resourceCulture);
            }
        }
        
        internal static string PROPOSED_REVIEW_DATE {
            get {
                return ResourceManager.GetString("PROPOSED_REVIEW_DATE", resourceCulture);
            }
        }
        
        internal static string PROTOCOL_NAME_PROMPT {
            get {
                return ResourceManager.GetString("PROTOCOL_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string PUBLIC {
            get {
                return ResourceManager.GetString("PUBLIC", resourceCulture);
            }
        }
        
        internal static string PUBLIC_MODE {
            get {
                return ResourceManager.GetString("PUBLIC_MODE", resourceCulture);
            }
        }
        
        internal static string PUBLIC_NOR_PERSONAL_ERROR {
            get {
                return ResourceManager.GetString("PUBLIC_NOR_PERSONAL_ERROR", resourceCulture);
            }
        }
        
        internal static string PUBLIC_STAMP {
            get {
                return ResourceManager.GetString("PUBLIC_STAMP", resourceCulture);
            }
        }
        
        internal static string PUBLIC_STAMPS {
            get {
                return ResourceManager.GetString("PUBLIC_STAMPS", resourceCulture);
            }
        }
        
        internal static string PUBLIC_TYPE {
            get {
                return ResourceManager.GetString("PUBLIC_TYPE", resourceCulture);
            }
        }
        
        internal static string PURGE {
            get {
                return ResourceManager.GetString("PURGE", resourceCulture);
            }
        }
        
        internal static string PURGE_ALL {
            get {
                return ResourceManager.GetString("PURGE_ALL", resourceCulture);
            }
        }
        
        internal static string PURGE_ALL_ENTRIES {
            get {
                return ResourceManager.GetString("PURGE_ALL_ENTRIES", resourceCulture);
            }
        }
        
        internal static string PURGE_ALL_ENTRIES_FROM_RECYCLE_BIN_CONFIRM {
            get {
                return ResourceManager.GetString("PURGE_ALL_ENTRIES_FROM_RECYCLE_BIN_CONFIRM", resourceCulture);
            }
        }
        
        internal static string PURGE_ALL_ENTRIES_TITLE {
            get {
                return ResourceManager.GetString("PURGE_ALL_ENTRIES_TITLE", resourceCulture);
            }
        }
        
        internal static string PURGE_ALL_ENTRIES_TITLE_ONE {
            get {
                return ResourceManager.GetString("PURGE_ALL_ENTRIES_TITLE_ONE", resourceCulture);
            }
        }
        
        internal static string PURGE_ALL_ENTRIES_TITLE_TWO {
            get {
                return ResourceManager.GetString("PURGE_ALL_ENTRIES_TITLE_TWO", resourceCulture);
            }
        }
        
        internal static string PURGE_ALL_FAILED {
            get {
                return ResourceManager.GetString("PURGE_ALL_FAILED", resourceCulture);
            }
        }
        
        internal static string PURGE_FAILED {
            get {
                return ResourceManager.GetString("PURGE_FAILED", resourceCulture);
            }
        }
        
        internal static string PURGE_MISMATCH {
            get {
                return ResourceManager.GetString("PURGE_MISMATCH", resourceCulture);
            }
        }
        
        internal static string PURGE_SUCCEEDED {
            get {
                return ResourceManager.GetString("PURGE_SUCCEEDED", resourceCulture);
            }
        }
        
        internal static string PURGING {
            get {
                return ResourceManager.GetString("PURGING", resourceCulture);
            }
        }
        
        internal static string PURGING_ENTRY_FORMATTER {
            get {
                return ResourceManager.GetString("PURGING_ENTRY_FORMATTER", resourceCulture);
            }
        }
        
        internal static string PURPLE {
            get {
                return ResourceManager.GetString("PURPLE", resourceCulture);
            }
        }
        
        internal static string PUT_UNDER_VERSION_CONTROL {
            get {
                return ResourceManager.GetString("PUT_UNDER_VERSION_CONTROL", resourceCulture);
            }
        }
        
        internal static string QF_DATE_MODIFIED_TOKEN {
            get {
                return ResourceManager.GetString("QF_DATE_MODIFIED_TOKEN", resourceCulture);
            }
        }
        
        internal static string QF_FILE_EXTENSION_TOKEN {
            get {
                return ResourceManager.GetString("QF_FILE_EXTENSION_TOKEN", resourceCulture);
            }
        }
        
        internal static string QUALITY_LEVEL_PROMPT {
            get {
                return ResourceManager.GetString("QUALITY_LEVEL_PROMPT", resourceCulture);
            }
        }
        
        internal static string QUALITY_OPTIONS {
            get {
                return ResourceManager.GetString("QUALITY_OPTIONS", resourceCulture);
            }
        }
        
        internal static string QUEUED {
            get {
                return ResourceManager.GetString("QUEUED", resourceCulture);
            }
        }
        
        internal static string QUICK_JUMP_PROMPT_MSG {
            get {
                return ResourceManager.GetString("QUICK_JUMP_PROMPT_MSG", resourceCulture);
            }
        }
        
        internal static string QUICK_PRINT {
            get {
                return ResourceManager.GetString("QUICK_PRINT", resourceCulture);
            }
        }
        
        internal static string QUICK_SEARCH {
            get {
                return ResourceManager.GetString("QUICK_SEARCH", resourceCulture);
            }
        }
        
        internal static string QUICK_SEARCH_OPTIONS {
            get {
                return ResourceManager.GetString("QUICK_SEARCH_OPTIONS", resourceCulture);
            }
        }
        
        internal static string QUOTATION_AND_QUESTION_MARK {
            get {
                return ResourceManager.GetString("QUOTATION_AND_QUESTION_MARK", resourceCulture);
            }
        }
        
        internal static string RANGE {
            get {
                return ResourceManager.GetString("RANGE", resourceCulture);
            }
        }
        
        internal static string RB_RESTORE_ENTRY_MULTI_TITLE {
            get {
                return ResourceManager.GetString("RB_RESTORE_ENTRY_MULTI_TITLE", resourceCulture);
            }
        }
        
        internal static string RB_RESTORE_ENTRY_TITLE {
            get {
                return ResourceManager.GetString("RB_RESTORE_ENTRY_TITLE", resourceCulture);
            }
        }
        
        internal static string RB_RESTORE_PAGE_MULTI_TITLE {
            get {
                return ResourceManager.GetString("RB_RESTORE_PAGE_MULTI_TITLE", resourceCulture);
            }
        }
        
        internal static string RB_RESTORE_PAGE_TITLE {
            get {
                return ResourceManager.GetString("RB_RESTORE_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_CREATEDDATETIME {
            get {
                return ResourceManager.GetString("RBCOLUMN_CREATEDDATETIME", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_DELETEDDATETIME {
            get {
                return ResourceManager.GetString("RBCOLUMN_DELETEDDATETIME", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_DELETERNAME {
            get {
                return ResourceManager.GetString("RBCOLUMN_DELETERNAME", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_DELETERSID {
            get {
                return ResourceManager.GetString("RBCOLUMN_DELETERSID", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_FILEID {
            get {
                return ResourceManager.GetString("RBCOLUMN_FILEID", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_FILESIZE {
            get {
                return ResourceManager.GetString("RBCOLUMN_FILESIZE", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_GUID {
            get {
                return ResourceManager.GetString("RBCOLUMN_GUID", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_ID {
            get {
                return ResourceManager.GetString("RBCOLUMN_ID", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_NAME {
            get {
                return ResourceManager.GetString("RBCOLUMN_NAME", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_PAGECOUNT {
            get {
                return ResourceManager.GetString("RBCOLUMN_PAGECOUNT", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_PAGENUMBER {
            get {
                return ResourceManager.GetString("RBCOLUMN_PAGENUMBER", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_PARENTPATH {
            get {
                return ResourceManager.GetString("RBCOLUMN_PARENTPATH", resourceCulture);
            }
        }
        
        internal static string RBCOLUMN_TYPE {
            get {
                return ResourceManager.GetString("RBCOLUMN_TYPE", resourceCulture);
            }
        }
        
        internal static string RE_VERIFY {
            get {
                return ResourceManager.GetString("RE_VERIFY", resourceCulture);
            }
        }
        
        internal static string READ {
            get {
                return ResourceManager.GetString("READ", resourceCulture);
            }
        }
        
        internal static string READ_ONLY {
            get {
                return ResourceManager.GetString("READ_ONLY", resourceCulture);
            }
        }
        
        internal static string READ_ONLY_MODE {
            get {
                return ResourceManager.GetString("READ_ONLY_MODE", resourceCulture);
            }
        }
        
        internal static string READ_PERMISSIONS {
            get {
                return ResourceManager.GetString("READ_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string READ_SECURITY {
            get {
                return ResourceManager.GetString("READ_SECURITY", resourceCulture);
            }
        }
        
        internal static string READ_WRITE {
            get {
                return ResourceManager.GetString("READ_WRITE", resourceCulture);
            }
        }
        
        internal static string READONLY_PAREN {
            get {
                return ResourceManager.GetString("READONLY_PAREN", resourceCulture);
            }
        }
        
        internal static string REASON {
            get {
                return ResourceManager.GetString("REASON", resourceCulture);
            }
        }
        
        internal static string REASON_FOR_EXPORT_HEADING {
            get {
                return ResourceManager.GetString("REASON_FOR_EXPORT_HEADING", resourceCulture);
            }
        }
        
        internal static string REASON_PROMPT {
            get {
                return ResourceManager.GetString("REASON_PROMPT", resourceCulture);
            }
        }
        
        internal static string REASONS_PROMPT {
            get {
                return ResourceManager.GetString("REASONS_PROMPT", resourceCulture);
            }
        }
    }
}
