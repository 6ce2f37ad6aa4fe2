namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        internal static string CMD_RECORD_MANAGEMENT_ACTIONS {
            get {
                return ResourceManager.GetString("CMD_RECORD_MANAGEMENT_ACTIONS", resourceCulture);
            }
        }
        
        internal static string CMD_RECORD_MANAGEMENT_PROPERTIES {
            get {
                return ResourceManager.GetString("CMD_RECORD_MANAGEMENT_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string CMD_RECORDS {
            get {
                return ResourceManager.GetString("CMD_RECORDS", resourceCulture);
            }
        }
        
        internal static string CMD_RECTANGLE {
            get {
                return ResourceManager.GetString("CMD_RECTANGLE", resourceCulture);
            }
        }
        
        internal static string CMD_RECYCLED_ENTRIES {
            get {
                return ResourceManager.GetString("CMD_RECYCLED_ENTRIES", resourceCulture);
            }
        }
        
        internal static string CMD_REDACTION {
            get {
                return ResourceManager.GetString("CMD_REDACTION", resourceCulture);
            }
        }
        
        internal static string CMD_REDO {
            get {
                return ResourceManager.GetString("CMD_REDO", resourceCulture);
            }
        }
        
        internal static string CMD_RELEASE_LOCK {
            get {
                return ResourceManager.GetString("CMD_RELEASE_LOCK", resourceCulture);
            }
        }
        
        internal static string CMD_REMOVE_STAR_ITEM {
            get {
                return ResourceManager.GetString("CMD_REMOVE_STAR_ITEM", resourceCulture);
            }
        }
        
        internal static string CMD_RENAME {
            get {
                return ResourceManager.GetString("CMD_RENAME", resourceCulture);
            }
        }
        
        internal static string CMD_REOPEN_RECORD {
            get {
                return ResourceManager.GetString("CMD_REOPEN_RECORD", resourceCulture);
            }
        }
        
        internal static string CMD_RESOURCES {
            get {
                return ResourceManager.GetString("CMD_RESOURCES", resourceCulture);
            }
        }
        
        internal static string CMD_REVIEW_VITAL_RECORDS {
            get {
                return ResourceManager.GetString("CMD_REVIEW_VITAL_RECORDS", resourceCulture);
            }
        }
        
        internal static string CMD_RIGHT_TO_LEFT {
            get {
                return ResourceManager.GetString("CMD_RIGHT_TO_LEFT", resourceCulture);
            }
        }
        
        internal static string CMD_RIGHTS_AUDIT_REPORT {
            get {
                return ResourceManager.GetString("CMD_RIGHTS_AUDIT_REPORT", resourceCulture);
            }
        }
        
        internal static string CMD_ROTATE_LEFT {
            get {
                return ResourceManager.GetString("CMD_ROTATE_LEFT", resourceCulture);
            }
        }
        
        internal static string CMD_ROTATE_RIGHT {
            get {
                return ResourceManager.GetString("CMD_ROTATE_RIGHT", resourceCulture);
            }
        }
        
        internal static string CMD_ROUNDED_RECTANGLE {
            get {
                return ResourceManager.GetString("CMD_ROUNDED_RECTANGLE", resourceCulture);
            }
        }
        
        internal static string CMD_SAVE {
            get {
                return ResourceManager.GetString("CMD_SAVE", resourceCulture);
            }
        }
        
        internal static string CMD_SAVE_AS {
            get {
                return ResourceManager.GetString("CMD_SAVE_AS", resourceCulture);
            }
        }
        
        internal static string CMD_SAVE_NEW_DOC_IN_LINK_GROUP {
            get {
                return ResourceManager.GetString("CMD_SAVE_NEW_DOC_IN_LINK_GROUP", resourceCulture);
            }
        }
        
        internal static string CMD_SAVE_NEW_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_SAVE_NEW_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string CMD_SAVE_NEW_VERSION {
            get {
                return ResourceManager.GetString("CMD_SAVE_NEW_VERSION", resourceCulture);
            }
        }
        
        internal static string CMD_SCAN {
            get {
                return ResourceManager.GetString("CMD_SCAN", resourceCulture);
            }
        }
        
        internal static string CMD_SCAN_PAGES_EXPAND {
            get {
                return ResourceManager.GetString("CMD_SCAN_PAGES_EXPAND", resourceCulture);
            }
        }
        
        internal static string CMD_SEARCH_RESULTS {
            get {
                return ResourceManager.GetString("CMD_SEARCH_RESULTS", resourceCulture);
            }
        }
        
        internal static string CMD_SELECT_ALL {
            get {
                return ResourceManager.GetString("CMD_SELECT_ALL", resourceCulture);
            }
        }
        
        internal static string CMD_SELECT_ALL_ENTRIES {
            get {
                return ResourceManager.GetString("CMD_SELECT_ALL_ENTRIES", resourceCulture);
            }
        }
        
        internal static string CMD_SELECT_TEXT {
            get {
                return ResourceManager.GetString("CMD_SELECT_TEXT", resourceCulture);
            }
        }
        
        internal static string CMD_SELECTION_TOOL {
            get {
                return ResourceManager.GetString("CMD_SELECTION_TOOL", resourceCulture);
            }
        }
        
        internal static string CMD_SEND_EMAIL {
            get {
                return ResourceManager.GetString("CMD_SEND_EMAIL", resourceCulture);
            }
        }
        
        internal static string CMD_SEND_EMAIL_EDOC {
            get {
                return ResourceManager.GetString("CMD_SEND_EMAIL_EDOC", resourceCulture);
            }
        }
        
        internal static string CMD_SEND_EMAIL_EDOC_LBL_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_SEND_EMAIL_EDOC_LBL_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string CMD_SEND_EMAIL_PAGES {
            get {
                return ResourceManager.GetString("CMD_SEND_EMAIL_PAGES", resourceCulture);
            }
        }
        
        internal static string CMD_SET_ALT_EVENT_DATE {
            get {
                return ResourceManager.GetString("CMD_SET_ALT_EVENT_DATE", resourceCulture);
            }
        }
        
        internal static string CMD_SET_EVENT_DATE {
            get {
                return ResourceManager.GetString("CMD_SET_EVENT_DATE", resourceCulture);
            }
        }
        
        internal static string CMD_SHOW_HIDE_ANNOTATIONS {
            get {
                return ResourceManager.GetString("CMD_SHOW_HIDE_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string CMD_SIGN_DOCUMENT {
            get {
                return ResourceManager.GetString("CMD_SIGN_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string CMD_STAMP {
            get {
                return ResourceManager.GetString("CMD_STAMP", resourceCulture);
            }
        }
        
        internal static string CMD_STICKY_NOTE {
            get {
                return ResourceManager.GetString("CMD_STICKY_NOTE", resourceCulture);
            }
        }
        
        internal static string CMD_STRIKETHROUGH {
            get {
                return ResourceManager.GetString("CMD_STRIKETHROUGH", resourceCulture);
            }
        }
        
        internal static string CMD_SYSTEM_COLUMNS {
            get {
                return ResourceManager.GetString("CMD_SYSTEM_COLUMNS", resourceCulture);
            }
        }
        
        internal static string CMD_TASKS {
            get {
                return ResourceManager.GetString("CMD_TASKS", resourceCulture);
            }
        }
        
        internal static string CMD_TEXT_BOX {
            get {
                return ResourceManager.GetString("CMD_TEXT_BOX", resourceCulture);
            }
        }
        
        internal static string CMD_TEXT_EXPAND {
            get {
                return ResourceManager.GetString("CMD_TEXT_EXPAND", resourceCulture);
            }
        }
        
        internal static string CMD_THUMBNAIL_DISPLAY {
            get {
                return ResourceManager.GetString("CMD_THUMBNAIL_DISPLAY", resourceCulture);
            }
        }
        
        internal static string CMD_TOOLS {
            get {
                return ResourceManager.GetString("CMD_TOOLS", resourceCulture);
            }
        }
        
        internal static string CMD_TOP_TO_BOTTOM {
            get {
                return ResourceManager.GetString("CMD_TOP_TO_BOTTOM", resourceCulture);
            }
        }
        
        internal static string CMD_TRACING_DISABLE {
            get {
                return ResourceManager.GetString("CMD_TRACING_DISABLE", resourceCulture);
            }
        }
        
        internal static string CMD_TRACING_ENABLE {
            get {
                return ResourceManager.GetString("CMD_TRACING_ENABLE", resourceCulture);
            }
        }
        
        internal static string CMD_TRANSFER {
            get {
                return ResourceManager.GetString("CMD_TRANSFER", resourceCulture);
            }
        }
        
        internal static string CMD_UNCUTOFF_RECORD {
            get {
                return ResourceManager.GetString("CMD_UNCUTOFF_RECORD", resourceCulture);
            }
        }
        
        internal static string CMD_UNDERLINE {
            get {
                return ResourceManager.GetString("CMD_UNDERLINE", resourceCulture);
            }
        }
        
        internal static string CMD_UNDO {
            get {
                return ResourceManager.GetString("CMD_UNDO", resourceCulture);
            }
        }
        
        internal static string CMD_UNDO_CHECK_OUT {
            get {
                return ResourceManager.GetString("CMD_UNDO_CHECK_OUT", resourceCulture);
            }
        }
        
        internal static string CMD_UNFREEZE_RECORD {
            get {
                return ResourceManager.GetString("CMD_UNFREEZE_RECORD", resourceCulture);
            }
        }
        
        internal static string CMD_UPLOAD_NEW_VERSION {
            get {
                return ResourceManager.GetString("CMD_UPLOAD_NEW_VERSION", resourceCulture);
            }
        }
        
        internal static string CMD_USER_RIGHTS_REPORT {
            get {
                return ResourceManager.GetString("CMD_USER_RIGHTS_REPORT", resourceCulture);
            }
        }
        
        internal static string CMD_VALIDATE_SIGNATURES {
            get {
                return ResourceManager.GetString("CMD_VALIDATE_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string CMD_VERSION_HISTORY {
            get {
                return ResourceManager.GetString("CMD_VERSION_HISTORY", resourceCulture);
            }
        }
        
        internal static string CMD_VERSION_TRACKING {
            get {
                return ResourceManager.GetString("CMD_VERSION_TRACKING", resourceCulture);
            }
        }
        
        internal static string CMD_VERSIONING_CHECK_IN {
            get {
                return ResourceManager.GetString("CMD_VERSIONING_CHECK_IN", resourceCulture);
            }
        }
        
        internal static string CMD_VERSIONING_CHECK_OUT {
            get {
                return ResourceManager.GetString("CMD_VERSIONING_CHECK_OUT", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW {
            get {
                return ResourceManager.GetString("CMD_VIEW", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_ANNOTATIONS {
            get {
                return ResourceManager.GetString("CMD_VIEW_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_FIELDS {
            get {
                return ResourceManager.GetString("CMD_VIEW_FIELDS", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_LINKS {
            get {
                return ResourceManager.GetString("CMD_VIEW_LINKS", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_METADATA {
            get {
                return ResourceManager.GetString("CMD_VIEW_METADATA", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_OFFICE_DOC {
            get {
                return ResourceManager.GetString("CMD_VIEW_OFFICE_DOC", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_ORIGINAL_PDF {
            get {
                return ResourceManager.GetString("CMD_VIEW_ORIGINAL_PDF", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_PROJECTED_ELIGIBILITY {
            get {
                return ResourceManager.GetString("CMD_VIEW_PROJECTED_ELIGIBILITY", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_PROPS {
            get {
                return ResourceManager.GetString("CMD_VIEW_PROPS", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_SIGNATURES {
            get {
                return ResourceManager.GetString("CMD_VIEW_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_SIGS {
            get {
                return ResourceManager.GetString("CMD_VIEW_SIGS", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_TAGS {
            get {
                return ResourceManager.GetString("CMD_VIEW_TAGS", resourceCulture);
            }
        }
        
        internal static string CMD_VIEW_VERSIONS {
            get {
                return ResourceManager.GetString("CMD_VIEW_VERSIONS", resourceCulture);
            }
        }
        
        internal static string CMD_ZOOM_IN {
            get {
                return ResourceManager.GetString("CMD_ZOOM_IN", resourceCulture);
            }
        }
        
        internal static string CMD_ZOOM_OUT {
            get {
                return ResourceManager.GetString("CMD_ZOOM_OUT", resourceCulture);
            }
        }
        
        internal static string CMD_ZOOM_TOOL {
            get {
                return ResourceManager.GetString("CMD_ZOOM_TOOL", resourceCulture);
            }
        }
        
        internal static string CMDNAME_MUST_BE_COPY_OR_CUT {
            get {
                return ResourceManager.GetString("CMDNAME_MUST_BE_COPY_OR_CUT", resourceCulture);
            }
        }
        
        internal static string CODE {
            get {
                return ResourceManager.GetString("CODE", resourceCulture);
            }
        }
        
        internal static string COLLAPSE_ALL {
            get {
                return ResourceManager.GetString("COLLAPSE_ALL", resourceCulture);
            }
        }
        
        internal static string COLLAPSE_FOLDER_ALL {
            get {
                return ResourceManager.GetString("COLLAPSE_FOLDER_ALL", resourceCulture);
            }
        }
        
        internal static string COLLAPSE_PANE {
            get {
                return ResourceManager.GetString("COLLAPSE_PANE", resourceCulture);
            }
        }
        
        internal static string COLLAPSED {
            get {
                return ResourceManager.GetString("COLLAPSED", resourceCulture);
            }
        }
        
        internal static string COLLATION_FORMAT {
            get {
                return ResourceManager.GetString("COLLATION_FORMAT", resourceCulture);
            }
        }
        
        internal static string COLLATION_SEARCH_HEADER {
            get {
                return ResourceManager.GetString("COLLATION_SEARCH_HEADER", resourceCulture);
            }
        }
        
        internal static string COLOR {
            get {
                return ResourceManager.GetString("COLOR", resourceCulture);
            }
        }
        
        internal static string COLOR_DOCUMENT {
            get {
                return ResourceManager.GetString("COLOR_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string COLOR_LOSS_WARNING {
            get {
                return ResourceManager.GetString("COLOR_LOSS_WARNING", resourceCulture);
            }
        }
        
        internal static string COLOR_PHOTO {
            get {
                return ResourceManager.GetString("COLOR_PHOTO", resourceCulture);
            }
        }
        
        internal static string COLOR_PICKER_HEX {
            get {
                return ResourceManager.GetString("COLOR_PICKER_HEX", resourceCulture);
            }
        }
        
        internal static string COLOR_PICKER_HUE {
            get {
                return ResourceManager.GetString("COLOR_PICKER_HUE", resourceCulture);
            }
        }
        
        internal static string COLOR_PICKER_SATURATION {
            get {
                return ResourceManager.GetString("COLOR_PICKER_SATURATION", resourceCulture);
            }
        }
        
        internal static string COLUMN_ACCESSRIGHTS {
            get {
                return ResourceManager.GetString("COLUMN_ACCESSRIGHTS", resourceCulture);
            }
        }
        
        internal static string COLUMN_CHECKEDOUTBYNAME {
            get {
                return ResourceManager.GetString("COLUMN_CHECKEDOUTBYNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_CHECKEDOUTBYNAME2 {
            get {
                return ResourceManager.GetString("COLUMN_CHECKEDOUTBYNAME2", resourceCulture);
            }
        }
        
        internal static string COLUMN_CLASSIFICATIONLEVEL {
            get {
                return ResourceManager.GetString("COLUMN_CLASSIFICATIONLEVEL", resourceCulture);
            }
        }
        
        internal static string COLUMN_CLASSIFICATIONLEVELNAME {
            get {
                return ResourceManager.GetString("COLUMN_CLASSIFICATIONLEVELNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_CONTEXT_HIT {
            get {
                return ResourceManager.GetString("COLUMN_CONTEXT_HIT", resourceCulture);
            }
        }
        
        internal static string COLUMN_CREATIONDATE {
            get {
                return ResourceManager.GetString("COLUMN_CREATIONDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_CREATORNAME {
            get {
                return ResourceManager.GetString("COLUMN_CREATORNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_CREATORSID {
            get {
                return ResourceManager.GetString("COLUMN_CREATORSID", resourceCulture);
            }
        }
        
        internal static string COLUMN_CUTOFFCRITERION {
            get {
                return ResourceManager.GetString("COLUMN_CUTOFFCRITERION", resourceCulture);
            }
        }
        
        internal static string COLUMN_CUTOFFDATE {
            get {
                return ResourceManager.GetString("COLUMN_CUTOFFDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_CUTOFFELIGDATE {
            get {
                return ResourceManager.GetString("COLUMN_CUTOFFELIGDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_DISPLAYNAME {
            get {
                return ResourceManager.GetString("COLUMN_DISPLAYNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_DISPOSITIONACTION {
            get {
                return ResourceManager.GetString("COLUMN_DISPOSITIONACTION", resourceCulture);
            }
        }
        
        internal static string COLUMN_DISPOSITIONTYPE {
            get {
                return ResourceManager.GetString("COLUMN_DISPOSITIONTYPE", resourceCulture);
            }
        }
        
        internal static string COLUMN_DOCSIGNATURECOUNT {
            get {
                return ResourceManager.GetString("COLUMN_DOCSIGNATURECOUNT", resourceCulture);
            }
        }
        
        internal static string COLUMN_DUEDATE {
            get {
                return ResourceManager.GetString("COLUMN_DUEDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_EDOCLASTMODIFIED {
            get {
                return ResourceManager.GetString("COLUMN_EDOCLASTMODIFIED", resourceCulture);
            }
        }
        
        internal static string COLUMN_ELECFILESIZE {
            get {
                return ResourceManager.GetString("COLUMN_ELECFILESIZE", resourceCulture);
            }
        }
        
        internal static string COLUMN_ENTRYLINKS {
            get {
                return ResourceManager.GetString("COLUMN_ENTRYLINKS", resourceCulture);
            }
        }
        
        internal static string COLUMN_ENTRYTYPE {
            get {
                return ResourceManager.GetString("COLUMN_ENTRYTYPE", resourceCulture);
            }
        }
        
        internal static string COLUMN_EXTENSION {
            get {
                return ResourceManager.GetString("COLUMN_EXTENSION", resourceCulture);
            }
        }
        
        internal static string COLUMN_FILINGDATE {
            get {
                return ResourceManager.GetString("COLUMN_FILINGDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_FINALDISPOSITIONDATE {
            get {
                return ResourceManager.GetString("COLUMN_FINALDISPOSITIONDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_FLAGS {
            get {
                return ResourceManager.GetString("COLUMN_FLAGS", resourceCulture);
            }
        }
        
        internal static string COLUMN_GEOGRAPHYTEXT {
            get {
                return ResourceManager.GetString("COLUMN_GEOGRAPHYTEXT", resourceCulture);
            }
        }
        
        internal static string COLUMN_HASCHILDFOLDERS {
            get {
                return ResourceManager.GetString("COLUMN_HASCHILDFOLDERS", resourceCulture);
            }
        }
        
        internal static string COLUMN_HASSIGNATURE {
            get {
                return ResourceManager.GetString("COLUMN_HASSIGNATURE", resourceCulture);
            }
        }
        
        internal static string COLUMN_HIGHESTPAGE {
            get {
                return ResourceManager.GetString("COLUMN_HIGHESTPAGE", resourceCulture);
            }
        }
        
        internal static string COLUMN_HITCOUNT {
            get {
                return ResourceManager.GetString("COLUMN_HITCOUNT", resourceCulture);
            }
        }
        
        internal static string COLUMN_HOLDDATE {
            get {
                return ResourceManager.GetString("COLUMN_HOLDDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_ID {
            get {
                return ResourceManager.GetString("COLUMN_ID", resourceCulture);
            }
        }
        
        internal static string COLUMN_ISAUTOVERSIONCHILDREN {
            get {
                return ResourceManager.GetString("COLUMN_ISAUTOVERSIONCHILDREN", resourceCulture);
            }
        }
        
        internal static string COLUMN_ISCUTOFF {
            get {
                return ResourceManager.GetString("COLUMN_ISCUTOFF", resourceCulture);
            }
        }
        
        internal static string COLUMN_ISFROZEN {
            get {
                return ResourceManager.GetString("COLUMN_ISFROZEN", resourceCulture);
            }
        }
        
        internal static string COLUMN_ISINDEXED {
            get {
                return ResourceManager.GetString("COLUMN_ISINDEXED", resourceCulture);
            }
        }
        
        internal static string COLUMN_ISLATESTVERSION {
            get {
                return ResourceManager.GetString("COLUMN_ISLATESTVERSION", resourceCulture);
            }
        }
        
        internal static string COLUMN_ISVERSIONED {
            get {
                return ResourceManager.GetString("COLUMN_ISVERSIONED", resourceCulture);
            }
        }
        
        internal static string COLUMN_ISVITAL {
            get {
                return ResourceManager.GetString("COLUMN_ISVITAL", resourceCulture);
            }
        }
        
        internal static string COLUMN_LASTMODIFIED {
            get {
                return ResourceManager.GetString("COLUMN_LASTMODIFIED", resourceCulture);
            }
        }
        
        internal static string COLUMN_LASTREVIEWDATE {
            get {
                return ResourceManager.GetString("COLUMN_LASTREVIEWDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_LATESTREVISION {
            get {
                return ResourceManager.GetString("COLUMN_LATESTREVISION", resourceCulture);
            }
        }
        
        internal static string COLUMN_LINKTO {
            get {
                return ResourceManager.GetString("COLUMN_LINKTO", resourceCulture);
            }
        }
        
        internal static string COLUMN_LINKTYPE {
            get {
                return ResourceManager.GetString("COLUMN_LINKTYPE", resourceCulture);
            }
        }
        
        internal static string COLUMN_LOCATIONNAME {
            get {
                return ResourceManager.GetString("COLUMN_LOCATIONNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_MIMETYPE {
            get {
                return ResourceManager.GetString("COLUMN_MIMETYPE", resourceCulture);
            }
        }
        
        internal static string COLUMN_MODIFIERNAME {
            get {
                return ResourceManager.GetString("COLUMN_MODIFIERNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_NAME {
            get {
                return ResourceManager.GetString("COLUMN_NAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_NEXTREVIEWDATE {
            get {
                return ResourceManager.GetString("COLUMN_NEXTREVIEWDATE", resourceCulture);
            }
        }
        
        internal static string COLUMN_OCRPAGECOUNT {
            get {
                return ResourceManager.GetString("COLUMN_OCRPAGECOUNT", resourceCulture);
            }
        }
        
        internal static string COLUMN_OWNERNAME {
            get {
                return ResourceManager.GetString("COLUMN_OWNERNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_PAGECOUNT {
            get {
                return ResourceManager.GetString("COLUMN_PAGECOUNT", resourceCulture);
            }
        }
        
        internal static string COLUMN_PARENTID {
            get {
                return ResourceManager.GetString("COLUMN_PARENTID", resourceCulture);
            }
        }
        
        internal static string COLUMN_PATH {
            get {
                return ResourceManager.GetString("COLUMN_PATH", resourceCulture);
            }
        }
        
        internal static string COLUMN_PICKER_TITLE {
            get {
                return ResourceManager.GetString("COLUMN_PICKER_TITLE", resourceCulture);
            }
        }
        
        internal static string COLUMN_PLOCKCOMMENT {
            get {
                return ResourceManager.GetString("COLUMN_PLOCKCOMMENT", resourceCulture);
            }
        }
        
        internal static string COLUMN_PLOCKOWNERNAME {
            get {
                return ResourceManager.GetString("COLUMN_PLOCKOWNERNAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_PLOCKOWNERSID {
            get {
                return ResourceManager.GetString("COLUMN_PLOCKOWNERSID", resourceCulture);
            }
        }
        
        internal static string COLUMN_PROFILE_NAME_EXISTS {
            get {
                return ResourceManager.GetString("COLUMN_PROFILE_NAME_EXISTS", resourceCulture);
            }
        }
        
        internal static string COLUMN_PROFILE_PROMPT {
            get {
                return ResourceManager.GetString("COLUMN_PROFILE_PROMPT", resourceCulture);
            }
        }
        
        internal static string COLUMN_PROFILE_SAVE {
            get {
                return ResourceManager.GetString("COLUMN_PROFILE_SAVE", resourceCulture);
            }
        }
        
        internal static string COLUMN_PROFILE_SAVED_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("COLUMN_PROFILE_SAVED_SUCCESSFULLY", resourceCulture);
            }
        }
        
        internal static string COLUMN_PROFILES {
            get {
                return ResourceManager.GetString("COLUMN_PROFILES", resourceCulture);
            }
        }
        
        internal static string COLUMN_PROFILES_TITLE_CASE {
            get {
                return ResourceManager.GetString("COLUMN_PROFILES_TITLE_CASE", resourceCulture);
            }
        }
        
        internal static string COLUMN_RECORDFOLDERID {
            get {
                return ResourceManager.GetString("COLUMN_RECORDFOLDERID", resourceCulture);
            }
        }
        
        internal static string COLUMN_RELEVANCERANKING {
            get {
                return ResourceManager.GetString("COLUMN_RELEVANCERANKING", resourceCulture);
            }
        }
        
        internal static string COLUMN_RETENTIONSCHEDULE {
            get {
                return ResourceManager.GetString("COLUMN_RETENTIONSCHEDULE", resourceCulture);
            }
        }
        
        internal static string COLUMN_REVIEWCYCLE {
            get {
                return ResourceManager.GetString("COLUMN_REVIEWCYCLE", resourceCulture);
            }
        }
        
        internal static string COLUMN_SORT_BY_PROMPT {
            get {
                return ResourceManager.GetString("COLUMN_SORT_BY_PROMPT", resourceCulture);
            }
        }
        
        internal static string COLUMN_TAGS {
            get {
                return ResourceManager.GetString("COLUMN_TAGS", resourceCulture);
            }
        }
        
        internal static string COLUMN_TEMPLATEID {
            get {
                return ResourceManager.GetString("COLUMN_TEMPLATEID", resourceCulture);
            }
        }
        
        internal static string COLUMN_TEMPLATENAME {
            get {
                return ResourceManager.GetString("COLUMN_TEMPLATENAME", resourceCulture);
            }
        }
        
        internal static string COLUMN_TOTALDOCSIZE {
            get {
                return ResourceManager.GetString("COLUMN_TOTALDOCSIZE", resourceCulture);
            }
        }
        
        internal static string COLUMN_TYPE_COLOR {
            get {
                return ResourceManager.GetString("COLUMN_TYPE_COLOR", resourceCulture);
            }
        }
        
        internal static string COLUMN_UUID {
            get {
                return ResourceManager.GetString("COLUMN_UUID", resourceCulture);
            }
        }
        
        internal static string COLUMN_VERSION {
            get {
                return ResourceManager.GetString("COLUMN_VERSION", resourceCulture);
            }
        }
        
        internal static string COLUMN_VOLUMEID {
            get {
                return ResourceManager.GetString("COLUMN_VOLUMEID", resourceCulture);
            }
        }
        
        internal static string COLUMN_VOLUMENAME {
            get {
                return ResourceManager.GetString("COLUMN_VOLUMENAME", resourceCulture);
            }
        }
        
        internal static string COLUMNS {
            get {
                return ResourceManager.GetString("COLUMNS", resourceCulture);
            }
        }
        
        internal static string COLUMNS_DISPLAY_SHOULD_BE {
            get {
                return ResourceManager.GetString("COLUMNS_DISPLAY_SHOULD_BE", resourceCulture);
            }
        }
        
        internal static string COMMA {
            get {
                return ResourceManager.GetString("COMMA", resourceCulture);
            }
        }
        
        internal static string COMMAND {
            get {
                return ResourceManager.GetString("COMMAND", resourceCulture);
            }
        }
        
        internal static string COMMENT {
            get {
                return ResourceManager.GetString("COMMENT", resourceCulture);
            }
        }
        
        internal static string COMMENT_HEADING {
            get {
                return ResourceManager.GetString("COMMENT_HEADING", resourceCulture);
            }
        }
        
        internal static string COMMENT_PROMPT {
            get {
                return ResourceManager.GetString("COMMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string COMMENT_TOO_LONG_ERROR {
            get {
                return ResourceManager.GetString("COMMENT_TOO_LONG_ERROR", resourceCulture);
            }
        }
        
        internal static string COMMENTS {
            get {
                return ResourceManager.GetString("COMMENTS", resourceCulture);
            }
        }
        
        internal static string COMMENTS_PROMPT {
            get {
                return ResourceManager.GetString("COMMENTS_PROMPT", resourceCulture);
            }
        }
        
        internal static string COMMON_TABS {
            get {
                return ResourceManager.GetString("COMMON_TABS", resourceCulture);
            }
        }
        
        internal static string COMPARE_CHANGES {
            get {
                return ResourceManager.GetString("COMPARE_CHANGES", resourceCulture);
            }
        }
        
        internal static string COMPARE_CHANGES_TITLE {
            get {
                return ResourceManager.GetString("COMPARE_CHANGES_TITLE", resourceCulture);
            }
        }
        
        internal static string COMPARE_VERSIONS {
            get {
                return ResourceManager.GetString("COMPARE_VERSIONS", resourceCulture);
            }
        }
        
        internal static string COMPLETE_CHECKOUT_PROCESS_PROMPT {
            get {
                return ResourceManager.GetString("COMPLETE_CHECKOUT_PROCESS_PROMPT", resourceCulture);
            }
        }
        
        internal static string COMPLETED {
            get {
                return ResourceManager.GetString("COMPLETED", resourceCulture);
            }
        }
        
        internal static string COMPRESS_FIELD {
            get {
                return ResourceManager.GetString("COMPRESS_FIELD", resourceCulture);
            }
        }
        
        internal static string COMPRESS_FILE_BROWSER {
            get {
                return ResourceManager.GetString("COMPRESS_FILE_BROWSER", resourceCulture);
            }
        }
        
        internal static string CONFIG_DCC {
            get {
                return ResourceManager.GetString("CONFIG_DCC", resourceCulture);
            }
        }
        
        internal static string CONFIG_LFDS {
            get {
                return ResourceManager.GetString("CONFIG_LFDS", resourceCulture);
            }
        }
    }
}
