namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string DIGSIG_UPGRADE_PROMPT {
            get {
                return ResourceManager.GetString("DIGSIG_UPGRADE_PROMPT", resourceCulture);
            }
        }
        
        internal static string DIRECT_SHARE_INVALID_API_KEY {
            get {
                return ResourceManager.GetString("DIRECT_SHARE_INVALID_API_KEY", resourceCulture);
            }
        }
        
        internal static string DIRECTION {
            get {
                return ResourceManager.GetString("DIRECTION", resourceCulture);
            }
        }
        
        internal static string DIRECTORY_GROUP {
            get {
                return ResourceManager.GetString("DIRECTORY_GROUP", resourceCulture);
            }
        }
        
        internal static string DIRECTORY_NAMED_USER {
            get {
                return ResourceManager.GetString("DIRECTORY_NAMED_USER", resourceCulture);
            }
        }
        
        internal static string DIRECTORY_USER {
            get {
                return ResourceManager.GetString("DIRECTORY_USER", resourceCulture);
            }
        }
        
        internal static string DISABLE_EDITING {
            get {
                return ResourceManager.GetString("DISABLE_EDITING", resourceCulture);
            }
        }
        
        internal static string DISABLE_PARENTHESIS {
            get {
                return ResourceManager.GetString("DISABLE_PARENTHESIS", resourceCulture);
            }
        }
        
        internal static string DISABLE_WX_WARNING {
            get {
                return ResourceManager.GetString("DISABLE_WX_WARNING", resourceCulture);
            }
        }
        
        internal static string DISABLED {
            get {
                return ResourceManager.GetString("DISABLED", resourceCulture);
            }
        }
        
        internal static string DISCARD {
            get {
                return ResourceManager.GetString("DISCARD", resourceCulture);
            }
        }
        
        internal static string DISCARD_ACCESS_RIGHTS_WARNING {
            get {
                return ResourceManager.GetString("DISCARD_ACCESS_RIGHTS_WARNING", resourceCulture);
            }
        }
        
        internal static string DISCARD_CHANGE_DIALOG {
            get {
                return ResourceManager.GetString("DISCARD_CHANGE_DIALOG", resourceCulture);
            }
        }
        
        internal static string DISCARD_CHANGES_TO_DOCUMENT_CONFIRM {
            get {
                return ResourceManager.GetString("DISCARD_CHANGES_TO_DOCUMENT_CONFIRM", resourceCulture);
            }
        }
        
        internal static string DISCARD_EDIT_FIELD_CHANGES {
            get {
                return ResourceManager.GetString("DISCARD_EDIT_FIELD_CHANGES", resourceCulture);
            }
        }
        
        internal static string DISCARD_TEXT_CHANGES {
            get {
                return ResourceManager.GetString("DISCARD_TEXT_CHANGES", resourceCulture);
            }
        }
        
        internal static string DISCUSSIONS_RIGHT_CREATE_DESC {
            get {
                return ResourceManager.GetString("DISCUSSIONS_RIGHT_CREATE_DESC", resourceCulture);
            }
        }
        
        internal static string DISCUSSIONS_RIGHT_EDIT_DESC {
            get {
                return ResourceManager.GetString("DISCUSSIONS_RIGHT_EDIT_DESC", resourceCulture);
            }
        }
        
        internal static string DISCUSSIONS_RIGHT_READ_DESC {
            get {
                return ResourceManager.GetString("DISCUSSIONS_RIGHT_READ_DESC", resourceCulture);
            }
        }
        
        internal static string DISCUSSIONS_SECURITY_ERROR {
            get {
                return ResourceManager.GetString("DISCUSSIONS_SECURITY_ERROR", resourceCulture);
            }
        }
        
        internal static string DISCUSSIONS_SECURITY_RETRIEVE_ERROR {
            get {
                return ResourceManager.GetString("DISCUSSIONS_SECURITY_RETRIEVE_ERROR", resourceCulture);
            }
        }
        
        internal static string DISPLAY {
            get {
                return ResourceManager.GetString("DISPLAY", resourceCulture);
            }
        }
        
        internal static string DISPLAY_ANNOTATIONS_PROMPT {
            get {
                return ResourceManager.GetString("DISPLAY_ANNOTATIONS_PROMPT", resourceCulture);
            }
        }
        
        internal static string DISPLAY_COLUMNS_DESCRIPTION {
            get {
                return ResourceManager.GetString("DISPLAY_COLUMNS_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string DISPLAY_NAME {
            get {
                return ResourceManager.GetString("DISPLAY_NAME", resourceCulture);
            }
        }
        
        internal static string DISPLAY_OPT_METADATA_PANE {
            get {
                return ResourceManager.GetString("DISPLAY_OPT_METADATA_PANE", resourceCulture);
            }
        }
        
        internal static string DISPLAY_OPTIONS {
            get {
                return ResourceManager.GetString("DISPLAY_OPTIONS", resourceCulture);
            }
        }
        
        internal static string DISPLAY_STAMP_ALPHABETICAL {
            get {
                return ResourceManager.GetString("DISPLAY_STAMP_ALPHABETICAL", resourceCulture);
            }
        }
        
        internal static string DISPLAYING_METADATA_FOR_ENTRY {
            get {
                return ResourceManager.GetString("DISPLAYING_METADATA_FOR_ENTRY", resourceCulture);
            }
        }
        
        internal static string DISPOSED {
            get {
                return ResourceManager.GetString("DISPOSED", resourceCulture);
            }
        }
        
        internal static string DISPOSITION {
            get {
                return ResourceManager.GetString("DISPOSITION", resourceCulture);
            }
        }
        
        internal static string DISPOSITION_ACTION {
            get {
                return ResourceManager.GetString("DISPOSITION_ACTION", resourceCulture);
            }
        }
        
        internal static string DISPOSITION_AUTHORITY {
            get {
                return ResourceManager.GetString("DISPOSITION_AUTHORITY", resourceCulture);
            }
        }
        
        internal static string DISPOSITION_AUTHORITY_ASSIGNED {
            get {
                return ResourceManager.GetString("DISPOSITION_AUTHORITY_ASSIGNED", resourceCulture);
            }
        }
        
        internal static string DISPOSITION_AUTHORITY_SEARCH {
            get {
                return ResourceManager.GetString("DISPOSITION_AUTHORITY_SEARCH", resourceCulture);
            }
        }
        
        internal static string DISPOSITION_SEARCH {
            get {
                return ResourceManager.GetString("DISPOSITION_SEARCH", resourceCulture);
            }
        }
        
        internal static string DISPOSITION_TYPE {
            get {
                return ResourceManager.GetString("DISPOSITION_TYPE", resourceCulture);
            }
        }
        
        internal static string DISPOSITIONED {
            get {
                return ResourceManager.GetString("DISPOSITIONED", resourceCulture);
            }
        }
        
        internal static string DISTANCE_FROM_SELECTED_LOCATION {
            get {
                return ResourceManager.GetString("DISTANCE_FROM_SELECTED_LOCATION", resourceCulture);
            }
        }
        
        internal static string DISTRIBUTED_COMPUTING_CLUSTER_SERVER_NOT_LOCATED_ERROR_MSG {
            get {
                return ResourceManager.GetString("DISTRIBUTED_COMPUTING_CLUSTER_SERVER_NOT_LOCATED_ERROR_MSG", resourceCulture);
            }
        }
        
        internal static string DISTRIBUTION_LIST {
            get {
                return ResourceManager.GetString("DISTRIBUTION_LIST", resourceCulture);
            }
        }
        
        internal static string DISTRIBUTION_LIST_NAME_FORMATTER {
            get {
                return ResourceManager.GetString("DISTRIBUTION_LIST_NAME_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DND_IMPORT_INFORMATION {
            get {
                return ResourceManager.GetString("DND_IMPORT_INFORMATION", resourceCulture);
            }
        }
        
        internal static string DND_INVALID_DROPZONE {
            get {
                return ResourceManager.GetString("DND_INVALID_DROPZONE", resourceCulture);
            }
        }
        
        internal static string DND_NO_RIGHT_IMPORT_INFORMATION {
            get {
                return ResourceManager.GetString("DND_NO_RIGHT_IMPORT_INFORMATION", resourceCulture);
            }
        }
        
        internal static string DO_NOT_SHOW_DIALOG_AGAIN {
            get {
                return ResourceManager.GetString("DO_NOT_SHOW_DIALOG_AGAIN", resourceCulture);
            }
        }
        
        internal static string DO_NOT_SHOW_THIS_DIALOG_AGAIN {
            get {
                return ResourceManager.GetString("DO_NOT_SHOW_THIS_DIALOG_AGAIN", resourceCulture);
            }
        }
        
        internal static string DO_NOT_USE_OFFICE_INTEGRATION {
            get {
                return ResourceManager.GetString("DO_NOT_USE_OFFICE_INTEGRATION", resourceCulture);
            }
        }
        
        internal static string DOC_NAME_AND_REV_FORMATTER {
            get {
                return ResourceManager.GetString("DOC_NAME_AND_REV_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DOC_VIEW_CONNECTION_LOST_ALERT {
            get {
                return ResourceManager.GetString("DOC_VIEW_CONNECTION_LOST_ALERT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT {
            get {
                return ResourceManager.GetString("DOCUMENT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_ALREADY_EXISTS_FORMATTER {
            get {
                return ResourceManager.GetString("DOCUMENT_ALREADY_EXISTS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_CANT_OPEN {
            get {
                return ResourceManager.GetString("DOCUMENT_CANT_OPEN", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_2_COLOR_PNG {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_2_COLOR_PNG", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_2_COLOR_TIFF_LZW {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_2_COLOR_TIFF_LZW", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_BMP {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_BMP", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_DIB {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_DIB", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_GIF {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_GIF", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_JPEG {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_JPEG", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_PDF {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_PDF", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_PNG {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_PNG", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_TEXT {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_TEXT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_TIFFG4 {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_TIFFG4", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_TIFFJPEG {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_TIFFJPEG", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_FORMAT_TIFFLZW {
            get {
                return ResourceManager.GetString("DOCUMENT_FORMAT_TIFFLZW", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_HAS_BEEN_MODIFIED {
            get {
                return ResourceManager.GetString("DOCUMENT_HAS_BEEN_MODIFIED", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_HAS_BEEN_MODIFIED_MESSAGE {
            get {
                return ResourceManager.GetString("DOCUMENT_HAS_BEEN_MODIFIED_MESSAGE", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_HAS_BEEN_MODIFIED_TITLE {
            get {
                return ResourceManager.GetString("DOCUMENT_HAS_BEEN_MODIFIED_TITLE", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_HAS_NO_DIGITAL_SIGNATURES {
            get {
                return ResourceManager.GetString("DOCUMENT_HAS_NO_DIGITAL_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_HAS_NO_ELECTRONIC_FILE_PARAN {
            get {
                return ResourceManager.GetString("DOCUMENT_HAS_NO_ELECTRONIC_FILE_PARAN", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_HAS_NO_TEXT_ERROR {
            get {
                return ResourceManager.GetString("DOCUMENT_HAS_NO_TEXT_ERROR", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_ID {
            get {
                return ResourceManager.GetString("DOCUMENT_ID", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_LOCATION_PROMPT {
            get {
                return ResourceManager.GetString("DOCUMENT_LOCATION_PROMPT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_LOCKED_OTHER_WINDOW {
            get {
                return ResourceManager.GetString("DOCUMENT_LOCKED_OTHER_WINDOW", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_LOWER {
            get {
                return ResourceManager.GetString("DOCUMENT_LOWER", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_MODIFIED_MSG {
            get {
                return ResourceManager.GetString("DOCUMENT_MODIFIED_MSG", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_MODIFIED_OTHER_WINDOW {
            get {
                return ResourceManager.GetString("DOCUMENT_MODIFIED_OTHER_WINDOW", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_NAME_LOOKUP_FAILURE_DEFAULT {
            get {
                return ResourceManager.GetString("DOCUMENT_NAME_LOOKUP_FAILURE_DEFAULT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_NAME_PROMPT {
            get {
                return ResourceManager.GetString("DOCUMENT_NAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_NO_IMAGE_ERROR {
            get {
                return ResourceManager.GetString("DOCUMENT_NO_IMAGE_ERROR", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_NOT_VERSIONED {
            get {
                return ResourceManager.GetString("DOCUMENT_NOT_VERSIONED", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_PROMPT {
            get {
                return ResourceManager.GetString("DOCUMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_PROPERTIES {
            get {
                return ResourceManager.GetString("DOCUMENT_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_RELATIONSHIP {
            get {
                return ResourceManager.GetString("DOCUMENT_RELATIONSHIP", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_RELATIONSHIPS {
            get {
                return ResourceManager.GetString("DOCUMENT_RELATIONSHIPS", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_SECURITY_OPTIONAL_PROMPT {
            get {
                return ResourceManager.GetString("DOCUMENT_SECURITY_OPTIONAL_PROMPT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_SELECTED_TO_BE_SENT_IN_EMAIL {
            get {
                return ResourceManager.GetString("DOCUMENT_SELECTED_TO_BE_SENT_IN_EMAIL", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_SELECTED_TO_BE_SENT_VIA_SHARE {
            get {
                return ResourceManager.GetString("DOCUMENT_SELECTED_TO_BE_SENT_VIA_SHARE", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_SENT_TO_OCR_FAIL {
            get {
                return ResourceManager.GetString("DOCUMENT_SENT_TO_OCR_FAIL", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_SENT_TO_OCR_SUCCESS {
            get {
                return ResourceManager.GetString("DOCUMENT_SENT_TO_OCR_SUCCESS", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_TEXT {
            get {
                return ResourceManager.GetString("DOCUMENT_TEXT", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_VERSION {
            get {
                return ResourceManager.GetString("DOCUMENT_VERSION", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_VIEWER {
            get {
                return ResourceManager.GetString("DOCUMENT_VIEWER", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_VIEWER_SHORTCUTS {
            get {
                return ResourceManager.GetString("DOCUMENT_VIEWER_SHORTCUTS", resourceCulture);
            }
        }
        
        internal static string DOCUMENT_VIEWER_TOOLBAR {
            get {
                return ResourceManager.GetString("DOCUMENT_VIEWER_TOOLBAR", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS {
            get {
                return ResourceManager.GetString("DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_AND_FOLDERS {
            get {
                return ResourceManager.GetString("DOCUMENTS_AND_FOLDERS", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_EXPORTED_PROGRESS {
            get {
                return ResourceManager.GetString("DOCUMENTS_EXPORTED_PROGRESS", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_FORMATTER {
            get {
                return ResourceManager.GetString("DOCUMENTS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_IN_USE {
            get {
                return ResourceManager.GetString("DOCUMENTS_IN_USE", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_IN_USE_VIEW {
            get {
                return ResourceManager.GetString("DOCUMENTS_IN_USE_VIEW", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_LOWERCASE {
            get {
                return ResourceManager.GetString("DOCUMENTS_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_ONLY {
            get {
                return ResourceManager.GetString("DOCUMENTS_ONLY", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_PROMPT {
            get {
                return ResourceManager.GetString("DOCUMENTS_PROMPT", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_PROMPT_LOWER {
            get {
                return ResourceManager.GetString("DOCUMENTS_PROMPT_LOWER", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_SELECTED {
            get {
                return ResourceManager.GetString("DOCUMENTS_SELECTED", resourceCulture);
            }
        }
        
        internal static string DOCUMENTS_WITH_INVALID_SIGNATURES_PROMPT {
            get {
                return ResourceManager.GetString("DOCUMENTS_WITH_INVALID_SIGNATURES_PROMPT", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN {
            get {
                return ResourceManager.GetString("DOCUSIGN", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_ACCOUNT {
            get {
                return ResourceManager.GetString("DOCUSIGN_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_ACCOUNT_ID {
            get {
                return ResourceManager.GetString("DOCUSIGN_ACCOUNT_ID", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_APP_PASSWORD {
            get {
                return ResourceManager.GetString("DOCUSIGN_APP_PASSWORD", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_CONFIG_LABEL {
            get {
                return ResourceManager.GetString("DOCUSIGN_CONFIG_LABEL", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_CREDENTIALS_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("DOCUSIGN_CREDENTIALS_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_CURRENT_ACCOUNT_REMAINS {
            get {
                return ResourceManager.GetString("DOCUSIGN_CURRENT_ACCOUNT_REMAINS", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_GO_TO_OPTIONS {
            get {
                return ResourceManager.GetString("DOCUSIGN_GO_TO_OPTIONS", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_INTEGRATION_KEY {
            get {
                return ResourceManager.GetString("DOCUSIGN_INTEGRATION_KEY", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_NO_ACCOUNT {
            get {
                return ResourceManager.GetString("DOCUSIGN_NO_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_REQUIRED_FIELD_EMPTY {
            get {
                return ResourceManager.GetString("DOCUSIGN_REQUIRED_FIELD_EMPTY", resourceCulture);
            }
        }
        
        internal static string DOCUSIGN_TEMPLATE {
            get {
                return ResourceManager.GetString("DOCUSIGN_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DOES_NOT_CONTAIN {
            get {
                return ResourceManager.GetString("DOES_NOT_CONTAIN", resourceCulture);
            }
        }
        
        internal static string DOES_NOT_EQUAL {
            get {
                return ResourceManager.GetString("DOES_NOT_EQUAL", resourceCulture);
            }
        }
        
        internal static string DOES_NOT_MATCH {
            get {
                return ResourceManager.GetString("DOES_NOT_MATCH", resourceCulture);
            }
        }
        
        internal static string DOMAIN {
            get {
                return ResourceManager.GetString("DOMAIN", resourceCulture);
            }
        }
        
        internal static string DONE {
            get {
                return ResourceManager.GetString("DONE", resourceCulture);
            }
        }
        
        internal static string DOUBLE_CLICK_TO_END {
            get {
                return ResourceManager.GetString("DOUBLE_CLICK_TO_END", resourceCulture);
            }
        }
        
        internal static string DOWN {
            get {
                return ResourceManager.GetString("DOWN", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD {
            get {
                return ResourceManager.GetString("DOWNLOAD", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_AND_CHECKOUT {
            get {
                return ResourceManager.GetString("DOWNLOAD_AND_CHECKOUT", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_AS_READONLY {
            get {
                return ResourceManager.GetString("DOWNLOAD_AS_READONLY", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_BRIEFCASE {
            get {
                return ResourceManager.GetString("DOWNLOAD_BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("DOWNLOAD_ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_ELECTRONIC_FILE_TITLE_CASE {
            get {
                return ResourceManager.GetString("DOWNLOAD_ELECTRONIC_FILE_TITLE_CASE", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_EMAIL {
            get {
                return ResourceManager.GetString("DOWNLOAD_EMAIL", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_FILE_FORMATTER {
            get {
                return ResourceManager.GetString("DOWNLOAD_FILE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_FOLDER_CONTENTS_FORMATTER {
            get {
                return ResourceManager.GetString("DOWNLOAD_FOLDER_CONTENTS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_IMAGE {
            get {
                return ResourceManager.GetString("DOWNLOAD_IMAGE", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_OBNEVIO_WEBTOOLS_AGENT_TITLE {
            get {
                return ResourceManager.GetString("DOWNLOAD_OBNEVIO_WEBTOOLS_AGENT_TITLE", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_METHOD {
            get {
                return ResourceManager.GetString("DOWNLOAD_METHOD", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_OBJECT_FORMATTER {
            get {
                return ResourceManager.GetString("DOWNLOAD_OBJECT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_OPTIONS {
            get {
                return ResourceManager.GetString("DOWNLOAD_OPTIONS", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_SCANNING {
            get {
                return ResourceManager.GetString("DOWNLOAD_SCANNING", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_SCANNING_DESCRIPTION {
            get {
                return ResourceManager.GetString("DOWNLOAD_SCANNING_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_SEARCH_RESULT_FORMATTER {
            get {
                return ResourceManager.GetString("DOWNLOAD_SEARCH_RESULT_FORMATTER", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_VERSION {
            get {
                return ResourceManager.GetString("DOWNLOAD_VERSION", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_WEBTOOLS_AGENT {
            get {
                return ResourceManager.GetString("DOWNLOAD_WEBTOOLS_AGENT", resourceCulture);
            }
        }
        
        internal static string DOWNLOAD_WEBTOOLS_AGENT_FROM_OPTIONS {
            get {
                return ResourceManager.GetString("DOWNLOAD_WEBTOOLS_AGENT_FROM_OPTIONS", resourceCulture);
            }
        }
        
        internal static string DOWNLOADING_DOCUMENT_PROMPT {
            get {
                return ResourceManager.GetString("DOWNLOADING_DOCUMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string DRAG_AND_DROP_IMPORT_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("DRAG_AND_DROP_IMPORT_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        internal static string DRAG_TO_NEW_LOCATION {
            get {
                return ResourceManager.GetString("DRAG_TO_NEW_LOCATION", resourceCulture);
            }
        }
        
        internal static string DROP_DOCUMENT_CONFIRM_ONE {
            get {
                return ResourceManager.GetString("DROP_DOCUMENT_CONFIRM_ONE", resourceCulture);
            }
        }
        
        internal static string DROP_DOCUMENT_CONFIRM_TWO {
            get {
                return ResourceManager.GetString("DROP_DOCUMENT_CONFIRM_TWO", resourceCulture);
            }
        }
        
        internal static string DROP_DOCUMENT_DELETE_DOCUMENT_CONFIRM {
            get {
                return ResourceManager.GetString("DROP_DOCUMENT_DELETE_DOCUMENT_CONFIRM", resourceCulture);
            }
        }
        
        internal static string DROP_DOCUMENT_DELETE_DOCUMENT_CONFIRM_MULTIPLE {
            get {
                return ResourceManager.GetString("DROP_DOCUMENT_DELETE_DOCUMENT_CONFIRM_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string DROP_FILES_FOLDERS_HERE {
            get {
                return ResourceManager.GetString("DROP_FILES_FOLDERS_HERE", resourceCulture);
            }
        }
        
        internal static string DROP_FILES_HERE {
            get {
                return ResourceManager.GetString("DROP_FILES_HERE", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_MOVE {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_MOVE", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_MOVE_DOCUMENT {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_MOVE_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_MOVE_ENTRIES {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_MOVE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_MOVE_FOLDER {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_MOVE_FOLDER", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_MOVE_PAGES {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_MOVE_PAGES", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_RECYCLE_ENTRIES {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_RECYCLE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_RECYCLE_ENTRY {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_RECYCLE_ENTRY", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_RESTORE_ENTRIES {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_RESTORE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string DROP_HERE_TO_RESTORE_ENTRY {
            get {
                return ResourceManager.GetString("DROP_HERE_TO_RESTORE_ENTRY", resourceCulture);
            }
        }
        
        internal static string DROPDOWN {
            get {
                return ResourceManager.GetString("DROPDOWN", resourceCulture);
            }
        }
        
        internal static string DROPDOWN_DEFAULT_ANYTIME {
            get {
                return ResourceManager.GetString("DROPDOWN_DEFAULT_ANYTIME", resourceCulture);
            }
        }
        
        internal static string DROPDOWN_DEFAULT_SELECT {
            get {
                return ResourceManager.GetString("DROPDOWN_DEFAULT_SELECT", resourceCulture);
            }
        }
        
        internal static string DS_NO_TEMPLATES_FOUND {
            get {
                return ResourceManager.GetString("DS_NO_TEMPLATES_FOUND", resourceCulture);
            }
        }
        
        internal static string DS_ONLY_DOCUMENTS_ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("DS_ONLY_DOCUMENTS_ERROR_MESSAGE", resourceCulture);
            }
        }
        
        internal static string DUE_DATE {
            get {
                return ResourceManager.GetString("DUE_DATE", resourceCulture);
            }
        }
    }
}
