namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string MODIFY_ENTRY_LOCK_FAILED {
            get {
                return ResourceManager.GetString("MODIFY_ENTRY_LOCK_FAILED", resourceCulture);
            }
        }
        
        internal static string MODIFY_RIGHTS_AS_A_GROUP {
            get {
                return ResourceManager.GetString("MODIFY_RIGHTS_AS_A_GROUP", resourceCulture);
            }
        }
        
        internal static string MODIFY_SECURITY {
            get {
                return ResourceManager.GetString("MODIFY_SECURITY", resourceCulture);
            }
        }
        
        internal static string MODIFY_SECURITY_GROUP {
            get {
                return ResourceManager.GetString("MODIFY_SECURITY_GROUP", resourceCulture);
            }
        }
        
        internal static string MODIFY_SECURITY_TITLE {
            get {
                return ResourceManager.GetString("MODIFY_SECURITY_TITLE", resourceCulture);
            }
        }
        
        internal static string MONDAY {
            get {
                return ResourceManager.GetString("MONDAY", resourceCulture);
            }
        }
        
        internal static string MONOCHROME_DOC_PHOTO {
            get {
                return ResourceManager.GetString("MONOCHROME_DOC_PHOTO", resourceCulture);
            }
        }
        
        internal static string MONTH {
            get {
                return ResourceManager.GetString("MONTH", resourceCulture);
            }
        }
        
        internal static string MONTH_LOWER {
            get {
                return ResourceManager.GetString("MONTH_LOWER", resourceCulture);
            }
        }
        
        internal static string MONTH_PLURAL {
            get {
                return ResourceManager.GetString("MONTH_PLURAL", resourceCulture);
            }
        }
        
        internal static string MONTH_SINGULAR {
            get {
                return ResourceManager.GetString("MONTH_SINGULAR", resourceCulture);
            }
        }
        
        internal static string MONTH_UPPER {
            get {
                return ResourceManager.GetString("MONTH_UPPER", resourceCulture);
            }
        }
        
        internal static string MONTHS {
            get {
                return ResourceManager.GetString("MONTHS", resourceCulture);
            }
        }
        
        internal static string MONTHS_LOWER {
            get {
                return ResourceManager.GetString("MONTHS_LOWER", resourceCulture);
            }
        }
        
        internal static string MONTHS_LOWERCASE {
            get {
                return ResourceManager.GetString("MONTHS_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string MONTHS_THEN {
            get {
                return ResourceManager.GetString("MONTHS_THEN", resourceCulture);
            }
        }
        
        internal static string MONTHS_UPPERCASE {
            get {
                return ResourceManager.GetString("MONTHS_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string MORE {
            get {
                return ResourceManager.GetString("MORE", resourceCulture);
            }
        }
        
        internal static string MORE_ACTIONS {
            get {
                return ResourceManager.GetString("MORE_ACTIONS", resourceCulture);
            }
        }
        
        internal static string MORE_ACTIONS_LABEL {
            get {
                return ResourceManager.GetString("MORE_ACTIONS_LABEL", resourceCulture);
            }
        }
        
        internal static string MORE_ACTIONS_TWO_HTML_LINES {
            get {
                return ResourceManager.GetString("MORE_ACTIONS_TWO_HTML_LINES", resourceCulture);
            }
        }
        
        internal static string MORE_ATTRIBUTES {
            get {
                return ResourceManager.GetString("MORE_ATTRIBUTES", resourceCulture);
            }
        }
        
        internal static string MORE_COLOR_EXPAND {
            get {
                return ResourceManager.GetString("MORE_COLOR_EXPAND", resourceCulture);
            }
        }
        
        internal static string MORE_DETAILS {
            get {
                return ResourceManager.GetString("MORE_DETAILS", resourceCulture);
            }
        }
        
        internal static string MORE_EXPAND {
            get {
                return ResourceManager.GetString("MORE_EXPAND", resourceCulture);
            }
        }
        
        internal static string MORE_EXPORT_PROMPT {
            get {
                return ResourceManager.GetString("MORE_EXPORT_PROMPT", resourceCulture);
            }
        }
        
        internal static string MORE_FIELDS {
            get {
                return ResourceManager.GetString("MORE_FIELDS", resourceCulture);
            }
        }
        
        internal static string MORE_OPTIONS_SENTENCE_CASE {
            get {
                return ResourceManager.GetString("MORE_OPTIONS_SENTENCE_CASE", resourceCulture);
            }
        }
        
        internal static string MORE_PAGES_AVAILABLE {
            get {
                return ResourceManager.GetString("MORE_PAGES_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string MORE_TAGS_PLACEHOLDER {
            get {
                return ResourceManager.GetString("MORE_TAGS_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string MORE_THAN {
            get {
                return ResourceManager.GetString("MORE_THAN", resourceCulture);
            }
        }
        
        internal static string MORE_VALUES_FORMATTER {
            get {
                return ResourceManager.GetString("MORE_VALUES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOST_RECENT_STAMPS {
            get {
                return ResourceManager.GetString("MOST_RECENT_STAMPS", resourceCulture);
            }
        }
        
        internal static string MOVE {
            get {
                return ResourceManager.GetString("MOVE", resourceCulture);
            }
        }
        
        internal static string MOVE_DOWN {
            get {
                return ResourceManager.GetString("MOVE_DOWN", resourceCulture);
            }
        }
        
        internal static string MOVE_ENTRY {
            get {
                return ResourceManager.GetString("MOVE_ENTRY", resourceCulture);
            }
        }
        
        internal static string MOVE_ENTRY_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("MOVE_ENTRY_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOVE_ENTRY_FORMATTER {
            get {
                return ResourceManager.GetString("MOVE_ENTRY_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOVE_ENTRY_TO_PAGE_FORMATTER {
            get {
                return ResourceManager.GetString("MOVE_ENTRY_TO_PAGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOVE_MULTIPLE_ENTRY {
            get {
                return ResourceManager.GetString("MOVE_MULTIPLE_ENTRY", resourceCulture);
            }
        }
        
        internal static string MOVE_ON_PAGE {
            get {
                return ResourceManager.GetString("MOVE_ON_PAGE", resourceCulture);
            }
        }
        
        internal static string MOVE_OPERATION_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("MOVE_OPERATION_NOT_ALLOWED", resourceCulture);
            }
        }
        
        internal static string MOVE_OR_COPY {
            get {
                return ResourceManager.GetString("MOVE_OR_COPY", resourceCulture);
            }
        }
        
        internal static string MOVE_PAGE_OTHER_DOCUMENT {
            get {
                return ResourceManager.GetString("MOVE_PAGE_OTHER_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string MOVE_PAGE_PICKER_TITLE {
            get {
                return ResourceManager.GetString("MOVE_PAGE_PICKER_TITLE", resourceCulture);
            }
        }
        
        internal static string MOVE_PAGE_SAME_DOCUMENT {
            get {
                return ResourceManager.GetString("MOVE_PAGE_SAME_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string MOVE_PAGES_OTHER_DOCUMENT {
            get {
                return ResourceManager.GetString("MOVE_PAGES_OTHER_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string MOVE_PAGES_SAME_DOCUMENT {
            get {
                return ResourceManager.GetString("MOVE_PAGES_SAME_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string MOVE_PAGES_TO {
            get {
                return ResourceManager.GetString("MOVE_PAGES_TO", resourceCulture);
            }
        }
        
        internal static string MOVE_PAGES_TO_PAGES_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("MOVE_PAGES_TO_PAGES_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOVE_TO {
            get {
                return ResourceManager.GetString("MOVE_TO", resourceCulture);
            }
        }
        
        internal static string MOVE_TO_PAGE {
            get {
                return ResourceManager.GetString("MOVE_TO_PAGE", resourceCulture);
            }
        }
        
        internal static string MOVE_TO_PAGE_TITLE_MULTISELECT {
            get {
                return ResourceManager.GetString("MOVE_TO_PAGE_TITLE_MULTISELECT", resourceCulture);
            }
        }
        
        internal static string MOVE_TO_PROMPT {
            get {
                return ResourceManager.GetString("MOVE_TO_PROMPT", resourceCulture);
            }
        }
        
        internal static string MOVE_TO_RECYCLE_BIN_FORMATTER {
            get {
                return ResourceManager.GetString("MOVE_TO_RECYCLE_BIN_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOVE_UP {
            get {
                return ResourceManager.GetString("MOVE_UP", resourceCulture);
            }
        }
        
        internal static string MOVETO_RECYCLEBIN_PAGE_X_FORMATTER {
            get {
                return ResourceManager.GetString("MOVETO_RECYCLEBIN_PAGE_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOVETO_RECYCLEBIN_PAGES_X_FORMATTER {
            get {
                return ResourceManager.GetString("MOVETO_RECYCLEBIN_PAGES_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MOVING_ENTRIES_FORMATTER {
            get {
                return ResourceManager.GetString("MOVING_ENTRIES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MSG_DESC {
            get {
                return ResourceManager.GetString("MSG_DESC", resourceCulture);
            }
        }
        
        internal static string MSG_FILE_SUCCESSFULLY_CREATED {
            get {
                return ResourceManager.GetString("MSG_FILE_SUCCESSFULLY_CREATED", resourceCulture);
            }
        }
        
        internal static string MSG_FILENAME {
            get {
                return ResourceManager.GetString("MSG_FILENAME", resourceCulture);
            }
        }
        
        internal static string MSG_OP_WARNING {
            get {
                return ResourceManager.GetString("MSG_OP_WARNING", resourceCulture);
            }
        }
        
        internal static string MULTIPLE {
            get {
                return ResourceManager.GetString("MULTIPLE", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_ENTRIES_IS_SELECTED {
            get {
                return ResourceManager.GetString("MULTIPLE_ENTRIES_IS_SELECTED", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_ENTRIES_SELECTED {
            get {
                return ResourceManager.GetString("MULTIPLE_ENTRIES_SELECTED", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_REASONS_ASSIGNED {
            get {
                return ResourceManager.GetString("MULTIPLE_REASONS_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_RECIPIENTS_INSTRUCTION {
            get {
                return ResourceManager.GetString("MULTIPLE_RECIPIENTS_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_SHARES_SELECTED {
            get {
                return ResourceManager.GetString("MULTIPLE_SHARES_SELECTED", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_TEMPLATES_SELECTED {
            get {
                return ResourceManager.GetString("MULTIPLE_TEMPLATES_SELECTED", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_VALUES {
            get {
                return ResourceManager.GetString("MULTIPLE_VALUES", resourceCulture);
            }
        }
        
        internal static string MULTIVALUED_ADD_VALUE_LABEL_FORMATTER {
            get {
                return ResourceManager.GetString("MULTIVALUED_ADD_VALUE_LABEL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MULTIVALUED_LABEL_FORMATTER {
            get {
                return ResourceManager.GetString("MULTIVALUED_LABEL_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MUST_CHECK_MULTIPLE_TO_RETAIN_ALL_VALUES {
            get {
                return ResourceManager.GetString("MUST_CHECK_MULTIPLE_TO_RETAIN_ALL_VALUES", resourceCulture);
            }
        }
        
        internal static string MUST_EXPORT_TO_PRINT_EDOC {
            get {
                return ResourceManager.GetString("MUST_EXPORT_TO_PRINT_EDOC", resourceCulture);
            }
        }
        
        internal static string MUST_SET_TEMPLATE_RIGHTS {
            get {
                return ResourceManager.GetString("MUST_SET_TEMPLATE_RIGHTS", resourceCulture);
            }
        }
        
        internal static string MVFG_COLUMN_HEADER {
            get {
                return ResourceManager.GetString("MVFG_COLUMN_HEADER", resourceCulture);
            }
        }
        
        internal static string MVFG_FIELD_NAME_COLUMN_HEADER {
            get {
                return ResourceManager.GetString("MVFG_FIELD_NAME_COLUMN_HEADER", resourceCulture);
            }
        }
        
        internal static string MVFG_GROUP_NAME_COLUMN_HEADER {
            get {
                return ResourceManager.GetString("MVFG_GROUP_NAME_COLUMN_HEADER", resourceCulture);
            }
        }
        
        internal static string MVFG_HEADER_FORMATTER {
            get {
                return ResourceManager.GetString("MVFG_HEADER_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MVFG_OPTION_FORMATTER {
            get {
                return ResourceManager.GetString("MVFG_OPTION_FORMATTER", resourceCulture);
            }
        }
        
        internal static string MVFG_OPTION_NONE {
            get {
                return ResourceManager.GetString("MVFG_OPTION_NONE", resourceCulture);
            }
        }
        
        internal static string MVFG_TAB_TITLE {
            get {
                return ResourceManager.GetString("MVFG_TAB_TITLE", resourceCulture);
            }
        }
        
        internal static string MY_ACCOUNT {
            get {
                return ResourceManager.GetString("MY_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MY_SAVED_SEARCH {
            get {
                return ResourceManager.GetString("MY_SAVED_SEARCH", resourceCulture);
            }
        }
        
        internal static string N_ENTRIES {
            get {
                return ResourceManager.GetString("N_ENTRIES", resourceCulture);
            }
        }
        
        internal static string N_ENTRIES_SELECTED {
            get {
                return ResourceManager.GetString("N_ENTRIES_SELECTED", resourceCulture);
            }
        }
        
        internal static string N_INVALID_SIGNATURES {
            get {
                return ResourceManager.GetString("N_INVALID_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string N_REMAINING {
            get {
                return ResourceManager.GetString("N_REMAINING", resourceCulture);
            }
        }
        
        internal static string N_SELECTED {
            get {
                return ResourceManager.GetString("N_SELECTED", resourceCulture);
            }
        }
        
        internal static string N_VALID_SIGNATURES {
            get {
                return ResourceManager.GetString("N_VALID_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string N_VALIDATION_ERRORS {
            get {
                return ResourceManager.GetString("N_VALIDATION_ERRORS", resourceCulture);
            }
        }
        
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        internal static string NAME_ALREADY_EXIST_IN_FOLDER_ERROR {
            get {
                return ResourceManager.GetString("NAME_ALREADY_EXIST_IN_FOLDER_ERROR", resourceCulture);
            }
        }
        
        internal static string NAME_ALREADY_EXISTS_IN_FOLDER_FORMATTER {
            get {
                return ResourceManager.GetString("NAME_ALREADY_EXISTS_IN_FOLDER_FORMATTER", resourceCulture);
            }
        }
        
        internal static string NAME_CONFLICT_TITLE {
            get {
                return ResourceManager.GetString("NAME_CONFLICT_TITLE", resourceCulture);
            }
        }
        
        internal static string NAME_PROMPT {
            get {
                return ResourceManager.GetString("NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string NAME_REQUIRED {
            get {
                return ResourceManager.GetString("NAME_REQUIRED", resourceCulture);
            }
        }
        
        internal static string NAME_SEARCH {
            get {
                return ResourceManager.GetString("NAME_SEARCH", resourceCulture);
            }
        }
        
        internal static string NAME_WITH_VERSION {
            get {
                return ResourceManager.GetString("NAME_WITH_VERSION", resourceCulture);
            }
        }
        
        internal static string NAMED_DEVICE {
            get {
                return ResourceManager.GetString("NAMED_DEVICE", resourceCulture);
            }
        }
        
        internal static string NATIVE_VIEW {
            get {
                return ResourceManager.GetString("NATIVE_VIEW", resourceCulture);
            }
        }
        
        internal static string NATIVEIMAGEVIEWER_NEEDS_AUDIT_REASON {
            get {
                return ResourceManager.GetString("NATIVEIMAGEVIEWER_NEEDS_AUDIT_REASON", resourceCulture);
            }
        }
        
        internal static string NATIVEIMAGEVIEWER_NOT_AVAILABLE {
            get {
                return ResourceManager.GetString("NATIVEIMAGEVIEWER_NOT_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NAVIGATION {
            get {
                return ResourceManager.GetString("NAVIGATION", resourceCulture);
            }
        }
        
        internal static string NAVY {
            get {
                return ResourceManager.GetString("NAVY", resourceCulture);
            }
        }
        
        internal static string NEED_TO_BE {
            get {
                return ResourceManager.GetString("NEED_TO_BE", resourceCulture);
            }
        }
        
        internal static string NEED_TO_BE_REVIEWED {
            get {
                return ResourceManager.GetString("NEED_TO_BE_REVIEWED", resourceCulture);
            }
        }
        
        internal static string NEITHER_TYPE {
            get {
                return ResourceManager.GetString("NEITHER_TYPE", resourceCulture);
            }
        }
        
        internal static string NETWORK_SERVER_NOT_FOUND_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("NETWORK_SERVER_NOT_FOUND_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string NEVER {
            get {
                return ResourceManager.GetString("NEVER", resourceCulture);
            }
        }
        
        internal static string NEW {
            get {
                return ResourceManager.GetString("NEW", resourceCulture);
            }
        }
        
        internal static string NEW_COLUMN_PROFILE_CANNOT_BE_BLANK {
            get {
                return ResourceManager.GetString("NEW_COLUMN_PROFILE_CANNOT_BE_BLANK", resourceCulture);
            }
        }
        
        internal static string NEW_COLUMN_PROFILE_NAME {
            get {
                return ResourceManager.GetString("NEW_COLUMN_PROFILE_NAME", resourceCulture);
            }
        }
        
        internal static string NEW_DOCUMENT {
            get {
                return ResourceManager.GetString("NEW_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NEW_DOCUMENT_CREATION_FROM_PAGE_FAILED_ERROR {
            get {
                return ResourceManager.GetString("NEW_DOCUMENT_CREATION_FROM_PAGE_FAILED_ERROR", resourceCulture);
            }
        }
        
        internal static string NEW_DOCUMENT_NEW_STRING {
            get {
                return ResourceManager.GetString("NEW_DOCUMENT_NEW_STRING", resourceCulture);
            }
        }
        
        internal static string NEW_EXCEL_DOCUMENT {
            get {
                return ResourceManager.GetString("NEW_EXCEL_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NEW_FEATURE {
            get {
                return ResourceManager.GetString("NEW_FEATURE", resourceCulture);
            }
        }
        
        internal static string NEW_FILES {
            get {
                return ResourceManager.GetString("NEW_FILES", resourceCulture);
            }
        }
        
        internal static string NEW_FOLDER {
            get {
                return ResourceManager.GetString("NEW_FOLDER", resourceCulture);
            }
        }
        
        internal static string NEW_FOLDER_PROMPT {
            get {
                return ResourceManager.GetString("NEW_FOLDER_PROMPT", resourceCulture);
            }
        }
        
        internal static string NEW_ITEMS_PLACEHOLDER {
            get {
                return ResourceManager.GetString("NEW_ITEMS_PLACEHOLDER", resourceCulture);
            }
        }
        
        internal static string NEW_LINK_TITLE {
            get {
                return ResourceManager.GetString("NEW_LINK_TITLE", resourceCulture);
            }
        }
        
        internal static string NEW_PAGE {
            get {
                return ResourceManager.GetString("NEW_PAGE", resourceCulture);
            }
        }
        
        internal static string NEW_PASSWORD {
            get {
                return ResourceManager.GetString("NEW_PASSWORD", resourceCulture);
            }
        }
        
        internal static string NEW_POWERPOINT_DOCUMENT {
            get {
                return ResourceManager.GetString("NEW_POWERPOINT_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NEW_SCANNING_AVAILABLE {
            get {
                return ResourceManager.GetString("NEW_SCANNING_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NEW_SCANNING_SERVICE_AVAILABLE {
            get {
                return ResourceManager.GetString("NEW_SCANNING_SERVICE_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NEW_SHORTCUT {
            get {
                return ResourceManager.GetString("NEW_SHORTCUT", resourceCulture);
            }
        }
        
        internal static string NEW_SHORTCUT_TITLE {
            get {
                return ResourceManager.GetString("NEW_SHORTCUT_TITLE", resourceCulture);
            }
        }
        
        internal static string NEW_TAG_BASE {
            get {
                return ResourceManager.GetString("NEW_TAG_BASE", resourceCulture);
            }
        }
        
        internal static string NEW_TEMPLATE_NAME_PROMPT {
            get {
                return ResourceManager.GetString("NEW_TEMPLATE_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string NEW_VERSION {
            get {
                return ResourceManager.GetString("NEW_VERSION", resourceCulture);
            }
        }
        
        internal static string NEW_VERSION_CANNOT_BE_ADDED_ON_A_CHECKED_OUT_DOCUMENT {
            get {
                return ResourceManager.GetString("NEW_VERSION_CANNOT_BE_ADDED_ON_A_CHECKED_OUT_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NEW_WORD_DOCUMENT {
            get {
                return ResourceManager.GetString("NEW_WORD_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NEWER_LFWA_PLUGIN_AVAILABLE {
            get {
                return ResourceManager.GetString("NEWER_LFWA_PLUGIN_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NEXT {
            get {
                return ResourceManager.GetString("NEXT", resourceCulture);
            }
        }
        
        internal static string NEXT_DOCUMENT {
            get {
                return ResourceManager.GetString("NEXT_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NEXT_HIT {
            get {
                return ResourceManager.GetString("NEXT_HIT", resourceCulture);
            }
        }
        
        internal static string NEXT_PAGE {
            get {
                return ResourceManager.GetString("NEXT_PAGE", resourceCulture);
            }
        }
        
        internal static string NEXT_PAGE_ACTION_NOT_SUPPORTED_LAST_DOCUMENT {
            get {
                return ResourceManager.GetString("NEXT_PAGE_ACTION_NOT_SUPPORTED_LAST_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string NEXT_PREVIOUS_ACTION_FAILED_ERROR {
            get {
                return ResourceManager.GetString("NEXT_PREVIOUS_ACTION_FAILED_ERROR", resourceCulture);
            }
        }
        
        internal static string NEXT_REVIEW_DATE {
            get {
                return ResourceManager.GetString("NEXT_REVIEW_DATE", resourceCulture);
            }
        }
        
        internal static string NEXT_STEPS {
            get {
                return ResourceManager.GetString("NEXT_STEPS", resourceCulture);
            }
        }
        
        internal static string NO {
            get {
                return ResourceManager.GetString("NO", resourceCulture);
            }
        }
        
        internal static string NO_ACCESS_TO_TAB {
            get {
                return ResourceManager.GetString("NO_ACCESS_TO_TAB", resourceCulture);
            }
        }
        
        internal static string NO_ANNOTATION_IS_SELECTED {
            get {
                return ResourceManager.GetString("NO_ANNOTATION_IS_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_BP_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_BP_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_BP_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_BP_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_CHANGES_TO_SAVE {
            get {
                return ResourceManager.GetString("NO_CHANGES_TO_SAVE", resourceCulture);
            }
        }
        
        internal static string NO_COLUMN_PROFILES {
            get {
                return ResourceManager.GetString("NO_COLUMN_PROFILES", resourceCulture);
            }
        }
        
        internal static string NO_CONTEXT_HITS {
            get {
                return ResourceManager.GetString("NO_CONTEXT_HITS", resourceCulture);
            }
        }
        
        internal static string NO_CUTOFF_INSTRUCTION {
            get {
                return ResourceManager.GetString("NO_CUTOFF_INSTRUCTION", resourceCulture);
            }
        }
        
        internal static string NO_CUTOFF_INSTRUCTION_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_CUTOFF_INSTRUCTION_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_CUTOFF_INSTRUCTION_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_CUTOFF_INSTRUCTION_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_DEFAULT_VOLUME_ASSIGNED_OPTION {
            get {
                return ResourceManager.GetString("NO_DEFAULT_VOLUME_ASSIGNED_OPTION", resourceCulture);
            }
        }
        
        internal static string NO_DEFAULT_VOLUME_ERROR {
            get {
                return ResourceManager.GetString("NO_DEFAULT_VOLUME_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_DISPOSITION_AUTHORITY_ASSIGNED {
            get {
                return ResourceManager.GetString("NO_DISPOSITION_AUTHORITY_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NO_DOC_ANNOTATIONS {
            get {
                return ResourceManager.GetString("NO_DOC_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string NO_DUE_DATE_ASSIGNED {
            get {
                return ResourceManager.GetString("NO_DUE_DATE_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string NO_ED_SELECTED_ERROR {
            get {
                return ResourceManager.GetString("NO_ED_SELECTED_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("NO_ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        internal static string NO_ENTRIES_SELECTED {
            get {
                return ResourceManager.GetString("NO_ENTRIES_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_ENTRY_BP {
            get {
                return ResourceManager.GetString("NO_ENTRY_BP", resourceCulture);
            }
        }
        
        internal static string NO_ENTRY_SELECTED {
            get {
                return ResourceManager.GetString("NO_ENTRY_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_EVENT_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_EVENT_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_EVENT_TYPE_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_EVENT_TYPE_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_EVENTS_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_EVENTS_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_EXIF_DATA {
            get {
                return ResourceManager.GetString("NO_EXIF_DATA", resourceCulture);
            }
        }
        
        internal static string NO_EXPLAINATION {
            get {
                return ResourceManager.GetString("NO_EXPLAINATION", resourceCulture);
            }
        }
        
        internal static string NO_EXPORT_RIGHTS_EXCEPTION {
            get {
                return ResourceManager.GetString("NO_EXPORT_RIGHTS_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string NO_EXT_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_EXT_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_EXTENSIONS_MATCH_CRITERIA {
            get {
                return ResourceManager.GetString("NO_EXTENSIONS_MATCH_CRITERIA", resourceCulture);
            }
        }
        
        internal static string NO_FAVORITE_BP {
            get {
                return ResourceManager.GetString("NO_FAVORITE_BP", resourceCulture);
            }
        }
        
        internal static string NO_FIELD_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_FIELD_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_FIELD_AVAILABLE_WITH_FILTER {
            get {
                return ResourceManager.GetString("NO_FIELD_AVAILABLE_WITH_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_FIELD_FOR_THIS_TRUSTEE {
            get {
                return ResourceManager.GetString("NO_FIELD_FOR_THIS_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string NO_FILE {
            get {
                return ResourceManager.GetString("NO_FILE", resourceCulture);
            }
        }
        
        internal static string NO_FILE_CHOSEN {
            get {
                return ResourceManager.GetString("NO_FILE_CHOSEN", resourceCulture);
            }
        }
        
        internal static string NO_FILE_SELECTED {
            get {
                return ResourceManager.GetString("NO_FILE_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_FILE_UPLOAD_ERROR {
            get {
                return ResourceManager.GetString("NO_FILE_UPLOAD_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_FILE_UPLOADED {
            get {
                return ResourceManager.GetString("NO_FILE_UPLOADED", resourceCulture);
            }
        }
        
        internal static string NO_FILES_UPLOADED {
            get {
                return ResourceManager.GetString("NO_FILES_UPLOADED", resourceCulture);
            }
        }
        
        internal static string NO_FILTER {
            get {
                return ResourceManager.GetString("NO_FILTER", resourceCulture);
            }
        }
        
        internal static string NO_FILTER_RESULTS {
            get {
                return ResourceManager.GetString("NO_FILTER_RESULTS", resourceCulture);
            }
        }
    }
}
