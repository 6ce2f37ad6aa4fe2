namespace WebAuditConfig.App_GlobalResources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("WebAuditConfig.App_GlobalResources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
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
        
        internal static string ACCESS_DENIED {
            get {
                return ResourceManager.GetString("ACCESS_DENIED", resourceCulture);
            }
        }
        
        internal static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        internal static string ADD_DATA {
            get {
                return ResourceManager.GetString("ADD_DATA", resourceCulture);
            }
        }
        
        internal static string ADD_DATE_RANGE {
            get {
                return ResourceManager.GetString("ADD_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string ADD_FOLDER {
            get {
                return ResourceManager.GetString("ADD_FOLDER", resourceCulture);
            }
        }
        
        internal static string ADD_PERMISSION {
            get {
                return ResourceManager.GetString("ADD_PERMISSION", resourceCulture);
            }
        }
        
        internal static string ADD_REPO {
            get {
                return ResourceManager.GetString("ADD_REPO", resourceCulture);
            }
        }
        
        internal static string AddFailedMsg {
            get {
                return ResourceManager.GetString("AddFailedMsg", resourceCulture);
            }
        }
        
        internal static string ADDITIONAL_INFO_EV {
            get {
                return ResourceManager.GetString("ADDITIONAL_INFO_EV", resourceCulture);
            }
        }
        
        internal static string AddRepoDlgHeader {
            get {
                return ResourceManager.GetString("AddRepoDlgHeader", resourceCulture);
            }
        }
        
        internal static string AddRepoDlgTitle {
            get {
                return ResourceManager.GetString("AddRepoDlgTitle", resourceCulture);
            }
        }
        
        internal static string ADVANCED_MODE {
            get {
                return ResourceManager.GetString("ADVANCED_MODE", resourceCulture);
            }
        }
        
        internal static string AGE {
            get {
                return ResourceManager.GetString("AGE", resourceCulture);
            }
        }
        
        internal static string ALLOW {
            get {
                return ResourceManager.GetString("ALLOW", resourceCulture);
            }
        }
        
        internal static string ALLOWED {
            get {
                return ResourceManager.GetString("ALLOWED", resourceCulture);
            }
        }
        
        internal static string AT_LEAST_ONE_DATE_RANGE {
            get {
                return ResourceManager.GetString("AT_LEAST_ONE_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string AT_LEAST_ONE_PERMISSION {
            get {
                return ResourceManager.GetString("AT_LEAST_ONE_PERMISSION", resourceCulture);
            }
        }
        
        internal static string AT_URL {
            get {
                return ResourceManager.GetString("AT_URL", resourceCulture);
            }
        }
        
        internal static string AT_URL_EXAMPLE {
            get {
                return ResourceManager.GetString("AT_URL_EXAMPLE", resourceCulture);
            }
        }
        
        internal static string AUDIT_DATABASE {
            get {
                return ResourceManager.GetString("AUDIT_DATABASE", resourceCulture);
            }
        }
        
        internal static string AUDIT_DATABASE_CONNECTION_FAILED {
            get {
                return ResourceManager.GetString("AUDIT_DATABASE_CONNECTION_FAILED", resourceCulture);
            }
        }
        
        internal static string AUDIT_DATABASE_SELECT_REQUIRED {
            get {
                return ResourceManager.GetString("AUDIT_DATABASE_SELECT_REQUIRED", resourceCulture);
            }
        }
        
        internal static string AUDIT_DATABASENAME_REQUIRED {
            get {
                return ResourceManager.GetString("AUDIT_DATABASENAME_REQUIRED", resourceCulture);
            }
        }
        
        internal static string AUDIT_DB {
            get {
                return ResourceManager.GetString("AUDIT_DB", resourceCulture);
            }
        }
        
        internal static string AUDIT_DB_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("AUDIT_DB_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string AUDIT_DB_AVAILABLE {
            get {
                return ResourceManager.GetString("AUDIT_DB_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string AUDIT_DB_NEW {
            get {
                return ResourceManager.GetString("AUDIT_DB_NEW", resourceCulture);
            }
        }
        
        internal static string AUDIT_SERVER_CONNECTION_ERROR {
            get {
                return ResourceManager.GetString("AUDIT_SERVER_CONNECTION_ERROR", resourceCulture);
            }
        }
        
        internal static string AUTHENTICATION {
            get {
                return ResourceManager.GetString("AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string BrowseForFolderTitle {
            get {
                return ResourceManager.GetString("BrowseForFolderTitle", resourceCulture);
            }
        }
        
        internal static string CANCEL {
            get {
                return ResourceManager.GetString("CANCEL", resourceCulture);
            }
        }
        
        internal static string CancelGridItem {
            get {
                return ResourceManager.GetString("CancelGridItem", resourceCulture);
            }
        }
        
        internal static string ChangeFailedMsg {
            get {
                return ResourceManager.GetString("ChangeFailedMsg", resourceCulture);
            }
        }
        
        internal static string CHOOSE_DATE_RANGE {
            get {
                return ResourceManager.GetString("CHOOSE_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string CONFIG_PRODUCT_NAME {
            get {
                return ResourceManager.GetString("CONFIG_PRODUCT_NAME", resourceCulture);
            }
        }
        
        internal static string CONFIG_SAVE_ERROR {
            get {
                return ResourceManager.GetString("CONFIG_SAVE_ERROR", resourceCulture);
            }
        }
        
        internal static string ConfigPageTitle {
            get {
                return ResourceManager.GetString("ConfigPageTitle", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_FOR_ORACLE {
            get {
                return ResourceManager.GetString("CONFIGURATION_FOR_ORACLE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_FOR_SQL {
            get {
                return ResourceManager.GetString("CONFIGURATION_FOR_SQL", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_SUCCESSFUL {
            get {
                return ResourceManager.GetString("CONFIGURATION_SUCCESSFUL", resourceCulture);
            }
        }
        
        internal static string CONFIGURE_PERMISSIONS {
            get {
                return ResourceManager.GetString("CONFIGURE_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_AUDITDATABASENAME {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_AUDITDATABASENAME", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_AUTHENTICATION {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_DATABASE_AUTHENTICATION {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_DATABASE_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_DATABASETYPE {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_DATABASETYPE", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_DBMSTYPE {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_DBMSTYPE", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_HEADER {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_HEADER", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_ORACLEODBCDRIVER {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_ORACLEODBCDRIVER", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_PASSWORD {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_PASSWORD", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_PASSWORD_VERIFY {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_PASSWORD_VERIFY", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_REPOSITORYNAME {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_REPOSITORYNAME", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_SERVERNAME {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_SERVERNAME", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_USER_NAME {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_USER_NAME", resourceCulture);
            }
        }
        
        internal static string CONFIGUREDATABASE_WINDOWS_AUTHENTICATION {
            get {
                return ResourceManager.GetString("CONFIGUREDATABASE_WINDOWS_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string CONFIRM_NO_LOGIN {
            get {
                return ResourceManager.GetString("CONFIRM_NO_LOGIN", resourceCulture);
            }
        }
        
        internal static string CONFIRM_NO_REPOSITORY_SETTINGS {
            get {
                return ResourceManager.GetString("CONFIRM_NO_REPOSITORY_SETTINGS", resourceCulture);
            }
        }
        
        internal static string CONFIRM_REMOVE {
            get {
                return ResourceManager.GetString("CONFIRM_REMOVE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_REMOVE_FOLDER {
            get {
                return ResourceManager.GetString("CONFIRM_REMOVE_FOLDER", resourceCulture);
            }
        }
        
        internal static string CONFIRM_REMOVE_REPOS {
            get {
                return ResourceManager.GetString("CONFIRM_REMOVE_REPOS", resourceCulture);
            }
        }
        
        internal static string CONNECTING_TO_AUDIT_SERVER {
            get {
                return ResourceManager.GetString("CONNECTING_TO_AUDIT_SERVER", resourceCulture);
            }
        }
        
        internal static string CURRENTLY_LOGGED_IN_AS {
            get {
                return ResourceManager.GetString("CURRENTLY_LOGGED_IN_AS", resourceCulture);
            }
        }
        
        internal static string DATA {
            get {
                return ResourceManager.GetString("DATA", resourceCulture);
            }
        }
        
        internal static string DATA_SOURCE {
            get {
                return ResourceManager.GetString("DATA_SOURCE", resourceCulture);
            }
        }
        
        internal static string DATABASE {
            get {
                return ResourceManager.GetString("DATABASE", resourceCulture);
            }
        }
        
        internal static string DATABASE_FULL_WARNING {
            get {
                return ResourceManager.GetString("DATABASE_FULL_WARNING", resourceCulture);
            }
        }
        
        internal static string DATABASE_INFO {
            get {
                return ResourceManager.GetString("DATABASE_INFO", resourceCulture);
            }
        }
        
        internal static string DATABASE_USED {
            get {
                return ResourceManager.GetString("DATABASE_USED", resourceCulture);
            }
        }
        
        internal static string DATE_RANGE_SELECTED {
            get {
                return ResourceManager.GetString("DATE_RANGE_SELECTED", resourceCulture);
            }
        }
        
        internal static string DATE_RANGES {
            get {
                return ResourceManager.GetString("DATE_RANGES", resourceCulture);
            }
        }
        
        internal static string DATE_RANGES_INFO {
            get {
                return ResourceManager.GetString("DATE_RANGES_INFO", resourceCulture);
            }
        }
        
        internal static string DATE_RANGES_REQUIRED {
            get {
                return ResourceManager.GetString("DATE_RANGES_REQUIRED", resourceCulture);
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
        
        internal static string DBMS_Capacity {
            get {
                return ResourceManager.GetString("DBMS_Capacity", resourceCulture);
            }
        }
        
        internal static string DENIED {
            get {
                return ResourceManager.GetString("DENIED", resourceCulture);
            }
        }
        
        internal static string DENY {
            get {
                return ResourceManager.GetString("DENY", resourceCulture);
            }
        }
        
        internal static string DISABLED {
            get {
                return ResourceManager.GetString("DISABLED", resourceCulture);
            }
        }
        
        internal static string DISPLAY_NAME {
            get {
                return ResourceManager.GetString("DISPLAY_NAME", resourceCulture);
            }
        }
        
        internal static string DISTINGUISHED_NAME {
            get {
                return ResourceManager.GetString("DISTINGUISHED_NAME", resourceCulture);
            }
        }
        
        internal static string DOMAIN {
            get {
                return ResourceManager.GetString("DOMAIN", resourceCulture);
            }
        }
        
        internal static string DOMAIN_AUTH {
            get {
                return ResourceManager.GetString("DOMAIN_AUTH", resourceCulture);
            }
        }
        
        internal static string DOMAIN_USER_PICKER_DLG_TITLE {
            get {
                return ResourceManager.GetString("DOMAIN_USER_PICKER_DLG_TITLE", resourceCulture);
            }
        }
        
        internal static string DOMAINUSERPICKER_LOOK_IN_DOMAIN {
            get {
                return ResourceManager.GetString("DOMAINUSERPICKER_LOOK_IN_DOMAIN", resourceCulture);
            }
        }
        
        internal static string EDIT {
            get {
                return ResourceManager.GetString("EDIT", resourceCulture);
            }
        }
        
        internal static string EDIT_RANGE_FAILED {
            get {
                return ResourceManager.GetString("EDIT_RANGE_FAILED", resourceCulture);
            }
        }
        
        internal static string EditColHeading {
            get {
                return ResourceManager.GetString("EditColHeading", resourceCulture);
            }
        }
        
        internal static string EditGridItem {
            get {
                return ResourceManager.GetString("EditGridItem", resourceCulture);
            }
        }
        
        internal static string EMPTY_SEARCH_MSG {
            get {
                return ResourceManager.GetString("EMPTY_SEARCH_MSG", resourceCulture);
            }
        }
        
        internal static string END_DATE {
            get {
                return ResourceManager.GetString("END_DATE", resourceCulture);
            }
        }
        
        internal static string ERROR_APPLYING_CHANGES {
            get {
                return ResourceManager.GetString("ERROR_APPLYING_CHANGES", resourceCulture);
            }
        }
        
        internal static string ERROR_DATA_RANGE {
            get {
                return ResourceManager.GetString("ERROR_DATA_RANGE", resourceCulture);
            }
        }
        
        internal static string ERROR_DONT_EXIST_ANYMORE {
            get {
                return ResourceManager.GetString("ERROR_DONT_EXIST_ANYMORE", resourceCulture);
            }
        }
        
        internal static string ERROR_GENERAL_MSG {
            get {
                return ResourceManager.GetString("ERROR_GENERAL_MSG", resourceCulture);
            }
        }
        
        internal static string ERROR_NO_TRUSTEE_SELECTED {
            get {
                return ResourceManager.GetString("ERROR_NO_TRUSTEE_SELECTED", resourceCulture);
            }
        }
        
        internal static string ERROR_PAGE_TITLE {
            get {
                return ResourceManager.GetString("ERROR_PAGE_TITLE", resourceCulture);
            }
        }
        
        internal static string ERROR_SET_PERMISSION {
            get {
                return ResourceManager.GetString("ERROR_SET_PERMISSION", resourceCulture);
            }
        }
        
        internal static string ERROR_WIZARD_CONNECTION {
            get {
                return ResourceManager.GetString("ERROR_WIZARD_CONNECTION", resourceCulture);
            }
        }
        
        internal static string FIND_TRUSTEE_PROMPT {
            get {
                return ResourceManager.GetString("FIND_TRUSTEE_PROMPT", resourceCulture);
            }
        }
        
        internal static string FINISH {
            get {
                return ResourceManager.GetString("FINISH", resourceCulture);
            }
        }
        
        internal static string FOLDER_ALREADY_AUDITED {
            get {
                return ResourceManager.GetString("FOLDER_ALREADY_AUDITED", resourceCulture);
            }
        }
        
        internal static string FOLDER_REQUIRED {
            get {
                return ResourceManager.GetString("FOLDER_REQUIRED", resourceCulture);
            }
        }
        
        internal static string FOLDERS_OVERVIEW {
            get {
                return ResourceManager.GetString("FOLDERS_OVERVIEW", resourceCulture);
            }
        }
        
        internal static string FOLDERS_SETTINGS_REQUIRED {
            get {
                return ResourceManager.GetString("FOLDERS_SETTINGS_REQUIRED", resourceCulture);
            }
        }
        
        internal static string GET_LAST_ERROR_NULL {
            get {
                return ResourceManager.GetString("GET_LAST_ERROR_NULL", resourceCulture);
            }
        }
        
        internal static string GETTING_AUDIT_DB_LIST {
            get {
                return ResourceManager.GetString("GETTING_AUDIT_DB_LIST", resourceCulture);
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
        
        internal static string HELP_LINK_DATABASE {
            get {
                return ResourceManager.GetString("HELP_LINK_DATABASE", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_DATABASE_USAGE {
            get {
                return ResourceManager.GetString("HELP_LINK_DATABASE_USAGE", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_DATE_RANGES {
            get {
                return ResourceManager.GetString("HELP_LINK_DATE_RANGES", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_DIRECTORY {
            get {
                return ResourceManager.GetString("HELP_LINK_DIRECTORY", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_FORMAT {
            get {
                return ResourceManager.GetString("HELP_LINK_FORMAT", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_PERMISSIONS {
            get {
                return ResourceManager.GetString("HELP_LINK_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_REPOSITORIES {
            get {
                return ResourceManager.GetString("HELP_LINK_REPOSITORIES", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WELCOME {
            get {
                return ResourceManager.GetString("HELP_LINK_WELCOME", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_AUDIT_DB_SETTINGS {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_AUDIT_DB_SETTINGS", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_DATE_RANGES {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_DATE_RANGES", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_DBMS_SETTINGS {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_DBMS_SETTINGS", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_FOLDER {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_FOLDER", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_PERMISSIONS {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_RELATIONSHIP {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_RELATIONSHIP", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_REPOSITORY_AUTHENTICATION {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_REPOSITORY_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_REPOSITORY_INFO {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_REPOSITORY_INFO", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_REPOSITORY_NO_SERVER {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_REPOSITORY_NO_SERVER", resourceCulture);
            }
        }
        
        internal static string HELP_LINK_WIZARD_VERIFY_CONFIGURATION {
            get {
                return ResourceManager.GetString("HELP_LINK_WIZARD_VERIFY_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_AUDIT_DB_NAME {
            get {
                return ResourceManager.GetString("HELP_TEXT_AUDIT_DB_NAME", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_AUDIT_DB_SETTINGS {
            get {
                return ResourceManager.GetString("HELP_TEXT_AUDIT_DB_SETTINGS", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_AUTHENTICATION_PAGE {
            get {
                return ResourceManager.GetString("HELP_TEXT_AUTHENTICATION_PAGE", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_CONFIGURE {
            get {
                return ResourceManager.GetString("HELP_TEXT_CONFIGURE", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_DATA {
            get {
                return ResourceManager.GetString("HELP_TEXT_DATA", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_DATA_SOURCE_FOLDER {
            get {
                return ResourceManager.GetString("HELP_TEXT_DATA_SOURCE_FOLDER", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_DATA_SOURCE_SELECTION {
            get {
                return ResourceManager.GetString("HELP_TEXT_DATA_SOURCE_SELECTION", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_DATA_SOURCE_SERVER {
            get {
                return ResourceManager.GetString("HELP_TEXT_DATA_SOURCE_SERVER", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_DATA_SOURCE_SERVER_AND_FOLDER {
            get {
                return ResourceManager.GetString("HELP_TEXT_DATA_SOURCE_SERVER_AND_FOLDER", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_DATABASE {
            get {
                return ResourceManager.GetString("HELP_TEXT_DATABASE", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_DATE_RANGES {
            get {
                return ResourceManager.GetString("HELP_TEXT_DATE_RANGES", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_LFDS {
            get {
                return ResourceManager.GetString("HELP_TEXT_LFDS", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_PERMISSIONS {
            get {
                return ResourceManager.GetString("HELP_TEXT_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_REPOSITORY {
            get {
                return ResourceManager.GetString("HELP_TEXT_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_REPOSITORY_SELECT {
            get {
                return ResourceManager.GetString("HELP_TEXT_REPOSITORY_SELECT", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_SETUP_ADDITIONAL {
            get {
                return ResourceManager.GetString("HELP_TEXT_SETUP_ADDITIONAL", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_WELCOME_CONFIGURED {
            get {
                return ResourceManager.GetString("HELP_TEXT_WELCOME_CONFIGURED", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_WELCOME_NOT_CONFIGURED {
            get {
                return ResourceManager.GetString("HELP_TEXT_WELCOME_NOT_CONFIGURED", resourceCulture);
            }
        }
        
        internal static string HELP_TEXT_WIZARD {
            get {
                return ResourceManager.GetString("HELP_TEXT_WIZARD", resourceCulture);
            }
        }
        
        internal static string ImportPageTitle {
            get {
                return ResourceManager.GetString("ImportPageTitle", resourceCulture);
            }
        }
        
        internal static string INCORRECT_ORACLE_DRIVER_ERROR {
            get {
                return ResourceManager.GetString("INCORRECT_ORACLE_DRIVER_ERROR", resourceCulture);
            }
        }
        
        internal static string INVALID_CONFIGURATION {
            get {
                return ResourceManager.GetString("INVALID_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string INVALID_DATE_RANGE {
            get {
                return ResourceManager.GetString("INVALID_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string IS_TRUSTEE_USER {
            get {
                return ResourceManager.GetString("IS_TRUSTEE_USER", resourceCulture);
            }
        }
        
        internal static string KEY {
            get {
                return ResourceManager.GetString("KEY", resourceCulture);
            }
        }
        
        internal static string LAST {
            get {
                return ResourceManager.GetString("LAST", resourceCulture);
            }
        }
        
        internal static string LFDS_AUTH {
            get {
                return ResourceManager.GetString("LFDS_AUTH", resourceCulture);
            }
        }
        
        internal static string LFDS_DB {
            get {
                return ResourceManager.GetString("LFDS_DB", resourceCulture);
            }
        }
        
        internal static string LFDS_FQDN {
            get {
                return ResourceManager.GetString("LFDS_FQDN", resourceCulture);
            }
        }
        
        internal static string LFDS_ORG {
            get {
                return ResourceManager.GetString("LFDS_ORG", resourceCulture);
            }
        }
        
        internal static string LFDS_PASSWORD {
            get {
                return ResourceManager.GetString("LFDS_PASSWORD", resourceCulture);
            }
        }
        
        internal static string LFDS_SSO {
            get {
                return ResourceManager.GetString("LFDS_SSO", resourceCulture);
            }
        }
        
        internal static string LFDS_TITLE {
            get {
                return ResourceManager.GetString("LFDS_TITLE", resourceCulture);
            }
        }
        
        internal static string LFDS_URL {
            get {
                return ResourceManager.GetString("LFDS_URL", resourceCulture);
            }
        }
        
        internal static string LFDS_URL_EXAMPLE {
            get {
                return ResourceManager.GetString("LFDS_URL_EXAMPLE", resourceCulture);
            }
        }
        
        internal static string LFDS_USER {
            get {
                return ResourceManager.GetString("LFDS_USER", resourceCulture);
            }
        }
        
        internal static string LFDS_USERNAME {
            get {
                return ResourceManager.GetString("LFDS_USERNAME", resourceCulture);
            }
        }
        
        internal static string LIST_SEARCHABLE_FAILED {
            get {
                return ResourceManager.GetString("LIST_SEARCHABLE_FAILED", resourceCulture);
            }
        }
        
        internal static string LM_USER_PICKER_DLG_TITLE {
            get {
                return ResourceManager.GetString("LM_USER_PICKER_DLG_TITLE", resourceCulture);
            }
        }
        
        internal static string LOAD_SEARCHING {
            get {
                return ResourceManager.GetString("LOAD_SEARCHING", resourceCulture);
            }
        }
        
        internal static string LOADING {
            get {
                return ResourceManager.GetString("LOADING", resourceCulture);
            }
        }
        
        internal static string LOG_IN_AS {
            get {
                return ResourceManager.GetString("LOG_IN_AS", resourceCulture);
            }
        }
        
        internal static string LOGIN {
            get {
                return ResourceManager.GetString("LOGIN", resourceCulture);
            }
        }
        
        internal static string LOGIN_NAME {
            get {
                return ResourceManager.GetString("LOGIN_NAME", resourceCulture);
            }
        }
        
        internal static string ltr {
            get {
                return ResourceManager.GetString("ltr", resourceCulture);
            }
        }
        
        internal static string MAIN {
            get {
                return ResourceManager.GetString("MAIN", resourceCulture);
            }
        }
        
        internal static string MODIFY_DATE_RANGE {
            get {
                return ResourceManager.GetString("MODIFY_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string NAME {
            get {
                return ResourceManager.GetString("NAME", resourceCulture);
            }
        }
        
        internal static string NEXT {
            get {
                return ResourceManager.GetString("NEXT", resourceCulture);
            }
        }
        
        internal static string NO_AUDIT_DB_AVAILABLE {
            get {
                return ResourceManager.GetString("NO_AUDIT_DB_AVAILABLE", resourceCulture);
            }
        }
        
        internal static string NO_CONFIGURATION_ERROR {
            get {
                return ResourceManager.GetString("NO_CONFIGURATION_ERROR", resourceCulture);
            }
        }
        
        internal static string NO_FOLDER_SELECTED {
            get {
                return ResourceManager.GetString("NO_FOLDER_SELECTED", resourceCulture);
            }
        }
        
        internal static string NO_ORACLE_DRIVERS {
            get {
                return ResourceManager.GetString("NO_ORACLE_DRIVERS", resourceCulture);
            }
        }
        
        internal static string NO_REPOSITORY {
            get {
                return ResourceManager.GetString("NO_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string NO_SERVER_CONNECTION {
            get {
                return ResourceManager.GetString("NO_SERVER_CONNECTION", resourceCulture);
            }
        }
        
        internal static string NoServerAndRepoErrorMsg {
            get {
                return ResourceManager.GetString("NoServerAndRepoErrorMsg", resourceCulture);
            }
        }
        
        internal static string NoUserNameOrWinAuthErrorMsg {
            get {
                return ResourceManager.GetString("NoUserNameOrWinAuthErrorMsg", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string ORACLE {
            get {
                return ResourceManager.GetString("ORACLE", resourceCulture);
            }
        }
        
        internal static string ORACLE_DRIVER {
            get {
                return ResourceManager.GetString("ORACLE_DRIVER", resourceCulture);
            }
        }
        
        internal static string ORACLE_SERVERNAME {
            get {
                return ResourceManager.GetString("ORACLE_SERVERNAME", resourceCulture);
            }
        }
        
        internal static string PAGER_TEXT {
            get {
                return ResourceManager.GetString("PAGER_TEXT", resourceCulture);
            }
        }
        
        internal static string PASSWORD {
            get {
                return ResourceManager.GetString("PASSWORD", resourceCulture);
            }
        }
        
        internal static string PASSWORD_AUTH {
            get {
                return ResourceManager.GetString("PASSWORD_AUTH", resourceCulture);
            }
        }
        
        internal static string PASSWORD_AUTHENTICATION {
            get {
                return ResourceManager.GetString("PASSWORD_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string PasswordColHeading {
            get {
                return ResourceManager.GetString("PasswordColHeading", resourceCulture);
            }
        }
        
        internal static string PATH {
            get {
                return ResourceManager.GetString("PATH", resourceCulture);
            }
        }
        
        internal static string PATH_SELECTED {
            get {
                return ResourceManager.GetString("PATH_SELECTED", resourceCulture);
            }
        }
        
        internal static string PERMISSION_INFO {
            get {
                return ResourceManager.GetString("PERMISSION_INFO", resourceCulture);
            }
        }
        
        internal static string PERMISSIONS {
            get {
                return ResourceManager.GetString("PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string PERMISSIONS_NO_REPOS {
            get {
                return ResourceManager.GetString("PERMISSIONS_NO_REPOS", resourceCulture);
            }
        }
        
        internal static string PERMISSIONS_REQUIRED {
            get {
                return ResourceManager.GetString("PERMISSIONS_REQUIRED", resourceCulture);
            }
        }
        
        internal static string PREVIOUS {
            get {
                return ResourceManager.GetString("PREVIOUS", resourceCulture);
            }
        }
        
        internal static string PROGRESS {
            get {
                return ResourceManager.GetString("PROGRESS", resourceCulture);
            }
        }
        
        internal static string RANGE {
            get {
                return ResourceManager.GetString("RANGE", resourceCulture);
            }
        }
        
        internal static string Remove {
            get {
                return ResourceManager.GetString("Remove", resourceCulture);
            }
        }
        
        internal static string REMOVE_COL_HEADING {
            get {
                return ResourceManager.GetString("REMOVE_COL_HEADING", resourceCulture);
            }
        }
        
        internal static string REMOVE_RANGE_FAILED {
            get {
                return ResourceManager.GetString("REMOVE_RANGE_FAILED", resourceCulture);
            }
        }
        
        internal static string RemoveFailedMsg {
            get {
                return ResourceManager.GetString("RemoveFailedMsg", resourceCulture);
            }
        }
        
        internal static string REPO_INFO {
            get {
                return ResourceManager.GetString("REPO_INFO", resourceCulture);
            }
        }
        
        internal static string REPONAME {
            get {
                return ResourceManager.GetString("REPONAME", resourceCulture);
            }
        }
        
        internal static string REPOSITORIES {
            get {
                return ResourceManager.GetString("REPOSITORIES", resourceCulture);
            }
        }
        
        internal static string REPOSITORY {
            get {
                return ResourceManager.GetString("REPOSITORY", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_ALREADY_AUDITED {
            get {
                return ResourceManager.GetString("REPOSITORY_ALREADY_AUDITED", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_NAME_REQUIRED {
            get {
                return ResourceManager.GetString("REPOSITORY_NAME_REQUIRED", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_OVERVIEW {
            get {
                return ResourceManager.GetString("REPOSITORY_OVERVIEW", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_SELECTION_REQUIRED {
            get {
                return ResourceManager.GetString("REPOSITORY_SELECTION_REQUIRED", resourceCulture);
            }
        }
        
        internal static string REPOSITORY_WIZARD {
            get {
                return ResourceManager.GetString("REPOSITORY_WIZARD", resourceCulture);
            }
        }
        
        internal static string RepositoryColHeading {
            get {
                return ResourceManager.GetString("RepositoryColHeading", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_AUDIT_DATABASE_INFO_STEP {
            get {
                return ResourceManager.GetString("REPOWIZARD_AUDIT_DATABASE_INFO_STEP", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_AUTHENTICATION_PAGE {
            get {
                return ResourceManager.GetString("REPOWIZARD_AUTHENTICATION_PAGE", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_BOTH_RADIO_BUTTON {
            get {
                return ResourceManager.GetString("REPOWIZARD_BOTH_RADIO_BUTTON", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_DATABASE_INFO_STEP_ADDITIONAL {
            get {
                return ResourceManager.GetString("REPOWIZARD_DATABASE_INFO_STEP_ADDITIONAL", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_DATE_RANGES_INFO {
            get {
                return ResourceManager.GetString("REPOWIZARD_DATE_RANGES_INFO", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_DBMS_TYPE_SUMMARY {
            get {
                return ResourceManager.GetString("REPOWIZARD_DBMS_TYPE_SUMMARY", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_FOLDER_RADIO_BUTTON {
            get {
                return ResourceManager.GetString("REPOWIZARD_FOLDER_RADIO_BUTTON", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_FOLDER_SUMMARY {
            get {
                return ResourceManager.GetString("REPOWIZARD_FOLDER_SUMMARY", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_FOLDERS_INFO_STEP {
            get {
                return ResourceManager.GetString("REPOWIZARD_FOLDERS_INFO_STEP", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_FOLDERS_INFO_STEP_ADDITIONAL {
            get {
                return ResourceManager.GetString("REPOWIZARD_FOLDERS_INFO_STEP_ADDITIONAL", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_FOLDERS_INFO_STEP_OPTIONAL {
            get {
                return ResourceManager.GetString("REPOWIZARD_FOLDERS_INFO_STEP_OPTIONAL", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_NO_REPO_CONFIG_ERROR {
            get {
                return ResourceManager.GetString("REPOWIZARD_NO_REPO_CONFIG_ERROR", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_PERMISSIONS_INFO {
            get {
                return ResourceManager.GetString("REPOWIZARD_PERMISSIONS_INFO", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_REPO_SUMMARY {
            get {
                return ResourceManager.GetString("REPOWIZARD_REPO_SUMMARY", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_SERVER_RADIO_BUTTON {
            get {
                return ResourceManager.GetString("REPOWIZARD_SERVER_RADIO_BUTTON", resourceCulture);
            }
        }
        
        internal static string REPOWIZARD_SERVER_SUMMARY {
            get {
                return ResourceManager.GetString("REPOWIZARD_SERVER_SUMMARY", resourceCulture);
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
        
        internal static string RUN_REPORT {
            get {
                return ResourceManager.GetString("RUN_REPORT", resourceCulture);
            }
        }
        
        internal static string SAVE {
            get {
                return ResourceManager.GetString("SAVE", resourceCulture);
            }
        }
        
        internal static string SEARCH {
            get {
                return ResourceManager.GetString("SEARCH", resourceCulture);
            }
        }
        
        internal static string SELECT_AUDIT_DB {
            get {
                return ResourceManager.GetString("SELECT_AUDIT_DB", resourceCulture);
            }
        }
        
        internal static string SELECT_DATE_RANGE {
            get {
                return ResourceManager.GetString("SELECT_DATE_RANGE", resourceCulture);
            }
        }
        
        internal static string SELECT_MODE {
            get {
                return ResourceManager.GetString("SELECT_MODE", resourceCulture);
            }
        }
        
        internal static string SELECT_REPOSITORY {
            get {
                return ResourceManager.GetString("SELECT_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string SelectedPath {
            get {
                return ResourceManager.GetString("SelectedPath", resourceCulture);
            }
        }
        
        internal static string SENDING_NEW_CONFIGURATION {
            get {
                return ResourceManager.GetString("SENDING_NEW_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string SERVER {
            get {
                return ResourceManager.GetString("SERVER", resourceCulture);
            }
        }
        
        internal static string SERVER_NAME {
            get {
                return ResourceManager.GetString("SERVER_NAME", resourceCulture);
            }
        }
        
        internal static string SERVER_NAME_REQUIRED {
            get {
                return ResourceManager.GetString("SERVER_NAME_REQUIRED", resourceCulture);
            }
        }
        
        internal static string ServerColHeading {
            get {
                return ResourceManager.GetString("ServerColHeading", resourceCulture);
            }
        }
        
        internal static string SERVICE_NOT_RUNNING {
            get {
                return ResourceManager.GetString("SERVICE_NOT_RUNNING", resourceCulture);
            }
        }
        
        internal static string SOURCES {
            get {
                return ResourceManager.GetString("SOURCES", resourceCulture);
            }
        }
        
        internal static string SQL_AUTH_USER_REQ {
            get {
                return ResourceManager.GetString("SQL_AUTH_USER_REQ", resourceCulture);
            }
        }
        
        internal static string SQLEXPRESS {
            get {
                return ResourceManager.GetString("SQLEXPRESS", resourceCulture);
            }
        }
        
        internal static string SQLEXPRESS_SERVERNAME {
            get {
                return ResourceManager.GetString("SQLEXPRESS_SERVERNAME", resourceCulture);
            }
        }
        
        internal static string SQLEXPRESS_SERVERNAME_JS {
            get {
                return ResourceManager.GetString("SQLEXPRESS_SERVERNAME_JS", resourceCulture);
            }
        }
        
        internal static string SQLSTANDARD {
            get {
                return ResourceManager.GetString("SQLSTANDARD", resourceCulture);
            }
        }
        
        internal static string SQLSTANDARD_SERVERNAME {
            get {
                return ResourceManager.GetString("SQLSTANDARD_SERVERNAME", resourceCulture);
            }
        }
        
        internal static string START_DATE {
            get {
                return ResourceManager.GetString("START_DATE", resourceCulture);
            }
        }
        
        internal static string STR_ADD_DATA {
            get {
                return ResourceManager.GetString("STR_ADD_DATA", resourceCulture);
            }
        }
        
        internal static string STR_AGE {
            get {
                return ResourceManager.GetString("STR_AGE", resourceCulture);
            }
        }
        
        internal static string STR_AND {
            get {
                return ResourceManager.GetString("STR_AND", resourceCulture);
            }
        }
        
        internal static string STR_AUTOMATICALLY_DELETE {
            get {
                return ResourceManager.GetString("STR_AUTOMATICALLY_DELETE", resourceCulture);
            }
        }
        
        internal static string STR_CANCEL {
            get {
                return ResourceManager.GetString("STR_CANCEL", resourceCulture);
            }
        }
        
        internal static string STR_CHOOSE_OBNEVIO_REPOSITORY {
            get {
                return ResourceManager.GetString("STR_CHOOSE_OBNEVIO_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string STR_COMPLETED {
            get {
                return ResourceManager.GetString("STR_COMPLETED", resourceCulture);
            }
        }
        
        internal static string STR_CONFIRM_CREATE_FOLDER {
            get {
                return ResourceManager.GetString("STR_CONFIRM_CREATE_FOLDER", resourceCulture);
            }
        }
        
        internal static string STR_CREATE_FOLDER {
            get {
                return ResourceManager.GetString("STR_CREATE_FOLDER", resourceCulture);
            }
        }
        
        internal static string STR_CURRENT {
            get {
                return ResourceManager.GetString("STR_CURRENT", resourceCulture);
            }
        }
        
        internal static string STR_DATASOURCE {
            get {
                return ResourceManager.GetString("STR_DATASOURCE", resourceCulture);
            }
        }
        
        internal static string STR_DATERANGE {
            get {
                return ResourceManager.GetString("STR_DATERANGE", resourceCulture);
            }
        }
        
        internal static string STR_DAYS {
            get {
                return ResourceManager.GetString("STR_DAYS", resourceCulture);
            }
        }
        
        internal static string STR_EDIT {
            get {
                return ResourceManager.GetString("STR_EDIT", resourceCulture);
            }
        }
        
        internal static string STR_ENTER_NAME {
            get {
                return ResourceManager.GetString("STR_ENTER_NAME", resourceCulture);
            }
        }
        
        internal static string STR_FOLDER {
            get {
                return ResourceManager.GetString("STR_FOLDER", resourceCulture);
            }
        }
        
        internal static string STR_FOUNDNODATA {
            get {
                return ResourceManager.GetString("STR_FOUNDNODATA", resourceCulture);
            }
        }
        
        internal static string STR_GAPSDETECTED {
            get {
                return ResourceManager.GetString("STR_GAPSDETECTED", resourceCulture);
            }
        }
        
        internal static string STR_LAST {
            get {
                return ResourceManager.GetString("STR_LAST", resourceCulture);
            }
        }
        
        internal static string STR_LOADING {
            get {
                return ResourceManager.GetString("STR_LOADING", resourceCulture);
            }
        }
        
        internal static string STR_MISSINGDATA {
            get {
                return ResourceManager.GetString("STR_MISSINGDATA", resourceCulture);
            }
        }
        
        internal static string STR_NEW_FOLDER {
            get {
                return ResourceManager.GetString("STR_NEW_FOLDER", resourceCulture);
            }
        }
        
        internal static string STR_NEW_PATH_PROMPT {
            get {
                return ResourceManager.GetString("STR_NEW_PATH_PROMPT", resourceCulture);
            }
        }
        
        internal static string STR_NOTLOADED {
            get {
                return ResourceManager.GetString("STR_NOTLOADED", resourceCulture);
            }
        }
        
        internal static string STR_PICK_REPOSITORY {
            get {
                return ResourceManager.GetString("STR_PICK_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string STR_PRESENT {
            get {
                return ResourceManager.GetString("STR_PRESENT", resourceCulture);
            }
        }
        
        internal static string STR_PROGRESS {
            get {
                return ResourceManager.GetString("STR_PROGRESS", resourceCulture);
            }
        }
        
        internal static string STR_QUEUED {
            get {
                return ResourceManager.GetString("STR_QUEUED", resourceCulture);
            }
        }
        
        internal static string STR_RANGE {
            get {
                return ResourceManager.GetString("STR_RANGE", resourceCulture);
            }
        }
        
        internal static string STR_REPOSITORY {
            get {
                return ResourceManager.GetString("STR_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string STR_REPOSITORY_NOT_IN_LIST {
            get {
                return ResourceManager.GetString("STR_REPOSITORY_NOT_IN_LIST", resourceCulture);
            }
        }
        
        internal static string STR_RETENTION_TIME {
            get {
                return ResourceManager.GetString("STR_RETENTION_TIME", resourceCulture);
            }
        }
        
        internal static string STR_RETRIEVED {
            get {
                return ResourceManager.GetString("STR_RETRIEVED", resourceCulture);
            }
        }
        
        internal static string STR_RETRIEVINGSTATE {
            get {
                return ResourceManager.GetString("STR_RETRIEVINGSTATE", resourceCulture);
            }
        }
        
        internal static string STR_SELECT {
            get {
                return ResourceManager.GetString("STR_SELECT", resourceCulture);
            }
        }
        
        internal static string STR_SELECT_LOCATION {
            get {
                return ResourceManager.GetString("STR_SELECT_LOCATION", resourceCulture);
            }
        }
        
        internal static string STR_SKIPPED {
            get {
                return ResourceManager.GetString("STR_SKIPPED", resourceCulture);
            }
        }
        
        internal static string STR_USE_SSL_CONNECTION {
            get {
                return ResourceManager.GetString("STR_USE_SSL_CONNECTION", resourceCulture);
            }
        }
        
        internal static string SUBMENU_ALLOWED_TRUSTEE {
            get {
                return ResourceManager.GetString("SUBMENU_ALLOWED_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string SUBMENU_AUDIT_DB_OVERVIEW {
            get {
                return ResourceManager.GetString("SUBMENU_AUDIT_DB_OVERVIEW", resourceCulture);
            }
        }
        
        internal static string SUBMENU_DATE_RANGES {
            get {
                return ResourceManager.GetString("SUBMENU_DATE_RANGES", resourceCulture);
            }
        }
        
        internal static string SUBMENU_DENIED_TRUSTEE {
            get {
                return ResourceManager.GetString("SUBMENU_DENIED_TRUSTEE", resourceCulture);
            }
        }
        
        internal static string SUBMENU_PERMISSIONS {
            get {
                return ResourceManager.GetString("SUBMENU_PERMISSIONS", resourceCulture);
            }
        }
        
        internal static string TITLE_CONFIGURE_SECURITY {
            get {
                return ResourceManager.GetString("TITLE_CONFIGURE_SECURITY", resourceCulture);
            }
        }
        
        internal static string TITLE_CONFIGURE_WIZARD {
            get {
                return ResourceManager.GetString("TITLE_CONFIGURE_WIZARD", resourceCulture);
            }
        }
        
        internal static string TITLE_DATA_TAB {
            get {
                return ResourceManager.GetString("TITLE_DATA_TAB", resourceCulture);
            }
        }
        
        internal static string TITLE_MODE_SELECTION {
            get {
                return ResourceManager.GetString("TITLE_MODE_SELECTION", resourceCulture);
            }
        }
        
        internal static string TO {
            get {
                return ResourceManager.GetString("TO", resourceCulture);
            }
        }
        
        internal static string TRUSTEE {
            get {
                return ResourceManager.GetString("TRUSTEE", resourceCulture);
            }
        }
        
        internal static string TRUSTEE_TYPE {
            get {
                return ResourceManager.GetString("TRUSTEE_TYPE", resourceCulture);
            }
        }
        
        internal static string UPDATE {
            get {
                return ResourceManager.GetString("UPDATE", resourceCulture);
            }
        }
        
        internal static string UpdateGridItem {
            get {
                return ResourceManager.GetString("UpdateGridItem", resourceCulture);
            }
        }
        
        internal static string USE_DEFAULT_AUDIT_DB {
            get {
                return ResourceManager.GetString("USE_DEFAULT_AUDIT_DB", resourceCulture);
            }
        }
        
        internal static string USE_WINDOWS_AUTHENTICATION {
            get {
                return ResourceManager.GetString("USE_WINDOWS_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string USER {
            get {
                return ResourceManager.GetString("USER", resourceCulture);
            }
        }
        
        internal static string USER_NAME_REQUIRED {
            get {
                return ResourceManager.GetString("USER_NAME_REQUIRED", resourceCulture);
            }
        }
        
        internal static string USERNAME {
            get {
                return ResourceManager.GetString("USERNAME", resourceCulture);
            }
        }
        
        internal static string UserNameColHeading {
            get {
                return ResourceManager.GetString("UserNameColHeading", resourceCulture);
            }
        }
        
        internal static string USERS {
            get {
                return ResourceManager.GetString("USERS", resourceCulture);
            }
        }
        
        internal static string USESSL {
            get {
                return ResourceManager.GetString("USESSL", resourceCulture);
            }
        }
        
        internal static string UseSSLColHeading {
            get {
                return ResourceManager.GetString("UseSSLColHeading", resourceCulture);
            }
        }
        
        internal static string USEWINAUTH {
            get {
                return ResourceManager.GetString("USEWINAUTH", resourceCulture);
            }
        }
        
        internal static string VERIFY_AUTHENTICATION {
            get {
                return ResourceManager.GetString("VERIFY_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string VERIFY_CONFIGURATION {
            get {
                return ResourceManager.GetString("VERIFY_CONFIGURATION", resourceCulture);
            }
        }
        
        internal static string VERIFYING_AUDIT_DB {
            get {
                return ResourceManager.GetString("VERIFYING_AUDIT_DB", resourceCulture);
            }
        }
        
        internal static string VIA_SSL {
            get {
                return ResourceManager.GetString("VIA_SSL", resourceCulture);
            }
        }
        
        internal static string WELCOME_MESSAGE {
            get {
                return ResourceManager.GetString("WELCOME_MESSAGE", resourceCulture);
            }
        }
        
        internal static string WINDOWS {
            get {
                return ResourceManager.GetString("WINDOWS", resourceCulture);
            }
        }
        
        internal static string WINDOWS_AUTHENTICATION {
            get {
                return ResourceManager.GetString("WINDOWS_AUTHENTICATION", resourceCulture);
            }
        }
        
        internal static string WINDOWS_AUTHENTICATION_CHECKED {
            get {
                return ResourceManager.GetString("WINDOWS_AUTHENTICATION_CHECKED", resourceCulture);
            }
        }
        
        internal static string WindowsAuthColHeading {
            get {
                return ResourceManager.GetString("WindowsAuthColHeading", resourceCulture);
            }
        }
        
        internal static string WIZ_TT_CANCEL {
            get {
                return ResourceManager.GetString("WIZ_TT_CANCEL", resourceCulture);
            }
        }
        
        internal static string WIZ_TT_DONE {
            get {
                return ResourceManager.GetString("WIZ_TT_DONE", resourceCulture);
            }
        }
        
        internal static string WIZ_TT_NEXT {
            get {
                return ResourceManager.GetString("WIZ_TT_NEXT", resourceCulture);
            }
        }
        
        internal static string WIZ_TT_PREV {
            get {
                return ResourceManager.GetString("WIZ_TT_PREV", resourceCulture);
            }
        }
        
        internal static string WIZARD_MODE {
            get {
                return ResourceManager.GetString("WIZARD_MODE", resourceCulture);
            }
        }
    }
}
