namespace Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Web.Application.StronglyTypedResourceProxyBuilder", "14.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LocalizeStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LocalizeStrings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resources.LocalizeStrings", global::System.Reflection.Assembly.Load("App_GlobalResources"));
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ABOUT {
            get {
                return ResourceManager.GetString("ABOUT", resourceCulture);
            }
        }
        
        internal static string ABOUT_CONTENTS {
            get {
                return ResourceManager.GetString("ABOUT_CONTENTS", resourceCulture);
            }
        }
        
        internal static string ACCESS_ALLOW {
            get {
                return ResourceManager.GetString("ACCESS_ALLOW", resourceCulture);
            }
        }
        
        internal static string ACCESS_DENY {
            get {
                return ResourceManager.GetString("ACCESS_DENY", resourceCulture);
            }
        }
        
        internal static string ACCESS_NONE {
            get {
                return ResourceManager.GetString("ACCESS_NONE", resourceCulture);
            }
        }
        
        internal static string ACCOUNT_USING {
            get {
                return ResourceManager.GetString("ACCOUNT_USING", resourceCulture);
            }
        }
        
        internal static string ACS_ACCOUNT_MANAGEMENT {
            get {
                return ResourceManager.GetString("ACS_ACCOUNT_MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string ACS_REPO_ADMIN {
            get {
                return ResourceManager.GetString("ACS_REPO_ADMIN", resourceCulture);
            }
        }
        
        internal static string ACS_WEB_ACCESS {
            get {
                return ResourceManager.GetString("ACS_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string ADD {
            get {
                return ResourceManager.GetString("ADD", resourceCulture);
            }
        }
        
        internal static string ADDITIONAL_INFO_EV {
            get {
                return ResourceManager.GetString("ADDITIONAL_INFO_EV", resourceCulture);
            }
        }
        
        internal static string ADD_BTTN {
            get {
                return ResourceManager.GetString("ADD_BTTN", resourceCulture);
            }
        }
        
        internal static string ADD_FILTER {
            get {
                return ResourceManager.GetString("ADD_FILTER", resourceCulture);
            }
        }
        
        internal static string ALL {
            get {
                return ResourceManager.GetString("ALL", resourceCulture);
            }
        }
        
        internal static string ALL_EVENTS {
            get {
                return ResourceManager.GetString("ALL_EVENTS", resourceCulture);
            }
        }
        
        internal static string AM {
            get {
                return ResourceManager.GetString("AM", resourceCulture);
            }
        }
        
        internal static string AND {
            get {
                return ResourceManager.GetString("AND", resourceCulture);
            }
        }
        
        internal static string ANONYMOUS_USER {
            get {
                return ResourceManager.GetString("ANONYMOUS_USER", resourceCulture);
            }
        }
        
        internal static string APPERROR_ASPX_TITLE {
            get {
                return ResourceManager.GetString("APPERROR_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string APP_ERROR_ASPX_CONTENT_ONE {
            get {
                return ResourceManager.GetString("APP_ERROR_ASPX_CONTENT_ONE", resourceCulture);
            }
        }
        
        internal static string APP_ERROR_ASPX_CONTENT_TWO {
            get {
                return ResourceManager.GetString("APP_ERROR_ASPX_CONTENT_TWO", resourceCulture);
            }
        }
        
        internal static string APP_ERROR_ASPX_HEADER_THREE {
            get {
                return ResourceManager.GetString("APP_ERROR_ASPX_HEADER_THREE", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_CHANGE_GROUP_MEMBERSHIP_JOIN_GRP {
            get {
                return ResourceManager.GetString("AUDITEVT_CHANGE_GROUP_MEMBERSHIP_JOIN_GRP", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_CHANGE_GROUP_MEMBERSHIP_LEAVE_GRP {
            get {
                return ResourceManager.GetString("AUDITEVT_CHANGE_GROUP_MEMBERSHIP_LEAVE_GRP", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_WINDOWS_AUTHENTICATION_DENY {
            get {
                return ResourceManager.GetString("AUDITEVT_WINDOWS_AUTHENTICATION_DENY", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_WINDOWS_AUTHENTICATION_GRANT {
            get {
                return ResourceManager.GetString("AUDITEVT_WINDOWS_AUTHENTICATION_GRANT", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_DENY {
            get {
                return ResourceManager.GetString("AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_DENY", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_GRANT {
            get {
                return ResourceManager.GetString("AUDITEVT_WINDOWS_AUTHENTICATION_REVOKE_GRANT", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_ASSC_WIN_ACCT {
            get {
                return ResourceManager.GetString("AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_ASSC_WIN_ACCT", resourceCulture);
            }
        }
        
        internal static string AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_DIS_WIN_ACCT {
            get {
                return ResourceManager.GetString("AUDITEVT_WIN_ACCT_TRUSTEE_ASSOC_DIS_WIN_ACCT", resourceCulture);
            }
        }
        
        internal static string AUDIT_TRAIL_MIGRATING {
            get {
                return ResourceManager.GetString("AUDIT_TRAIL_MIGRATING", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_ATTACHMENT {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_ATTACHMENT", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_BITMAP {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_BITMAP", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_BLACKOUT {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_BLACKOUT", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_CALLOUT {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_CALLOUT", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_FREEHAND {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_FREEHAND", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_HIGHLIGHT {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_HIGHLIGHT", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_LINE {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_LINE", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_POLYGON {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_POLYGON", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_RECTANGLE {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_RECTANGLE", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_STAMP {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_STAMP", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_STICKYNOTE {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_STICKYNOTE", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_STRIKEOUT {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_STRIKEOUT", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_TEXTBOX {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_TEXTBOX", resourceCulture);
            }
        }
        
        internal static string AUDIT_TYPE_UNDERLINE {
            get {
                return ResourceManager.GetString("AUDIT_TYPE_UNDERLINE", resourceCulture);
            }
        }
        
        internal static string AVAILABLE_AUDIT_DATA {
            get {
                return ResourceManager.GetString("AVAILABLE_AUDIT_DATA", resourceCulture);
            }
        }
        
        internal static string BACK {
            get {
                return ResourceManager.GetString("BACK", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_AEF_FAILURE {
            get {
                return ResourceManager.GetString("BIN_FLAG_AEF_FAILURE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_ACCOUNTS {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_ACCOUNTS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_ACCOUNTS_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_ACCOUNTS_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_ANNOT {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_ANNOT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_ANNOT_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_ANNOT_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_AUDITING {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_AUDITING", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_AUDITING_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_AUDITING_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_EXPORT {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_EXPORT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_EXPORT_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_EXPORT_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_FILEPLAN {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_FILEPLAN", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_FILEPLAN_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_FILEPLAN_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_METADATA {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_METADATA", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_METADATA_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_METADATA_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_OBJECT {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_OBJECT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_OBJECT_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_OBJECT_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_PAGE {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_PAGE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_PAGE_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_PAGE_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_PRIVILEGED {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_PRIVILEGED", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_PRIVILEGED_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_PRIVILEGED_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_RECORDSMGMT {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_RECORDSMGMT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_RECORDSMGMT_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_RECORDSMGMT_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_SEARCH {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_SEARCH", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_SEARCH_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_SEARCH_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_SESSION {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_SESSION", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_SESSION_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_SESSION_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_VIEW {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_VIEW", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_VIEW_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_VIEW_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_VOLUME {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_VOLUME", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_EVTCLASS_VOLUME_FAIL {
            get {
                return ResourceManager.GetString("BIN_FLAG_EVTCLASS_VOLUME_FAIL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_DONT_FOLLOW_SHORTCUTS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_DONT_FOLLOW_SHORTCUTS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_ALTERNATE_ELECTRONIC_FILES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_ALTERNATE_ELECTRONIC_FILES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_ANNOTATIONS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_DOCUMENTS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_ELECTRONIC_FILES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_ELECTRONIC_FILES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_IMAGES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_IMAGES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_LOCATIONS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_LOCATIONS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_PAGES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_PAGES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_TEMPLATES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_TEMPLATES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_TEXT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_TEXT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_THUMBNAILS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_THUMBNAILS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_EXCLUDE_USER_NAMES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_EXCLUDE_USER_NAMES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_INCLUDE_HIERARCHY {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_INCLUDE_HIERARCHY", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_INCLUDE_RECORD_MANAGEMENT_DATA {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_INCLUDE_RECORD_MANAGEMENT_DATA", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_EFLAG_REDACT_FILES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_EFLAG_REDACT_FILES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_FORCE_PW_CHG {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_FORCE_PW_CHG", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_ADMIN_AUDIT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_ADMIN_AUDIT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_BYPASS_BROWSE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_BYPASS_BROWSE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_BYPASS_FILTER {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_BYPASS_FILTER", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_CONFIGURE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_CONFIGURE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_CONNECTION {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_CONNECTION", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_CREATE_PROPERTY {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_CREATE_PROPERTY", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_ENTRY_ACCESS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_ENTRY_ACCESS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_EXTERNAL_TABLE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_EXTERNAL_TABLE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_LINK {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_LINK", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_MANAGE_FILTER {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_MANAGE_FILTER", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_MODIFY_USER_AREAS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_MODIFY_USER_AREAS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_PROPERTY {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_PROPERTY", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_PURGE_ENTRIES {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_PURGE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_READ_ACCESS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_READ_ACCESS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_RECORD_MGMT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_RECORD_MGMT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_SEARCH_CONFIG {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_SEARCH_CONFIG", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_SEE_USER_AREAS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_SEE_USER_AREAS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_SET_PRIV {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_SET_PRIV", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_STAMP {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_STAMP", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_TAG {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_TAG", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_TRUSTEE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_VIEW_ACTLOG {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_VIEW_ACTLOG", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_VIEW_AUDIT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_VIEW_AUDIT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PRIV_VOLUME {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PRIV_VOLUME", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PW_CHANGE_DISALLOWED {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PW_CHANGE_DISALLOWED", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PW_DISALLOWED {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PW_DISALLOWED", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_PW_EXPIRE_EXEMPT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_PW_EXPIRE_EXEMPT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_READ_ONLY {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_READ_ONLY", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_TRFLAG_DISABLED {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_TRFLAG_DISABLED", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_ADDTEMPL {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_ADDTEMPL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_ADDVOLUME {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_ADDVOLUME", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_AMPREP {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_AMPREP", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_AMSUBMIT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_AMSUBMIT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_ANNOTATE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_ANNOTATE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_AUDITREP {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_AUDITREP", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_BUNDVOLUME {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_BUNDVOLUME", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_CDR {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_CDR", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_CHNGAUDIT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_CHNGAUDIT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_CHTEMPL {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_CHTEMPL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_DELETE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_DELETE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_DELTEMPL {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_DELTEMPL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_DELVOLUME {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_DELVOLUME", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_EDIT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_EDIT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_EDTWKFLOW {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_EDTWKFLOW", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_EXPORT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_EXPORT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_GETINFO {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_GETINFO", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_IMPORT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_IMPORT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_MANAGE_USRGRP {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_MANAGE_USRGRP", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_MIGRATE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_MIGRATE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_MODTEMPL {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_MODTEMPL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_MODVOLUME {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_MODVOLUME", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_MOVE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_MOVE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_PATHVOLUME {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_PATHVOLUME", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_PRINT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_PRINT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_PROCESS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_PROCESS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_PUBLISH {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_PUBLISH", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_SCAN {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_SCAN", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_SEARCH {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_SEARCH", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_SECURITY {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_SECURITY", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_UIF_SETUP_FILEPLAN {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_UIF_SETUP_FILEPLAN", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_CHECKSUMS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_CHECKSUMS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_COMPRESS {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_COMPRESS", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_DACL_SECURITY_INFORMATION {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_DACL_SECURITY_INFORMATION", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_EDOC_FIXED {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_EDOC_FIXED", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_ENCRYPT {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_ENCRYPT", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_GROUP_SECURITY_INFORMATION {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_GROUP_SECURITY_INFORMATION", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_IMAGE_FIXED {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_IMAGE_FIXED", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_LOGICAL {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_LOGICAL", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_OFFLINE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_OFFLINE", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_OWNER_SECURITY_INFORMATION {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_OWNER_SECURITY_INFORMATION", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_READ_ONLY {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_READ_ONLY", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_SACL_SECURITY_INFORMATION {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_SACL_SECURITY_INFORMATION", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_TEXT_FIXED {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_TEXT_FIXED", resourceCulture);
            }
        }
        
        internal static string BIN_FLAG_LFCR_VFLAG_WRITE_ONCE {
            get {
                return ResourceManager.GetString("BIN_FLAG_LFCR_VFLAG_WRITE_ONCE", resourceCulture);
            }
        }
        
        internal static string BOTTOM_TO_TOP {
            get {
                return ResourceManager.GetString("BOTTOM_TO_TOP", resourceCulture);
            }
        }
        
        internal static string BROWSER_TIME {
            get {
                return ResourceManager.GetString("BROWSER_TIME", resourceCulture);
            }
        }
        
        internal static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        internal static string CANCEL_EXPORT {
            get {
                return ResourceManager.GetString("CANCEL_EXPORT", resourceCulture);
            }
        }
        
        internal static string CHART {
            get {
                return ResourceManager.GetString("CHART", resourceCulture);
            }
        }
        
        internal static string CHART_2D_BAR {
            get {
                return ResourceManager.GetString("CHART_2D_BAR", resourceCulture);
            }
        }
        
        internal static string CHART_2D_LINE {
            get {
                return ResourceManager.GetString("CHART_2D_LINE", resourceCulture);
            }
        }
        
        internal static string CLEAR {
            get {
                return ResourceManager.GetString("CLEAR", resourceCulture);
            }
        }
        
        internal static string CLOSE {
            get {
                return ResourceManager.GetString("CLOSE", resourceCulture);
            }
        }
        
        internal static string COLLAPSE {
            get {
                return ResourceManager.GetString("COLLAPSE", resourceCulture);
            }
        }
        
        internal static string COLUMNINFO_ASPX_HEADER {
            get {
                return ResourceManager.GetString("COLUMNINFO_ASPX_HEADER", resourceCulture);
            }
        }
        
        internal static string COLUMNS {
            get {
                return ResourceManager.GetString("COLUMNS", resourceCulture);
            }
        }
        
        internal static string COLUMN_DESCRIPTIONS_LINK_LOC {
            get {
                return ResourceManager.GetString("COLUMN_DESCRIPTIONS_LINK_LOC", resourceCulture);
            }
        }
        
        internal static string COLUMN_DESCRIPTIONS_LINK_TEXT {
            get {
                return ResourceManager.GetString("COLUMN_DESCRIPTIONS_LINK_TEXT", resourceCulture);
            }
        }
        
        internal static string COLUMN_SELECTION {
            get {
                return ResourceManager.GetString("COLUMN_SELECTION", resourceCulture);
            }
        }
        
        internal static string CONFIGURE {
            get {
                return ResourceManager.GetString("CONFIGURE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_REPORT_DELETE {
            get {
                return ResourceManager.GetString("CONFIRM_REPORT_DELETE", resourceCulture);
            }
        }
        
        internal static string CONVERT {
            get {
                return ResourceManager.GetString("CONVERT", resourceCulture);
            }
        }
        
        internal static string CONVERTXML_ASPX_CONTENT_ONE {
            get {
                return ResourceManager.GetString("CONVERTXML_ASPX_CONTENT_ONE", resourceCulture);
            }
        }
        
        internal static string CONVERTXML_ASPX_CS_CONVERSION_FAILED {
            get {
                return ResourceManager.GetString("CONVERTXML_ASPX_CS_CONVERSION_FAILED", resourceCulture);
            }
        }
        
        internal static string CONVERTXML_ASPX_CS_CONVERSION_SUCCESS {
            get {
                return ResourceManager.GetString("CONVERTXML_ASPX_CS_CONVERSION_SUCCESS", resourceCulture);
            }
        }
        
        internal static string CONVERXML_ASPX_TITLE {
            get {
                return ResourceManager.GetString("CONVERXML_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string CREATE_NEW_REPORT {
            get {
                return ResourceManager.GetString("CREATE_NEW_REPORT", resourceCulture);
            }
        }
        
        internal static string CRITERIALISTCTRL_JS_IN_BETWEEN {
            get {
                return ResourceManager.GetString("CRITERIALISTCTRL_JS_IN_BETWEEN", resourceCulture);
            }
        }
        
        internal static string CRITERIANSETTINGCTRL_ASPX_CS_NO_CRITERIONSET_NAME {
            get {
                return ResourceManager.GetString("CRITERIANSETTINGCTRL_ASPX_CS_NO_CRITERIONSET_NAME", resourceCulture);
            }
        }
        
        internal static string CRITERIASETTINGCTRL_ASCX_CS_DEFAULT_DESC {
            get {
                return ResourceManager.GetString("CRITERIASETTINGCTRL_ASCX_CS_DEFAULT_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_ALL_OFF_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_ALL_OFF_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_ALL_ON_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_ALL_ON_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_EQUALS_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_EQUALS_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_EQUAL_TO_STRING_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_EQUAL_TO_STRING_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_EQUAL_TO_TRUSTEE_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_EQUAL_TO_TRUSTEE_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_GREATER_EQUAL_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_GREATER_EQUAL_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_GREATER_THAN_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_GREATER_THAN_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_IN_DATE_RANGE {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_IN_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_LESS_EQUAL_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_LESS_EQUAL_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_LESS_THAN_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_LESS_THAN_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_LIKE_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_LIKE_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_LIKE_NAME_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_LIKE_NAME_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_LIKE_TRUSTEE_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_LIKE_TRUSTEE_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_NOT_EQUAL_TO_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_NOT_EQUAL_TO_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_NOT_EQUAL_TO_STRING_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_NOT_EQUAL_TO_STRING_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_NOT_EQUAL_TO_TRUSTEE_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_NOT_EQUAL_TO_TRUSTEE_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_SOME_ON_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_SOME_ON_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_UNLIKE_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_UNLIKE_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_UNLIKE_NAME_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_UNLIKE_NAME_DESC", resourceCulture);
            }
        }
        
        internal static string CRITERION_TYPE_UNLIKE_TRUSTEE_DESC {
            get {
                return ResourceManager.GetString("CRITERION_TYPE_UNLIKE_TRUSTEE_DESC", resourceCulture);
            }
        }
        
        internal static string CRIT_BEGINNING {
            get {
                return ResourceManager.GetString("CRIT_BEGINNING", resourceCulture);
            }
        }
        
        internal static string CRIT_BY_AGE {
            get {
                return ResourceManager.GetString("CRIT_BY_AGE", resourceCulture);
            }
        }
        
        internal static string CRIT_ENDING {
            get {
                return ResourceManager.GetString("CRIT_ENDING", resourceCulture);
            }
        }
        
        internal static string CRIT_RANGE {
            get {
                return ResourceManager.GetString("CRIT_RANGE", resourceCulture);
            }
        }
        
        internal static string CUSTOM_DATA_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("CUSTOM_DATA_DIALOG_TITLE", resourceCulture);
            }
        }
        
        internal static string CUSTOM_TIME {
            get {
                return ResourceManager.GetString("CUSTOM_TIME", resourceCulture);
            }
        }
        
        internal static string DATABASE_USED {
            get {
                return ResourceManager.GetString("DATABASE_USED", resourceCulture);
            }
        }
        
        internal static string DATA_FIELD_MANAGER_INITIALIZE_NULL_EXCEPTION_DESC {
            get {
                return ResourceManager.GetString("DATA_FIELD_MANAGER_INITIALIZE_NULL_EXCEPTION_DESC", resourceCulture);
            }
        }
        
        internal static string DATA_SOURCE {
            get {
                return ResourceManager.GetString("DATA_SOURCE", resourceCulture);
            }
        }
        
        internal static string DATE {
            get {
                return ResourceManager.GetString("DATE", resourceCulture);
            }
        }
        
        internal static string DATEGRIDCALLBACK_PARAMETER_EXCEPTION {
            get {
                return ResourceManager.GetString("DATEGRIDCALLBACK_PARAMETER_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string DATE_DLG_ASCX_DIALOG_DATE_FINISH_DATE_DESC {
            get {
                return ResourceManager.GetString("DATE_DLG_ASCX_DIALOG_DATE_FINISH_DATE_DESC", resourceCulture);
            }
        }
        
        internal static string DATE_DLG_ASCX_DIALOG_DATE_START_DATE_DESC {
            get {
                return ResourceManager.GetString("DATE_DLG_ASCX_DIALOG_DATE_START_DATE_DESC", resourceCulture);
            }
        }
        
        internal static string DATE_DLG_ASCX_DIALOG_DATE_TIME_DESC {
            get {
                return ResourceManager.GetString("DATE_DLG_ASCX_DIALOG_DATE_TIME_DESC", resourceCulture);
            }
        }
        
        internal static string DATE_DLG_ASCX_DIALOG_DATE_TITLE {
            get {
                return ResourceManager.GetString("DATE_DLG_ASCX_DIALOG_DATE_TITLE", resourceCulture);
            }
        }
        
        internal static string DATE_DLG_ASCX_DIALOG_TIME_VALIDATOR_EMPTY_ERROR_DESC {
            get {
                return ResourceManager.GetString("DATE_DLG_ASCX_DIALOG_TIME_VALIDATOR_EMPTY_ERROR_DESC", resourceCulture);
            }
        }
        
        internal static string DATE_DLG_ASCX_DIALOG_TIME_VALIDATOR_INVALID_ERROR_DESC {
            get {
                return ResourceManager.GetString("DATE_DLG_ASCX_DIALOG_TIME_VALIDATOR_INVALID_ERROR_DESC", resourceCulture);
            }
        }
        
        internal static string DATE_DLG_ASCX_TIP_DESC {
            get {
                return ResourceManager.GetString("DATE_DLG_ASCX_TIP_DESC", resourceCulture);
            }
        }
        
        internal static string DATE_RANGES {
            get {
                return ResourceManager.GetString("DATE_RANGES", resourceCulture);
            }
        }
        
        internal static string DAY {
            get {
                return ResourceManager.GetString("DAY", resourceCulture);
            }
        }
        
        internal static string DAYS {
            get {
                return ResourceManager.GetString("DAYS", resourceCulture);
            }
        }
        
        internal static string DAYS_AGO {
            get {
                return ResourceManager.GetString("DAYS_AGO", resourceCulture);
            }
        }
        
        internal static string DB_CONNECTION_FAIL {
            get {
                return ResourceManager.GetString("DB_CONNECTION_FAIL", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_AVAILABLE_SOURCES {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_AVAILABLE_SOURCES", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_BTN_LOAD_REPORT {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_BTN_LOAD_REPORT", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_BTN_NEW_REPORT {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_BTN_NEW_REPORT", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_HEADER {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_HEADER", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_HEADER_2 {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_HEADER_2", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_HEADER_3 {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_HEADER_3", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_HEADER_4 {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_HEADER_4", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_LOAD_REPORT_TITLE_DESC {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_LOAD_REPORT_TITLE_DESC", resourceCulture);
            }
        }
        
        internal static string DEFAULT_ASPX_TITLE {
            get {
                return ResourceManager.GetString("DEFAULT_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string DEFAULT_REPORT_EXPORT_FILENAME {
            get {
                return ResourceManager.GetString("DEFAULT_REPORT_EXPORT_FILENAME", resourceCulture);
            }
        }
        
        internal static string DELETE {
            get {
                return ResourceManager.GetString("DELETE", resourceCulture);
            }
        }
        
        internal static string DELETE_PROMPT {
            get {
                return ResourceManager.GetString("DELETE_PROMPT", resourceCulture);
            }
        }
        
        internal static string DELETIONS {
            get {
                return ResourceManager.GetString("DELETIONS", resourceCulture);
            }
        }
        
        internal static string DESCRIPTION {
            get {
                return ResourceManager.GetString("DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string DIRECTLY_ENTER_VALUE {
            get {
                return ResourceManager.GetString("DIRECTLY_ENTER_VALUE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_ACES_COUNT {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_ACES_COUNT", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_ACE_LIST {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_ACE_LIST", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_ALLOWED {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_ALLOWED", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_ANNOTATE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_ANNOTATE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_APPEND_PAGES {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_APPEND_PAGES", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_BINARY {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_BINARY", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_BINARYLENGTH {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_BINARYLENGTH", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_BROWSE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_BROWSE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_BYTES {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_BYTES", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_CLICK_TO_VIEW {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_CLICK_TO_VIEW", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_CLOSE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_CLOSE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_CREATE_DOCUMENT {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_CREATE_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_CREATE_FOLDER {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_CREATE_FOLDER", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_DELETE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_DELETE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_DELETE_ANNOTATIONS {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_DELETE_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_DELETE_CHILD {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_DELETE_CHILD", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_DELETE_FIELD {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_DELETE_FIELD", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_DELETE_TEMPLATE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_DELETE_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_DELETE_VOLUME {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_DELETE_VOLUME", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_DENIED {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_DENIED", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_FALSE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_FALSE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_FIELD_WRITE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_FIELD_WRITE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_FIELD_WRITE_ONCE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_FIELD_WRITE_ONCE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_FREEZE_UNFREEZE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_FREEZE_UNFREEZE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_INHERITS {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_INHERITS", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_MODIFY_FIELD {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_MODIFY_FIELD", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_MODIFY_TEMPLATE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_MODIFY_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_MOVE_DELETE_PAGES {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_MOVE_DELETE_PAGES", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_OWNER {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_OWNER", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_PERMISSIONS {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_READ {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_READ", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_SCOPE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_SCOPE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_SEE_ANNOTATIONS {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_SEE_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_SET_EVENT {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_SET_EVENT", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_SET_PERMISSIONS {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_SET_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_SET_REVIEW_DATE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_SET_REVIEW_DATE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_TAKE_OWNERSHIP {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_TAKE_OWNERSHIP", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_TRUE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_TRUE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_TRUSTEE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_TYPE {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_TYPE", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_VIEW_ACCESS_CONTROLS {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_VIEW_ACCESS_CONTROLS", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_VOL_ADD_FILES {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_VOL_ADD_FILES", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_VOL_CREATE_DOCUMENTS {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_VOL_CREATE_DOCUMENTS", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_VOL_MODIFY_DELETE_FILES {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_VOL_MODIFY_DELETE_FILES", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_WRITE_CONTENT {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_WRITE_CONTENT", resourceCulture);
            }
        }
        
        internal static string DISPLAYFILTER_WRITE_METADATA {
            get {
                return ResourceManager.GetString("DISPLAYFILTER_WRITE_METADATA", resourceCulture);
            }
        }
        
        internal static string DOMAIN_GROUPS {
            get {
                return ResourceManager.GetString("DOMAIN_GROUPS", resourceCulture);
            }
        }
        
        internal static string DOMAIN_PROMPT {
            get {
                return ResourceManager.GetString("DOMAIN_PROMPT", resourceCulture);
            }
        }
        
        internal static string DOMAIN_USERS {
            get {
                return ResourceManager.GetString("DOMAIN_USERS", resourceCulture);
            }
        }
        
        internal static string DONE {
            get {
                return ResourceManager.GetString("DONE", resourceCulture);
            }
        }
        
        internal static string DO_NOT_SPLIT {
            get {
                return ResourceManager.GetString("DO_NOT_SPLIT", resourceCulture);
            }
        }
        
        internal static string EDIT {
            get {
                return ResourceManager.GetString("EDIT", resourceCulture);
            }
        }
        
        internal static string EDIT_TEMPLATE {
            get {
                return ResourceManager.GetString("EDIT_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string ENTER_VALUE {
            get {
                return ResourceManager.GetString("ENTER_VALUE", resourceCulture);
            }
        }
        
        internal static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        internal static string ERROR_CRITERION_UNDEFINED_MSG {
            get {
                return ResourceManager.GetString("ERROR_CRITERION_UNDEFINED_MSG", resourceCulture);
            }
        }
        
        internal static string ERROR_UNEXPECTED_USER_TYPE {
            get {
                return ResourceManager.GetString("ERROR_UNEXPECTED_USER_TYPE", resourceCulture);
            }
        }
        
        internal static string EVENTS {
            get {
                return ResourceManager.GetString("EVENTS", resourceCulture);
            }
        }
        
        internal static string EVENT_COUNT {
            get {
                return ResourceManager.GetString("EVENT_COUNT", resourceCulture);
            }
        }
        
        internal static string EVENT_FILTERS {
            get {
                return ResourceManager.GetString("EVENT_FILTERS", resourceCulture);
            }
        }
        
        internal static string EVENT_GRID_PAGE_ASPX_TITLE {
            get {
                return ResourceManager.GetString("EVENT_GRID_PAGE_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string EVENT_TIMEZONE {
            get {
                return ResourceManager.GetString("EVENT_TIMEZONE", resourceCulture);
            }
        }
        
        internal static string EVENT_TYPE {
            get {
                return ResourceManager.GetString("EVENT_TYPE", resourceCulture);
            }
        }
        
        internal static string EVENT_TYPES {
            get {
                return ResourceManager.GetString("EVENT_TYPES", resourceCulture);
            }
        }
        
        internal static string EVENT_TYPE_MANAGER_INITIALIZE_NULL_EXCEPTION_DESC {
            get {
                return ResourceManager.GetString("EVENT_TYPE_MANAGER_INITIALIZE_NULL_EXCEPTION_DESC", resourceCulture);
            }
        }
        
        internal static string EXPAND {
            get {
                return ResourceManager.GetString("EXPAND", resourceCulture);
            }
        }
        
        internal static string EXPORT_EXCEED_65000 {
            get {
                return ResourceManager.GetString("EXPORT_EXCEED_65000", resourceCulture);
            }
        }
        
        internal static string EXPORT_SMALLER_CHUNK {
            get {
                return ResourceManager.GetString("EXPORT_SMALLER_CHUNK", resourceCulture);
            }
        }
        
        internal static string FAILED_LOGONS {
            get {
                return ResourceManager.GetString("FAILED_LOGONS", resourceCulture);
            }
        }
        
        internal static string FALSE {
            get {
                return ResourceManager.GetString("FALSE", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_BLOB {
            get {
                return ResourceManager.GetString("FIELD_TYPE_BLOB", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_DATE {
            get {
                return ResourceManager.GetString("FIELD_TYPE_DATE", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_DATETIME {
            get {
                return ResourceManager.GetString("FIELD_TYPE_DATETIME", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_LIST {
            get {
                return ResourceManager.GetString("FIELD_TYPE_LIST", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_LONGINT {
            get {
                return ResourceManager.GetString("FIELD_TYPE_LONGINT", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_NUMBER {
            get {
                return ResourceManager.GetString("FIELD_TYPE_NUMBER", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_SHORTINT {
            get {
                return ResourceManager.GetString("FIELD_TYPE_SHORTINT", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_STRING {
            get {
                return ResourceManager.GetString("FIELD_TYPE_STRING", resourceCulture);
            }
        }
        
        internal static string FIELD_TYPE_TIME {
            get {
                return ResourceManager.GetString("FIELD_TYPE_TIME", resourceCulture);
            }
        }
        
        internal static string FILTER {
            get {
                return ResourceManager.GetString("FILTER", resourceCulture);
            }
        }
        
        internal static string FILTERS {
            get {
                return ResourceManager.GetString("FILTERS", resourceCulture);
            }
        }
        
        internal static string FILTER_TRUSTEE {
            get {
                return ResourceManager.GetString("FILTER_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string FINALIZE_REPORT {
            get {
                return ResourceManager.GetString("FINALIZE_REPORT", resourceCulture);
            }
        }
        
        internal static string FIND_TRUSTEE_PROMPT {
            get {
                return ResourceManager.GetString("FIND_TRUSTEE_PROMPT", resourceCulture);
            }
        }
        
        internal static string FLAG {
            get {
                return ResourceManager.GetString("FLAG", resourceCulture);
            }
        }
        
        internal static string FROM {
            get {
                return ResourceManager.GetString("FROM", resourceCulture);
            }
        }
        
        internal static string FULL_NAME {
            get {
                return ResourceManager.GetString("FULL_NAME", resourceCulture);
            }
        }
        
        internal static string FULL_SCREEN {
            get {
                return ResourceManager.GetString("FULL_SCREEN", resourceCulture);
            }
        }
        
        internal static string GET_LAST_ERROR_NULL {
            get {
                return ResourceManager.GetString("GET_LAST_ERROR_NULL", resourceCulture);
            }
        }
        
        internal static string GLOBAL_BITS_HEX {
            get {
                return ResourceManager.GetString("GLOBAL_BITS_HEX", resourceCulture);
            }
        }
        
        internal static string GLOBAL_NEW_VALUE {
            get {
                return ResourceManager.GetString("GLOBAL_NEW_VALUE", resourceCulture);
            }
        }
        
        internal static string GLOBAL_VAR_COMMON_GROUP_NAME {
            get {
                return ResourceManager.GetString("GLOBAL_VAR_COMMON_GROUP_NAME", resourceCulture);
            }
        }
        
        internal static string GLOBAL_VAR_DATE_RANGE {
            get {
                return ResourceManager.GetString("GLOBAL_VAR_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string GMT_TIME {
            get {
                return ResourceManager.GetString("GMT_TIME", resourceCulture);
            }
        }
        
        internal static string GRAPH {
            get {
                return ResourceManager.GetString("GRAPH", resourceCulture);
            }
        }
        
        internal static string GRID {
            get {
                return ResourceManager.GetString("GRID", resourceCulture);
            }
        }
        
        internal static string GROUPED_BY {
            get {
                return ResourceManager.GetString("GROUPED_BY", resourceCulture);
            }
        }
        
        internal static string GROUPS {
            get {
                return ResourceManager.GetString("GROUPS", resourceCulture);
            }
        }
        
        internal static string HELP {
            get {
                return ResourceManager.GetString("HELP", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_CHART {
            get {
                return ResourceManager.GetString("HELP_LINK_CHART", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_DATABASE_USAGE {
            get {
                return ResourceManager.GetString("HELP_LINK_DATABASE_USAGE", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_DIRECTORY {
            get {
                return ResourceManager.GetString("HELP_LINK_DIRECTORY", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_EVENT_FILTERS {
            get {
                return ResourceManager.GetString("HELP_LINK_EVENT_FILTERS", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_FORMAT {
            get {
                return ResourceManager.GetString("HELP_LINK_FORMAT", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_GRID {
            get {
                return ResourceManager.GetString("HELP_LINK_GRID", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_RUN_REPORT {
            get {
                return ResourceManager.GetString("HELP_LINK_RUN_REPORT", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_SELECT_EVENT_TYPE {
            get {
                return ResourceManager.GetString("HELP_LINK_SELECT_EVENT_TYPE", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_CHART {
            get {
                return ResourceManager.GetString("HELP_TEXT_CHART", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_FILTER {
            get {
                return ResourceManager.GetString("HELP_TEXT_FILTER", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_GRID {
            get {
                return ResourceManager.GetString("HELP_TEXT_GRID", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_SELECT_EVENTS {
            get {
                return ResourceManager.GetString("HELP_TEXT_SELECT_EVENTS", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_START {
            get {
                return ResourceManager.GetString("HELP_TEXT_START", resourceCulture);
            }
        }
        
        internal static string HIDDEN_COLUMNS {
            get {
                return ResourceManager.GetString("HIDDEN_COLUMNS", resourceCulture);
            }
        }
        
        internal static string HOUR {
            get {
                return ResourceManager.GetString("HOUR", resourceCulture);
            }
        }
        
        internal static string ITEMS_PER_PAGE {
            get {
                return ResourceManager.GetString("ITEMS_PER_PAGE", resourceCulture);
            }
        }
        
        internal static string ITEMS_PER_PAGE_SELECTION_FIVE {
            get {
                return ResourceManager.GetString("ITEMS_PER_PAGE_SELECTION_FIVE", resourceCulture);
            }
        }
        
        internal static string ITEMS_PER_PAGE_SELECTION_FOUR {
            get {
                return ResourceManager.GetString("ITEMS_PER_PAGE_SELECTION_FOUR", resourceCulture);
            }
        }
        
        internal static string ITEMS_PER_PAGE_SELECTION_ONE {
            get {
                return ResourceManager.GetString("ITEMS_PER_PAGE_SELECTION_ONE", resourceCulture);
            }
        }
        
        internal static string ITEMS_PER_PAGE_SELECTION_SIX {
            get {
                return ResourceManager.GetString("ITEMS_PER_PAGE_SELECTION_SIX", resourceCulture);
            }
        }
        
        internal static string ITEMS_PER_PAGE_SELECTION_THREE {
            get {
                return ResourceManager.GetString("ITEMS_PER_PAGE_SELECTION_THREE", resourceCulture);
            }
        }
        
        internal static string ITEMS_PER_PAGE_SELECTION_TWO {
            get {
                return ResourceManager.GetString("ITEMS_PER_PAGE_SELECTION_TWO", resourceCulture);
            }
        }
        
        internal static string LABEL {
            get {
                return ResourceManager.GetString("LABEL", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USERS_ASPX_HEADER_1 {
            get {
                return ResourceManager.GetString("OBNEVIO_USERS_ASPX_HEADER_1", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_HEADER_2 {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_HEADER_2", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_LABEL_CTRL_MULTIPLE {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_LABEL_CTRL_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_LABEL_SEL_PART_1 {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_LABEL_SEL_PART_1", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_LABEL_SEL_PART_2 {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_LABEL_SEL_PART_2", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_LABEL_SEL_PART_3_MULTIPLE {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_LABEL_SEL_PART_3_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_LABEL_SEL_PART_3_SINGLE {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_LABEL_SEL_PART_3_SINGLE", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_TITLE {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER_ASPX_TRUSTEE_SELECTOR_TITLE {
            get {
                return ResourceManager.GetString("OBNEVIO_USER_ASPX_TRUSTEE_SELECTOR_TITLE", resourceCulture);
            }
        }
        
        internal static string LAST {
            get {
                return ResourceManager.GetString("LAST", resourceCulture);
            }
        }
        
        internal static string LASTMODIFIED {
            get {
                return ResourceManager.GetString("LASTMODIFIED", resourceCulture);
            }
        }
        
        internal static string LEARN_MORE {
            get {
                return ResourceManager.GetString("LEARN_MORE", resourceCulture);
            }
        }
        
        internal static string LEFT_TO_RIGHT {
            get {
                return ResourceManager.GetString("LEFT_TO_RIGHT", resourceCulture);
            }
        }
        
        internal static string LF_USERS {
            get {
                return ResourceManager.GetString("LF_USERS", resourceCulture);
            }
        }
        
        internal static string LISTFIELDS_ASPX_TITLE {
            get {
                return ResourceManager.GetString("LISTFIELDS_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string LIST_SEARCHABLE_FAILED {
            get {
                return ResourceManager.GetString("LIST_SEARCHABLE_FAILED", resourceCulture);
            }
        }
        
        internal static string LOADING {
            get {
                return ResourceManager.GetString("LOADING", resourceCulture);
            }
        }
        
        internal static string LOCAL_BROWSER_TIME_FORMATTER {
            get {
                return ResourceManager.GetString("LOCAL_BROWSER_TIME_FORMATTER", resourceCulture);
            }
        }
        
        internal static string ltr {
            get {
                return ResourceManager.GetString("ltr", resourceCulture);
            }
        }
        
        internal static string MANAGE_REPORT_ASPX_CS_BLANK_REPORT_NAME {
            get {
                return ResourceManager.GetString("MANAGE_REPORT_ASPX_CS_BLANK_REPORT_NAME", resourceCulture);
            }
        }
        
        internal static string MANAGE_REPORT_ASPX_CS_DELETE_REPORT {
            get {
                return ResourceManager.GetString("MANAGE_REPORT_ASPX_CS_DELETE_REPORT", resourceCulture);
            }
        }
        
        internal static string MANAGE_REPORT_ASPX_CS_REPORT_NOT_EXIST {
            get {
                return ResourceManager.GetString("MANAGE_REPORT_ASPX_CS_REPORT_NOT_EXIST", resourceCulture);
            }
        }
        
        internal static string MANAGE_REPORT_ASPX_TITLE {
            get {
                return ResourceManager.GetString("MANAGE_REPORT_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string MIGRATING_CURRENTLY {
            get {
                return ResourceManager.GetString("MIGRATING_CURRENTLY", resourceCulture);
            }
        }
        
        internal static string MIGRATING_TITLE {
            get {
                return ResourceManager.GetString("MIGRATING_TITLE", resourceCulture);
            }
        }
        
        internal static string MIGRATION_ERROR {
            get {
                return ResourceManager.GetString("MIGRATION_ERROR", resourceCulture);
            }
        }
        
        internal static string MONTH {
            get {
                return ResourceManager.GetString("MONTH", resourceCulture);
            }
        }
        
        internal static string MORE {
            get {
                return ResourceManager.GetString("MORE", resourceCulture);
            }
        }
        
        internal static string MOVE_DOWN {
            get {
                return ResourceManager.GetString("MOVE_DOWN", resourceCulture);
            }
        }
        
        internal static string MOVE_UP {
            get {
                return ResourceManager.GetString("MOVE_UP", resourceCulture);
            }
        }
        
        internal static string MULTIPLE_VALUE_NOTE {
            get {
                return ResourceManager.GetString("MULTIPLE_VALUE_NOTE", resourceCulture);
            }
        }
        
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        internal static string NEXT_STEP {
            get {
                return ResourceManager.GetString("NEXT_STEP", resourceCulture);
            }
        }
        
        internal static string NORMAL_SCREEN {
            get {
                return ResourceManager.GetString("NORMAL_SCREEN", resourceCulture);
            }
        }
        
        internal static string NOTHINGLOADED {
            get {
                return ResourceManager.GetString("NOTHINGLOADED", resourceCulture);
            }
        }
        
        internal static string NOW {
            get {
                return ResourceManager.GetString("NOW", resourceCulture);
            }
        }
        
        internal static string NO_PERMISSION {
            get {
                return ResourceManager.GetString("NO_PERMISSION", resourceCulture);
            }
        }
        
        internal static string NO_PERMISSIONS_FORMATTER {
            get {
                return ResourceManager.GetString("NO_PERMISSIONS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string NO_RESULTS_CHART {
            get {
                return ResourceManager.GetString("NO_RESULTS_CHART", resourceCulture);
            }
        }
        
        internal static string NO_VALUE_CHART_LABEL {
            get {
                return ResourceManager.GetString("NO_VALUE_CHART_LABEL", resourceCulture);
            }
        }
        
        internal static string OF {
            get {
                return ResourceManager.GetString("OF", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string ONE_COLUMN_REQUIRED {
            get {
                return ResourceManager.GetString("ONE_COLUMN_REQUIRED", resourceCulture);
            }
        }
        
        internal static string OPEN {
            get {
                return ResourceManager.GetString("OPEN", resourceCulture);
            }
        }
        
        internal static string OPEN_IN_NEW_TAB {
            get {
                return ResourceManager.GetString("OPEN_IN_NEW_TAB", resourceCulture);
            }
        }
        
        internal static string PAGE {
            get {
                return ResourceManager.GetString("PAGE", resourceCulture);
            }
        }
        
        internal static string PAGERTEMPLATE_CS_SUMMARY {
            get {
                return ResourceManager.GetString("PAGERTEMPLATE_CS_SUMMARY", resourceCulture);
            }
        }
        
        internal static string PAGER_BTN_FIRST_DESC {
            get {
                return ResourceManager.GetString("PAGER_BTN_FIRST_DESC", resourceCulture);
            }
        }
        
        internal static string PAGER_BTN_LAST_DESC {
            get {
                return ResourceManager.GetString("PAGER_BTN_LAST_DESC", resourceCulture);
            }
        }
        
        internal static string PAGER_BTN_NEXT_DESC {
            get {
                return ResourceManager.GetString("PAGER_BTN_NEXT_DESC", resourceCulture);
            }
        }
        
        internal static string PAGER_BTN_PREVIOUS_DESC {
            get {
                return ResourceManager.GetString("PAGER_BTN_PREVIOUS_DESC", resourceCulture);
            }
        }
        
        internal static string PAGER_TEMPLATE_CS_DOWNLOAD_RESULTS {
            get {
                return ResourceManager.GetString("PAGER_TEMPLATE_CS_DOWNLOAD_RESULTS", resourceCulture);
            }
        }
        
        internal static string PAGER_TEMPLATE_CS_SHOW_HIDDEN_COLUMNS {
            get {
                return ResourceManager.GetString("PAGER_TEMPLATE_CS_SHOW_HIDDEN_COLUMNS", resourceCulture);
            }
        }
        
        internal static string PAGER_TEXT {
            get {
                return ResourceManager.GetString("PAGER_TEXT", resourceCulture);
            }
        }
        
        internal static string PAGE_CREATION {
            get {
                return ResourceManager.GetString("PAGE_CREATION", resourceCulture);
            }
        }
        
        internal static string PAGE_PART_ANNOTATION {
            get {
                return ResourceManager.GetString("PAGE_PART_ANNOTATION", resourceCulture);
            }
        }
        
        internal static string PAGE_PART_IMAGE {
            get {
                return ResourceManager.GetString("PAGE_PART_IMAGE", resourceCulture);
            }
        }
        
        internal static string PAGE_PART_LOCATIONS {
            get {
                return ResourceManager.GetString("PAGE_PART_LOCATIONS", resourceCulture);
            }
        }
        
        internal static string PAGE_PART_TEXT {
            get {
                return ResourceManager.GetString("PAGE_PART_TEXT", resourceCulture);
            }
        }
        
        internal static string PAGE_PART_THUMBNAIL {
            get {
                return ResourceManager.GetString("PAGE_PART_THUMBNAIL", resourceCulture);
            }
        }
        
        internal static string PLEASE_WAIT {
            get {
                return ResourceManager.GetString("PLEASE_WAIT", resourceCulture);
            }
        }
        
        internal static string PM {
            get {
                return ResourceManager.GetString("PM", resourceCulture);
            }
        }
        
        internal static string PREVIOUS_STEP {
            get {
                return ResourceManager.GetString("PREVIOUS_STEP", resourceCulture);
            }
        }
        
        internal static string PRINTABLE_TITLE {
            get {
                return ResourceManager.GetString("PRINTABLE_TITLE", resourceCulture);
            }
        }
        
        internal static string PRINTABLE_VIEW {
            get {
                return ResourceManager.GetString("PRINTABLE_VIEW", resourceCulture);
            }
        }
        
        internal static string QUERYABLEDATA {
            get {
                return ResourceManager.GetString("QUERYABLEDATA", resourceCulture);
            }
        }
        
        internal static string QUERY_CRITERIA {
            get {
                return ResourceManager.GetString("QUERY_CRITERIA", resourceCulture);
            }
        }
        
        internal static string REFRESH {
            get {
                return ResourceManager.GetString("REFRESH", resourceCulture);
            }
        }
        
        internal static string REMOVE {
            get {
                return ResourceManager.GetString("REMOVE", resourceCulture);
            }
        }
        
        internal static string REMOVE_BTTN {
            get {
                return ResourceManager.GetString("REMOVE_BTTN", resourceCulture);
            }
        }
        
        internal static string RENAME {
            get {
                return ResourceManager.GetString("RENAME", resourceCulture);
            }
        }
        
        internal static string REPLACE_EXISTING {
            get {
                return ResourceManager.GetString("REPLACE_EXISTING", resourceCulture);
            }
        }
        
        internal static string REPORT {
            get {
                return ResourceManager.GetString("REPORT", resourceCulture);
            }
        }
        
        internal static string REPORTLISTCTRL_ASPX_CS_LOAD_ERROR {
            get {
                return ResourceManager.GetString("REPORTLISTCTRL_ASPX_CS_LOAD_ERROR", resourceCulture);
            }
        }
        
        internal static string REPORTLISTCTRL_ASPX_CS_NO_SAVED_REPORT {
            get {
                return ResourceManager.GetString("REPORTLISTCTRL_ASPX_CS_NO_SAVED_REPORT", resourceCulture);
            }
        }
        
        internal static string REPORTMAIN_ASPX_TITLE_EVENT_TYPE {
            get {
                return ResourceManager.GetString("REPORTMAIN_ASPX_TITLE_EVENT_TYPE", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_BTN_EXPORT_DESC {
            get {
                return ResourceManager.GetString("REPORT_ASPX_BTN_EXPORT_DESC", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_BTN_SAVE_DESC {
            get {
                return ResourceManager.GetString("REPORT_ASPX_BTN_SAVE_DESC", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_BTN_SHOWQUERY_DESC {
            get {
                return ResourceManager.GetString("REPORT_ASPX_BTN_SHOWQUERY_DESC", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_CLOSE_REPORT_MSG {
            get {
                return ResourceManager.GetString("REPORT_ASPX_CLOSE_REPORT_MSG", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_HEADER {
            get {
                return ResourceManager.GetString("REPORT_ASPX_HEADER", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_SAVE_FAIL_MSG {
            get {
                return ResourceManager.GetString("REPORT_ASPX_SAVE_FAIL_MSG", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_SAVE_SUCCESS_MSG {
            get {
                return ResourceManager.GetString("REPORT_ASPX_SAVE_SUCCESS_MSG", resourceCulture);
            }
        }
        
        internal static string REPORT_ASPX_TITLE {
            get {
                return ResourceManager.GetString("REPORT_ASPX_TITLE", resourceCulture);
            }
        }
        
        internal static string REPORT_CHART {
            get {
                return ResourceManager.GetString("REPORT_CHART", resourceCulture);
            }
        }
        
        internal static string REPORT_DATA {
            get {
                return ResourceManager.GetString("REPORT_DATA", resourceCulture);
            }
        }
        
        internal static string REPORT_DEFINITION {
            get {
                return ResourceManager.GetString("REPORT_DEFINITION", resourceCulture);
            }
        }
        
        internal static string REPORT_GEN_TIME {
            get {
                return ResourceManager.GetString("REPORT_GEN_TIME", resourceCulture);
            }
        }
        
        internal static string REPORT_LIST {
            get {
                return ResourceManager.GetString("REPORT_LIST", resourceCulture);
            }
        }
        
        internal static string REPORT_LOAD_FAILED {
            get {
                return ResourceManager.GetString("REPORT_LOAD_FAILED", resourceCulture);
            }
        }
        
        internal static string REPORT_NAME_HEADER {
            get {
                return ResourceManager.GetString("REPORT_NAME_HEADER", resourceCulture);
            }
        }
        
        internal static string REPORT_RENAME_PROMPT {
            get {
                return ResourceManager.GetString("REPORT_RENAME_PROMPT", resourceCulture);
            }
        }
        
        internal static string REPORT_TIMEZONE {
            get {
                return ResourceManager.GetString("REPORT_TIMEZONE", resourceCulture);
            }
        }
        
        internal static string REPORT_URL_INVALID {
            get {
                return ResourceManager.GetString("REPORT_URL_INVALID", resourceCulture);
            }
        }
        
        internal static string REPORT_URL_KB_LOC {
            get {
                return ResourceManager.GetString("REPORT_URL_KB_LOC", resourceCulture);
            }
        }
        
        internal static string REPOSITORY {
            get {
                return ResourceManager.GetString("REPOSITORY", resourceCulture);
            }
        }
        
        internal static string RESERVED_REPORT_NAME {
            get {
                return ResourceManager.GetString("RESERVED_REPORT_NAME", resourceCulture);
            }
        }
        
        internal static string RETRIEVE_ITEMS_RANGE_FAILED {
            get {
                return ResourceManager.GetString("RETRIEVE_ITEMS_RANGE_FAILED", resourceCulture);
            }
        }
        
        internal static string RETURN_TO_FOLDERS {
            get {
                return ResourceManager.GetString("RETURN_TO_FOLDERS", resourceCulture);
            }
        }
        
        internal static string REVIEWCRITERIA {
            get {
                return ResourceManager.GetString("REVIEWCRITERIA", resourceCulture);
            }
        }
        
        internal static string RIGHT_TO_LEFT {
            get {
                return ResourceManager.GetString("RIGHT_TO_LEFT", resourceCulture);
            }
        }
        
        internal static string SAVE {
            get {
                return ResourceManager.GetString("SAVE", resourceCulture);
            }
        }
        
        internal static string SAVE_MORE {
            get {
                return ResourceManager.GetString("SAVE_MORE", resourceCulture);
            }
        }
        
        internal static string SAVE_NEW_REPORT {
            get {
                return ResourceManager.GetString("SAVE_NEW_REPORT", resourceCulture);
            }
        }
        
        internal static string SAVE_REPORT_TITLE {
            get {
                return ResourceManager.GetString("SAVE_REPORT_TITLE", resourceCulture);
            }
        }
        
        internal static string SEARCH {
            get {
                return ResourceManager.GetString("SEARCH", resourceCulture);
            }
        }
        
        internal static string SEARCHING {
            get {
                return ResourceManager.GetString("SEARCHING", resourceCulture);
            }
        }
        
        internal static string SECURITY_DESCRIPTOR {
            get {
                return ResourceManager.GetString("SECURITY_DESCRIPTOR", resourceCulture);
            }
        }
        
        internal static string SELECT {
            get {
                return ResourceManager.GetString("SELECT", resourceCulture);
            }
        }
        
        internal static string SELECTED_EVENTS {
            get {
                return ResourceManager.GetString("SELECTED_EVENTS", resourceCulture);
            }
        }
        
        internal static string SELECT_CRITERIA {
            get {
                return ResourceManager.GetString("SELECT_CRITERIA", resourceCulture);
            }
        }
        
        internal static string SELECT_PROMPT {
            get {
                return ResourceManager.GetString("SELECT_PROMPT", resourceCulture);
            }
        }
        
        internal static string SELECT_TIMEZONE {
            get {
                return ResourceManager.GetString("SELECT_TIMEZONE", resourceCulture);
            }
        }
        
        internal static string SELECT_TRUSTEE_LIST {
            get {
                return ResourceManager.GetString("SELECT_TRUSTEE_LIST", resourceCulture);
            }
        }
        
        internal static string SERVERLOCAL_DISPLAYFORMATTER {
            get {
                return ResourceManager.GetString("SERVERLOCAL_DISPLAYFORMATTER", resourceCulture);
            }
        }
        
        internal static string SERVER_LOCAL_TIME {
            get {
                return ResourceManager.GetString("SERVER_LOCAL_TIME", resourceCulture);
            }
        }
        
        internal static string SERVER_TIME {
            get {
                return ResourceManager.GetString("SERVER_TIME", resourceCulture);
            }
        }
        
        internal static string SERVICE_NOT_RUNNING {
            get {
                return ResourceManager.GetString("SERVICE_NOT_RUNNING", resourceCulture);
            }
        }
        
        internal static string SESSION_TIMEOUT {
            get {
                return ResourceManager.GetString("SESSION_TIMEOUT", resourceCulture);
            }
        }
        
        internal static string SHARE {
            get {
                return ResourceManager.GetString("SHARE", resourceCulture);
            }
        }
        
        internal static string SHARED {
            get {
                return ResourceManager.GetString("SHARED", resourceCulture);
            }
        }
        
        internal static string SHARE_REPORT {
            get {
                return ResourceManager.GetString("SHARE_REPORT", resourceCulture);
            }
        }
        
        internal static string SHOW_COLUMN_PICKER {
            get {
                return ResourceManager.GetString("SHOW_COLUMN_PICKER", resourceCulture);
            }
        }
        
        internal static string SHOW_DATE_RANGES {
            get {
                return ResourceManager.GetString("SHOW_DATE_RANGES", resourceCulture);
            }
        }
        
        internal static string SIGN_OUT {
            get {
                return ResourceManager.GetString("SIGN_OUT", resourceCulture);
            }
        }
        
        internal static string SPLIT {
            get {
                return ResourceManager.GetString("SPLIT", resourceCulture);
            }
        }
        
        internal static string SPLIT_FILE {
            get {
                return ResourceManager.GetString("SPLIT_FILE", resourceCulture);
            }
        }
        
        internal static string START_OVER {
            get {
                return ResourceManager.GetString("START_OVER", resourceCulture);
            }
        }
        
        internal static string STYLE {
            get {
                return ResourceManager.GetString("STYLE", resourceCulture);
            }
        }
        
        internal static string THROUGH {
            get {
                return ResourceManager.GetString("THROUGH", resourceCulture);
            }
        }
        
        internal static string TIMEZONE {
            get {
                return ResourceManager.GetString("TIMEZONE", resourceCulture);
            }
        }
        
        internal static string TIMEZONES {
            get {
                return ResourceManager.GetString("TIMEZONES", resourceCulture);
            }
        }
        
        internal static string TIMEZONE_DISPLAY_LBL_PROMPT {
            get {
                return ResourceManager.GetString("TIMEZONE_DISPLAY_LBL_PROMPT", resourceCulture);
            }
        }
        
        internal static string TIMEZONE_PICKER_DLG_ASCX_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("TIMEZONE_PICKER_DLG_ASCX_DIALOG_TITLE", resourceCulture);
            }
        }
        
        internal static string TIMEZONE_PICKER_PROMPT {
            get {
                return ResourceManager.GetString("TIMEZONE_PICKER_PROMPT", resourceCulture);
            }
        }
        
        internal static string TIMEZONE_SELECTION_FAILED {
            get {
                return ResourceManager.GetString("TIMEZONE_SELECTION_FAILED", resourceCulture);
            }
        }
        
        internal static string TIPS {
            get {
                return ResourceManager.GetString("TIPS", resourceCulture);
            }
        }
        
        internal static string TO {
            get {
                return ResourceManager.GetString("TO", resourceCulture);
            }
        }
        
        internal static string TOP_TO_BOTTOM {
            get {
                return ResourceManager.GetString("TOP_TO_BOTTOM", resourceCulture);
            }
        }
        
        internal static string TO_LOWERCASE {
            get {
                return ResourceManager.GetString("TO_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string TO_UPPERCASE {
            get {
                return ResourceManager.GetString("TO_UPPERCASE", resourceCulture);
            }
        }
        
        internal static string TRUE {
            get {
                return ResourceManager.GetString("TRUE", resourceCulture);
            }
        }
        
        internal static string TYPE {
            get {
                return ResourceManager.GetString("TYPE", resourceCulture);
            }
        }
        
        internal static string UNKNOWN {
            get {
                return ResourceManager.GetString("UNKNOWN", resourceCulture);
            }
        }
        
        internal static string UPDATE {
            get {
                return ResourceManager.GetString("UPDATE", resourceCulture);
            }
        }
        
        internal static string UPDATE_CHART {
            get {
                return ResourceManager.GetString("UPDATE_CHART", resourceCulture);
            }
        }
        
        internal static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }
        
        internal static string USERGRIDCALLBACK_PARAMETER_EXCEPTION {
            get {
                return ResourceManager.GetString("USERGRIDCALLBACK_PARAMETER_EXCEPTION", resourceCulture);
            }
        }
        
        internal static string USERS {
            get {
                return ResourceManager.GetString("USERS", resourceCulture);
            }
        }
        
        internal static string USERS_AND_GROUPS {
            get {
                return ResourceManager.GetString("USERS_AND_GROUPS", resourceCulture);
            }
        }
        
        internal static string USER_NAME_DLG_ASCX_DIALOG_USER_TITLE {
            get {
                return ResourceManager.GetString("USER_NAME_DLG_ASCX_DIALOG_USER_TITLE", resourceCulture);
            }
        }
        
        internal static string UTC_DISPLAYFORMATTER {
            get {
                return ResourceManager.GetString("UTC_DISPLAYFORMATTER", resourceCulture);
            }
        }
        
        internal static string UTC_LONG {
            get {
                return ResourceManager.GetString("UTC_LONG", resourceCulture);
            }
        }
        
        internal static string UTC_SHORT {
            get {
                return ResourceManager.GetString("UTC_SHORT", resourceCulture);
            }
        }
        
        internal static string UTC_TIME {
            get {
                return ResourceManager.GetString("UTC_TIME", resourceCulture);
            }
        }
        
        internal static string UTC_TIME_LONG {
            get {
                return ResourceManager.GetString("UTC_TIME_LONG", resourceCulture);
            }
        }
        
        internal static string VIEW {
            get {
                return ResourceManager.GetString("VIEW", resourceCulture);
            }
        }
        
        internal static string VISIBLE_COLUMNS {
            get {
                return ResourceManager.GetString("VISIBLE_COLUMNS", resourceCulture);
            }
        }
        
        internal static string WEB_AUDIT_DATA_SET_INITIALIZE_NULL_EXCEPTION_DESC {
            get {
                return ResourceManager.GetString("WEB_AUDIT_DATA_SET_INITIALIZE_NULL_EXCEPTION_DESC", resourceCulture);
            }
        }
        
        internal static string WEB_AUDIT_MASTER_TITLE {
            get {
                return ResourceManager.GetString("WEB_AUDIT_MASTER_TITLE", resourceCulture);
            }
        }
        
        internal static string WEEK {
            get {
                return ResourceManager.GetString("WEEK", resourceCulture);
            }
        }
        
        internal static string WEEK_OF {
            get {
                return ResourceManager.GetString("WEEK_OF", resourceCulture);
            }
        }
        
        internal static string YEAR {
            get {
                return ResourceManager.GetString("YEAR", resourceCulture);
            }
        }
    }
}
