namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string CLICK_TO_DOWNLOAD_WEBTOOLS_FORMATTER {
            get {
                return ResourceManager.GetString("CLICK_TO_DOWNLOAD_WEBTOOLS_FORMATTER", resourceCulture);
            }
        }

        internal static string CLIENT_ID {
            get {
                return ResourceManager.GetString("CLIENT_ID", resourceCulture);
            }
        }

        internal static string CLIPBOARD_CONFIRM_PAGE_NOT_VALID {
            get {
                return ResourceManager.GetString("CLIPBOARD_CONFIRM_PAGE_NOT_VALID", resourceCulture);
            }
        }

        internal static string CLIPBOARD_CONFIRM_PAGE_RANGE_FORMATTER {
            get {
                return ResourceManager.GetString("CLIPBOARD_CONFIRM_PAGE_RANGE_FORMATTER", resourceCulture);
            }
        }

        internal static string CLIPBOARD_CONFIRM_PAGE_RANGE_FORMATTER_2 {
            get {
                return ResourceManager.GetString("CLIPBOARD_CONFIRM_PAGE_RANGE_FORMATTER_2", resourceCulture);
            }
        }

        internal static string CLIPBOARD_CONFIRM_PAGE_RANGE_NOT_VALID {
            get {
                return ResourceManager.GetString("CLIPBOARD_CONFIRM_PAGE_RANGE_NOT_VALID", resourceCulture);
            }
        }

        internal static string CLIPBOARD_CONFIRM_TITLE {
            get {
                return ResourceManager.GetString("CLIPBOARD_CONFIRM_TITLE", resourceCulture);
            }
        }

        internal static string CLIPBOARD_EMPTY_ERROR {
            get {
                return ResourceManager.GetString("CLIPBOARD_EMPTY_ERROR", resourceCulture);
            }
        }

        internal static string CLIPBOARD_PASTE_COMMAND_OR_TARGET_OBJECT_NULL_ERROR {
            get {
                return ResourceManager.GetString("CLIPBOARD_PASTE_COMMAND_OR_TARGET_OBJECT_NULL_ERROR", resourceCulture);
            }
        }

        internal static string CLIPBOARD_SETTINGS {
            get {
                return ResourceManager.GetString("CLIPBOARD_SETTINGS", resourceCulture);
            }
        }

        internal static string CLIPBOARDCOMMAND_BOTH_FILEDS_FILLED {
            get {
                return ResourceManager.GetString("CLIPBOARDCOMMAND_BOTH_FILEDS_FILLED", resourceCulture);
            }
        }

        internal static string CLIPBOARDCOMMAND_EMPTY_FIELDS {
            get {
                return ResourceManager.GetString("CLIPBOARDCOMMAND_EMPTY_FIELDS", resourceCulture);
            }
        }

        internal static string CLIPBOARDCOMMAND_INVALID_COMMAND {
            get {
                return ResourceManager.GetString("CLIPBOARDCOMMAND_INVALID_COMMAND", resourceCulture);
            }
        }

        internal static string CLIPBOARDCOMMAND_INVALID_DOCTYPE {
            get {
                return ResourceManager.GetString("CLIPBOARDCOMMAND_INVALID_DOCTYPE", resourceCulture);
            }
        }

        internal static string CLIPBOARDCOMMAND_NULL_REPOSITORY_NAME {
            get {
                return ResourceManager.GetString("CLIPBOARDCOMMAND_NULL_REPOSITORY_NAME", resourceCulture);
            }
        }

        internal static string CLIPBOARDTARGET_INVALID_COMMAND {
            get {
                return ResourceManager.GetString("CLIPBOARDTARGET_INVALID_COMMAND", resourceCulture);
            }
        }

        internal static string CLIPBOARDTARGET_INVALID_DOCHANDLE {
            get {
                return ResourceManager.GetString("CLIPBOARDTARGET_INVALID_DOCHANDLE", resourceCulture);
            }
        }

        internal static string CLOCKWISE {
            get {
                return ResourceManager.GetString("CLOCKWISE", resourceCulture);
            }
        }

        internal static string CLOSE {
            get {
                return ResourceManager.GetString("CLOSE", resourceCulture);
            }
        }

        internal static string CLOSE_CTRL_MSG {
            get {
                return ResourceManager.GetString("CLOSE_CTRL_MSG", resourceCulture);
            }
        }

        internal static string CLOSE_CTRL_MSG_2 {
            get {
                return ResourceManager.GetString("CLOSE_CTRL_MSG_2", resourceCulture);
            }
        }

        internal static string CLOSE_DOCUMENT_SEARCH {
            get {
                return ResourceManager.GetString("CLOSE_DOCUMENT_SEARCH", resourceCulture);
            }
        }

        internal static string CLOSED {
            get {
                return ResourceManager.GetString("CLOSED", resourceCulture);
            }
        }

        internal static string CLOSED_REVERSED {
            get {
                return ResourceManager.GetString("CLOSED_REVERSED", resourceCulture);
            }
        }

        internal static string CLOUD_IMPORT_SERVICES_CONFIG {
            get {
                return ResourceManager.GetString("CLOUD_IMPORT_SERVICES_CONFIG", resourceCulture);
            }
        }

        internal static string CLOUD_IMPORT_SERVICES_FQDN_WARNING {
            get {
                return ResourceManager.GetString("CLOUD_IMPORT_SERVICES_FQDN_WARNING", resourceCulture);
            }
        }

        internal static string CLOUD_IMPORT_SERVICES_NOT_INSTALLED {
            get {
                return ResourceManager.GetString("CLOUD_IMPORT_SERVICES_NOT_INSTALLED", resourceCulture);
            }
        }

        internal static string CLOUD_LANDING_PAGE_LINK {
            get {
                return ResourceManager.GetString("CLOUD_LANDING_PAGE_LINK", resourceCulture);
            }
        }

        internal static string CLOUD_LOGIN_ERROR {
            get {
                return ResourceManager.GetString("CLOUD_LOGIN_ERROR", resourceCulture);
            }
        }

        internal static string CLOUDSERVICES_URI {
            get {
                return ResourceManager.GetString("CLOUDSERVICES_URI", resourceCulture);
            }
        }

        internal static string CMD_ACCESS_RIGHTS {
            get {
                return ResourceManager.GetString("CMD_ACCESS_RIGHTS", resourceCulture);
            }
        }

        internal static string CMD_ACCESSION_CONFIRM {
            get {
                return ResourceManager.GetString("CMD_ACCESSION_CONFIRM", resourceCulture);
            }
        }

        internal static string CMD_ACCOUNT {
            get {
                return ResourceManager.GetString("CMD_ACCOUNT", resourceCulture);
            }
        }

        internal static string CMD_ADD_REPLACE_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("CMD_ADD_REPLACE_ELECTRONIC_FILE", resourceCulture);
            }
        }

        internal static string CMD_ADD_STAR_ITEM {
            get {
                return ResourceManager.GetString("CMD_ADD_STAR_ITEM", resourceCulture);
            }
        }

        internal static string CMD_ADD_TAG_TO_CASE {
            get {
                return ResourceManager.GetString("CMD_ADD_TAG_TO_CASE", resourceCulture);
            }
        }

        internal static string CMD_ADD_VERSION_COMMENT {
            get {
                return ResourceManager.GetString("CMD_ADD_VERSION_COMMENT", resourceCulture);
            }
        }

        internal static string CMD_ATTACHMENT {
            get {
                return ResourceManager.GetString("CMD_ATTACHMENT", resourceCulture);
            }
        }

        internal static string CMD_AUDIT {
            get {
                return ResourceManager.GetString("CMD_AUDIT", resourceCulture);
            }
        }

        internal static string CMD_AUDIT_ONPREMISES {
            get {
                return ResourceManager.GetString("CMD_AUDIT_ONPREMISES", resourceCulture);
            }
        }

        internal static string CMD_AUTO_VERSION_CHILDREN_OFF {
            get {
                return ResourceManager.GetString("CMD_AUTO_VERSION_CHILDREN_OFF", resourceCulture);
            }
        }

        internal static string CMD_AUTO_VERSION_CHILDREN_ON {
            get {
                return ResourceManager.GetString("CMD_AUTO_VERSION_CHILDREN_ON", resourceCulture);
            }
        }

        internal static string CMD_BOTTOM_TO_TOP {
            get {
                return ResourceManager.GetString("CMD_BOTTOM_TO_TOP", resourceCulture);
            }
        }

        internal static string CMD_BRIEFCASE_EXPAND {
            get {
                return ResourceManager.GetString("CMD_BRIEFCASE_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_CALLOUT_TEXT {
            get {
                return ResourceManager.GetString("CMD_CALLOUT_TEXT", resourceCulture);
            }
        }

        internal static string CMD_CHECK_IN {
            get {
                return ResourceManager.GetString("CMD_CHECK_IN", resourceCulture);
            }
        }

        internal static string CMD_CHECK_IN_OR_OUT {
            get {
                return ResourceManager.GetString("CMD_CHECK_IN_OR_OUT", resourceCulture);
            }
        }

        internal static string CMD_CHECK_OUT {
            get {
                return ResourceManager.GetString("CMD_CHECK_OUT", resourceCulture);
            }
        }

        internal static string CMD_CHECK_OUT_DETAILS {
            get {
                return ResourceManager.GetString("CMD_CHECK_OUT_DETAILS", resourceCulture);
            }
        }

        internal static string CMD_CHECKED_OUT_DOCUMENTS {
            get {
                return ResourceManager.GetString("CMD_CHECKED_OUT_DOCUMENTS", resourceCulture);
            }
        }

        internal static string CMD_CLEAR_SELECTION {
            get {
                return ResourceManager.GetString("CMD_CLEAR_SELECTION", resourceCulture);
            }
        }

        internal static string CMD_CLOSE_RECORD {
            get {
                return ResourceManager.GetString("CMD_CLOSE_RECORD", resourceCulture);
            }
        }

        internal static string CMD_COPY {
            get {
                return ResourceManager.GetString("CMD_COPY", resourceCulture);
            }
        }

        internal static string CMD_COPY_LINK {
            get {
                return ResourceManager.GetString("CMD_COPY_LINK", resourceCulture);
            }
        }

        internal static string CMD_COPY_PAGE {
            get {
                return ResourceManager.GetString("CMD_COPY_PAGE", resourceCulture);
            }
        }

        internal static string CMD_CREATE_RECORD_SERIES {
            get {
                return ResourceManager.GetString("CMD_CREATE_RECORD_SERIES", resourceCulture);
            }
        }

        internal static string CMD_CREATE_RECORD_SERIES_EXPAND {
            get {
                return ResourceManager.GetString("CMD_CREATE_RECORD_SERIES_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_CUT {
            get {
                return ResourceManager.GetString("CMD_CUT", resourceCulture);
            }
        }

        internal static string CMD_CUT_PAGE {
            get {
                return ResourceManager.GetString("CMD_CUT_PAGE", resourceCulture);
            }
        }

        internal static string CMD_CUTOFF_RECORD {
            get {
                return ResourceManager.GetString("CMD_CUTOFF_RECORD", resourceCulture);
            }
        }

        internal static string CMD_DELETE {
            get {
                return ResourceManager.GetString("CMD_DELETE", resourceCulture);
            }
        }

        internal static string CMD_DELETE_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("CMD_DELETE_ELECTRONIC_FILE", resourceCulture);
            }
        }

        internal static string CMD_DESTROY_RECORD {
            get {
                return ResourceManager.GetString("CMD_DESTROY_RECORD", resourceCulture);
            }
        }

        internal static string CMD_DIGITAL_SIGNATURES {
            get {
                return ResourceManager.GetString("CMD_DIGITAL_SIGNATURES", resourceCulture);
            }
        }

        internal static string CMD_DISCARD_TEXT_CHANGES {
            get {
                return ResourceManager.GetString("CMD_DISCARD_TEXT_CHANGES", resourceCulture);
            }
        }

        internal static string CMD_DISPLAY_1_COLUMN {
            get {
                return ResourceManager.GetString("CMD_DISPLAY_1_COLUMN", resourceCulture);
            }
        }

        internal static string CMD_DISPLAY_N_COLUMNS {
            get {
                return ResourceManager.GetString("CMD_DISPLAY_N_COLUMNS", resourceCulture);
            }
        }

        internal static string CMD_DISPLAY_SCROLLING_MODE {
            get {
                return ResourceManager.GetString("CMD_DISPLAY_SCROLLING_MODE", resourceCulture);
            }
        }

        internal static string CMD_DISPLAY_SINGLE_ROW_MODE {
            get {
                return ResourceManager.GetString("CMD_DISPLAY_SINGLE_ROW_MODE", resourceCulture);
            }
        }

        internal static string CMD_DOCUSIGN {
            get {
                return ResourceManager.GetString("CMD_DOCUSIGN", resourceCulture);
            }
        }

        internal static string CMD_EDIT {
            get {
                return ResourceManager.GetString("CMD_EDIT", resourceCulture);
            }
        }

        internal static string CMD_EDIT_CASE {
            get {
                return ResourceManager.GetString("CMD_EDIT_CASE", resourceCulture);
            }
        }

        internal static string CMD_EDIT_TEXT {
            get {
                return ResourceManager.GetString("CMD_EDIT_TEXT", resourceCulture);
            }
        }

        internal static string CMD_EDIT_WITH {
            get {
                return ResourceManager.GetString("CMD_EDIT_WITH", resourceCulture);
            }
        }

        internal static string CMD_ELECTRONIC_FILE_EXPAND {
            get {
                return ResourceManager.GetString("CMD_ELECTRONIC_FILE_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_ELLIPSE {
            get {
                return ResourceManager.GetString("CMD_ELLIPSE", resourceCulture);
            }
        }

        internal static string CMD_ENABLE_VERSIONING {
            get {
                return ResourceManager.GetString("CMD_ENABLE_VERSIONING", resourceCulture);
            }
        }

        internal static string CMD_EXPORT {
            get {
                return ResourceManager.GetString("CMD_EXPORT", resourceCulture);
            }
        }

        internal static string CMD_EXPORT_BRIEFCASE {
            get {
                return ResourceManager.GetString("CMD_EXPORT_BRIEFCASE", resourceCulture);
            }
        }

        internal static string CMD_EXPORT_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_EXPORT_DOCUMENT", resourceCulture);
            }
        }

        internal static string CMD_EXPORT_FILE_PLAN {
            get {
                return ResourceManager.GetString("CMD_EXPORT_FILE_PLAN", resourceCulture);
            }
        }

        internal static string CMD_EXPORT_FILE_PLAN_DISPOSITION_INSTRUCTION {
            get {
                return ResourceManager.GetString("CMD_EXPORT_FILE_PLAN_DISPOSITION_INSTRUCTION", resourceCulture);
            }
        }

        internal static string CMD_EXPORT_FOLDER_CONTENTS_EXPAND {
            get {
                return ResourceManager.GetString("CMD_EXPORT_FOLDER_CONTENTS_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_EXPORT_FOLDERCONTENTS {
            get {
                return ResourceManager.GetString("CMD_EXPORT_FOLDERCONTENTS", resourceCulture);
            }
        }

        internal static string CMD_EXPORT_SEARCHRESULTS {
            get {
                return ResourceManager.GetString("CMD_EXPORT_SEARCHRESULTS", resourceCulture);
            }
        }

        internal static string CMD_EXTRACT_TEXT {
            get {
                return ResourceManager.GetString("CMD_EXTRACT_TEXT", resourceCulture);
            }
        }

        internal static string CMD_FEEDBACK {
            get {
                return ResourceManager.GetString("CMD_FEEDBACK", resourceCulture);
            }
        }

        internal static string CMD_FIELD_COLUMNS {
            get {
                return ResourceManager.GetString("CMD_FIELD_COLUMNS", resourceCulture);
            }
        }

        internal static string CMD_FIELDS_EXPAND {
            get {
                return ResourceManager.GetString("CMD_FIELDS_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_FILE {
            get {
                return ResourceManager.GetString("CMD_FILE", resourceCulture);
            }
        }

        internal static string CMD_FIND {
            get {
                return ResourceManager.GetString("CMD_FIND", resourceCulture);
            }
        }

        internal static string CMD_FIND_NEXT {
            get {
                return ResourceManager.GetString("CMD_FIND_NEXT", resourceCulture);
            }
        }

        internal static string CMD_FIRST_PAGE {
            get {
                return ResourceManager.GetString("CMD_FIRST_PAGE", resourceCulture);
            }
        }

        internal static string CMD_FIT_TO_HEIGHT {
            get {
                return ResourceManager.GetString("CMD_FIT_TO_HEIGHT", resourceCulture);
            }
        }

        internal static string CMD_FIT_TO_WIDTH {
            get {
                return ResourceManager.GetString("CMD_FIT_TO_WIDTH", resourceCulture);
            }
        }

        internal static string CMD_FIT_TO_WINDOW {
            get {
                return ResourceManager.GetString("CMD_FIT_TO_WINDOW", resourceCulture);
            }
        }

        internal static string CMD_FREEHAND {
            get {
                return ResourceManager.GetString("CMD_FREEHAND", resourceCulture);
            }
        }

        internal static string CMD_FREEZE_RECORD {
            get {
                return ResourceManager.GetString("CMD_FREEZE_RECORD", resourceCulture);
            }
        }

        internal static string CMD_FROZEN_STATUS {
            get {
                return ResourceManager.GetString("CMD_FROZEN_STATUS", resourceCulture);
            }
        }

        internal static string CMD_FULL_SCREEN_MODE {
            get {
                return ResourceManager.GetString("CMD_FULL_SCREEN_MODE", resourceCulture);
            }
        }

        internal static string CMD_GENERATE_PAGES {
            get {
                return ResourceManager.GetString("CMD_GENERATE_PAGES", resourceCulture);
            }
        }

        internal static string CMD_GENERATE_REPORTS {
            get {
                return ResourceManager.GetString("CMD_GENERATE_REPORTS", resourceCulture);
            }
        }

        internal static string CMD_GO_TO_ENTRY_BROWSER {
            get {
                return ResourceManager.GetString("CMD_GO_TO_ENTRY_BROWSER", resourceCulture);
            }
        }

        internal static string CMD_GOTO_PAGE {
            get {
                return ResourceManager.GetString("CMD_GOTO_PAGE", resourceCulture);
            }
        }

        internal static string CMD_HIGHLIGHT {
            get {
                return ResourceManager.GetString("CMD_HIGHLIGHT", resourceCulture);
            }
        }

        internal static string CMD_IMAGE {
            get {
                return ResourceManager.GetString("CMD_IMAGE", resourceCulture);
            }
        }

        internal static string CMD_IMAGES_EXPAND {
            get {
                return ResourceManager.GetString("CMD_IMAGES_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_IMPORT {
            get {
                return ResourceManager.GetString("CMD_IMPORT", resourceCulture);
            }
        }

        internal static string CMD_IMPORT_EXPAND {
            get {
                return ResourceManager.GetString("CMD_IMPORT_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_JOURNAL {
            get {
                return ResourceManager.GetString("CMD_JOURNAL", resourceCulture);
            }
        }

        internal static string CMD_LABEL_LATEST_VERSION {
            get {
                return ResourceManager.GetString("CMD_LABEL_LATEST_VERSION", resourceCulture);
            }
        }

        internal static string CMD_LAST_PAGE {
            get {
                return ResourceManager.GetString("CMD_LAST_PAGE", resourceCulture);
            }
        }

        internal static string CMD_LEFT_TO_RIGHT {
            get {
                return ResourceManager.GetString("CMD_LEFT_TO_RIGHT", resourceCulture);
            }
        }

        internal static string CMD_LINE {
            get {
                return ResourceManager.GetString("CMD_LINE", resourceCulture);
            }
        }

        internal static string CMD_LIST_CONTENTS_EXPAND {
            get {
                return ResourceManager.GetString("CMD_LIST_CONTENTS_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_MEDIA_TRANSCRIPTION {
            get {
                return ResourceManager.GetString("CMD_MEDIA_TRANSCRIPTION", resourceCulture);
            }
        }

        internal static string CMD_METADATA_REPORT {
            get {
                return ResourceManager.GetString("CMD_METADATA_REPORT", resourceCulture);
            }
        }

        internal static string CMD_MIGRATE_ENTRIES {
            get {
                return ResourceManager.GetString("CMD_MIGRATE_ENTRIES", resourceCulture);
            }
        }

        internal static string CMD_MODIFY_RIGHTS {
            get {
                return ResourceManager.GetString("CMD_MODIFY_RIGHTS", resourceCulture);
            }
        }

        internal static string CMD_MORE_BPS {
            get {
                return ResourceManager.GetString("CMD_MORE_BPS", resourceCulture);
            }
        }

        internal static string CMD_MORE_STAMPS {
            get {
                return ResourceManager.GetString("CMD_MORE_STAMPS", resourceCulture);
            }
        }

        internal static string CMD_MOVE_PAGE_TO_FOLDER {
            get {
                return ResourceManager.GetString("CMD_MOVE_PAGE_TO_FOLDER", resourceCulture);
            }
        }

        internal static string CMD_MOVE_TO_FOLDER {
            get {
                return ResourceManager.GetString("CMD_MOVE_TO_FOLDER", resourceCulture);
            }
        }

        internal static string CMD_NEW_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_NEW_DOCUMENT", resourceCulture);
            }
        }

        internal static string CMD_NEW_DOCUMENT_NEW_STRING {
            get {
                return ResourceManager.GetString("CMD_NEW_DOCUMENT_NEW_STRING", resourceCulture);
            }
        }

        internal static string CMD_NEW_EXCEL_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_NEW_EXCEL_DOCUMENT", resourceCulture);
            }
        }

        internal static string CMD_NEW_FOLDER {
            get {
                return ResourceManager.GetString("CMD_NEW_FOLDER", resourceCulture);
            }
        }

        internal static string CMD_NEW_PAGE {
            get {
                return ResourceManager.GetString("CMD_NEW_PAGE", resourceCulture);
            }
        }

        internal static string CMD_NEW_POWERPOINT_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_NEW_POWERPOINT_DOCUMENT", resourceCulture);
            }
        }

        internal static string CMD_NEW_SHORTCUT {
            get {
                return ResourceManager.GetString("CMD_NEW_SHORTCUT", resourceCulture);
            }
        }

        internal static string CMD_NEW_WORD_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_NEW_WORD_DOCUMENT", resourceCulture);
            }
        }

        internal static string CMD_NEXT_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_NEXT_DOCUMENT", resourceCulture);
            }
        }

        internal static string CMD_NEXT_HIT {
            get {
                return ResourceManager.GetString("CMD_NEXT_HIT", resourceCulture);
            }
        }

        internal static string CMD_NEXT_PAGE {
            get {
                return ResourceManager.GetString("CMD_NEXT_PAGE", resourceCulture);
            }
        }

        internal static string CMD_OCR_STATUS {
            get {
                return ResourceManager.GetString("CMD_OCR_STATUS", resourceCulture);
            }
        }

        internal static string CMD_OPEN {
            get {
                return ResourceManager.GetString("CMD_OPEN", resourceCulture);
            }
        }

        internal static string CMD_OPEN_EDIT_MODE_EXCEL {
            get {
                return ResourceManager.GetString("CMD_OPEN_EDIT_MODE_EXCEL", resourceCulture);
            }
        }

        internal static string CMD_OPEN_EDIT_MODE_EXCEL_READONLY {
            get {
                return ResourceManager.GetString("CMD_OPEN_EDIT_MODE_EXCEL_READONLY", resourceCulture);
            }
        }

        internal static string CMD_OPEN_EDIT_MODE_PPT {
            get {
                return ResourceManager.GetString("CMD_OPEN_EDIT_MODE_PPT", resourceCulture);
            }
        }

        internal static string CMD_OPEN_EDIT_MODE_PPT_READONLY {
            get {
                return ResourceManager.GetString("CMD_OPEN_EDIT_MODE_PPT_READONLY", resourceCulture);
            }
        }

        internal static string CMD_OPEN_EDIT_MODE_WORD {
            get {
                return ResourceManager.GetString("CMD_OPEN_EDIT_MODE_WORD", resourceCulture);
            }
        }

        internal static string CMD_OPEN_EDIT_MODE_WORD_READONLY {
            get {
                return ResourceManager.GetString("CMD_OPEN_EDIT_MODE_WORD_READONLY", resourceCulture);
            }
        }

        internal static string CMD_OPEN_IN_WEBDAV {
            get {
                return ResourceManager.GetString("CMD_OPEN_IN_WEBDAV", resourceCulture);
            }
        }

        internal static string CMD_OPEN_PAGES {
            get {
                return ResourceManager.GetString("CMD_OPEN_PAGES", resourceCulture);
            }
        }

        internal static string CMD_OPEN_WITH_OFFICE_PLUGIN_EXCEL {
            get {
                return ResourceManager.GetString("CMD_OPEN_WITH_OFFICE_PLUGIN_EXCEL", resourceCulture);
            }
        }

        internal static string CMD_OPEN_WITH_OFFICE_PLUGIN_EXCEL_READONLY {
            get {
                return ResourceManager.GetString("CMD_OPEN_WITH_OFFICE_PLUGIN_EXCEL_READONLY", resourceCulture);
            }
        }

        internal static string CMD_OPEN_WITH_OFFICE_PLUGIN_PPT {
            get {
                return ResourceManager.GetString("CMD_OPEN_WITH_OFFICE_PLUGIN_PPT", resourceCulture);
            }
        }

        internal static string CMD_OPEN_WITH_OFFICE_PLUGIN_PPT_READONLY {
            get {
                return ResourceManager.GetString("CMD_OPEN_WITH_OFFICE_PLUGIN_PPT_READONLY", resourceCulture);
            }
        }

        internal static string CMD_OPEN_WITH_OFFICE_PLUGIN_WORD {
            get {
                return ResourceManager.GetString("CMD_OPEN_WITH_OFFICE_PLUGIN_WORD", resourceCulture);
            }
        }

        internal static string CMD_OPEN_WITH_OFFICE_PLUGIN_WORD_READONLY {
            get {
                return ResourceManager.GetString("CMD_OPEN_WITH_OFFICE_PLUGIN_WORD_READONLY", resourceCulture);
            }
        }

        internal static string CMD_PAGE_DISPLAY {
            get {
                return ResourceManager.GetString("CMD_PAGE_DISPLAY", resourceCulture);
            }
        }

        internal static string CMD_PAN_TOOL {
            get {
                return ResourceManager.GetString("CMD_PAN_TOOL", resourceCulture);
            }
        }

        internal static string CMD_PANE_BP {
            get {
                return ResourceManager.GetString("CMD_PANE_BP", resourceCulture);
            }
        }

        internal static string CMD_PANE_IMAGE {
            get {
                return ResourceManager.GetString("CMD_PANE_IMAGE", resourceCulture);
            }
        }

        internal static string CMD_PANE_METADATA {
            get {
                return ResourceManager.GetString("CMD_PANE_METADATA", resourceCulture);
            }
        }

        internal static string CMD_PANE_TEXT {
            get {
                return ResourceManager.GetString("CMD_PANE_TEXT", resourceCulture);
            }
        }

        internal static string CMD_PANE_THUMBNAIL {
            get {
                return ResourceManager.GetString("CMD_PANE_THUMBNAIL", resourceCulture);
            }
        }

        internal static string CMD_PASTE {
            get {
                return ResourceManager.GetString("CMD_PASTE", resourceCulture);
            }
        }

        internal static string CMD_PASTE_FOLDER_ONLY {
            get {
                return ResourceManager.GetString("CMD_PASTE_FOLDER_ONLY", resourceCulture);
            }
        }

        internal static string CMD_PASTE_PAGE {
            get {
                return ResourceManager.GetString("CMD_PASTE_PAGE", resourceCulture);
            }
        }

        internal static string CMD_PASTE_SHORTCUT {
            get {
                return ResourceManager.GetString("CMD_PASTE_SHORTCUT", resourceCulture);
            }
        }

        internal static string CMD_PDF_EXPAND {
            get {
                return ResourceManager.GetString("CMD_PDF_EXPAND", resourceCulture);
            }
        }

        internal static string CMD_PIN_ITEM {
            get {
                return ResourceManager.GetString("CMD_PIN_ITEM", resourceCulture);
            }
        }

        internal static string CMD_POLYGON {
            get {
                return ResourceManager.GetString("CMD_POLYGON", resourceCulture);
            }
        }

        internal static string CMD_PREVIOUS_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_PREVIOUS_DOCUMENT", resourceCulture);
            }
        }

        internal static string CMD_PREVIOUS_HIT {
            get {
                return ResourceManager.GetString("CMD_PREVIOUS_HIT", resourceCulture);
            }
        }

        internal static string CMD_PREVIOUS_PAGE {
            get {
                return ResourceManager.GetString("CMD_PREVIOUS_PAGE", resourceCulture);
            }
        }

        internal static string CMD_PRINT {
            get {
                return ResourceManager.GetString("CMD_PRINT", resourceCulture);
            }
        }

        internal static string CMD_PRINT_FILE_PLAN {
            get {
                return ResourceManager.GetString("CMD_PRINT_FILE_PLAN", resourceCulture);
            }
        }

        internal static string CMD_PRINT_FILE_PLAN_DISPOSITION_INSTRUCTION {
            get {
                return ResourceManager.GetString("CMD_PRINT_FILE_PLAN_DISPOSITION_INSTRUCTION", resourceCulture);
            }
        }

        internal static string CMD_PRINT_LIST_CONTENTS {
            get {
                return ResourceManager.GetString("CMD_PRINT_LIST_CONTENTS", resourceCulture);
            }
        }

        internal static string CMD_PRINT_METADATA_SUMMARY {
            get {
                return ResourceManager.GetString("CMD_PRINT_METADATA_SUMMARY", resourceCulture);
            }
        }

        internal static string CMD_PROPERTIES {
            get {
                return ResourceManager.GetString("CMD_PROPERTIES", resourceCulture);
            }
        }

        internal static string CMD_PROPERTIES_BRO {
            get {
                return ResourceManager.GetString("CMD_PROPERTIES_BRO", resourceCulture);
            }
        }

        internal static string CMD_PUT_UNDER_VERSION_CONTROL {
            get {
                return ResourceManager.GetString("CMD_PUT_UNDER_VERSION_CONTROL", resourceCulture);
            }
        }

        internal static string CMD_RECENT_DOCUMENTS {
            get {
                return ResourceManager.GetString("CMD_RECENT_DOCUMENTS", resourceCulture);
            }
        }

        internal static string CMD_RECORD_MANAGEMENT {
            get {
                return ResourceManager.GetString("CMD_RECORD_MANAGEMENT", resourceCulture);
            }
        }
    }
}
