/*
 * Exposes a set of user-facing text entries as read-only static string properties, each of which
 * fetches its value by key through ResourceManager using the culture held in resourceCulture.
 * Every getter makes the same single GetString call with a string literal equal to its own
 * property name, so the literal, not the property name, decides which entry comes back. Nothing is
 * cached: each read does a fresh lookup, so a change to resourceCulture between two reads can
 * yield different text. ResourceManager and resourceCulture are shared static members that every
 * getter reads and none assigns.
 */
namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        /// <summary>
        /// Each getter in this class passes its literal key and resourceCulture straight to
        /// GetString and returns the result as is, with no null check, default text or exception
        /// handling, so whatever the lookup yields for an absent key reaches the caller unchanged.
        /// </summary>
        internal static string CONFIG_OPTION_AUTO_LOGIN_WITH_LF_ACC {
            get {
                // The key literal has to match the entry name in the resource data exactly;
                // renaming the property leaves this lookup working, while editing only the literal
                // points the getter at a different entry or at none.
                return ResourceManager.GetString("CONFIG_OPTION_AUTO_LOGIN_WITH_LF_ACC", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a separate key from the auto-login entry above it. The option labels are fetched
        /// independently, so one entry being absent or renamed has no effect on the others.
        /// </summary>
        internal static string CONFIG_OPTION_AUTO_LOGIN_WITH_WIN_AUTH {
            get {
                return ResourceManager.GetString("CONFIG_OPTION_AUTO_LOGIN_WITH_WIN_AUTH", resourceCulture);
            }
        }
        
        /// <summary>
        /// Prompt and auto-login options are four unrelated keys. A screen that shows all four
        /// makes four separate lookups, each using resourceCulture as it stands at that moment.
        /// </summary>
        internal static string CONFIG_OPTION_PROMPT_FOR_DOMAIN_LOGIN {
            get {
                return ResourceManager.GetString("CONFIG_OPTION_PROMPT_FOR_DOMAIN_LOGIN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the odd segment LF as written. Lookup matches the whole name, so
        /// shortening or expanding that segment here without changing the resource entry breaks the
        /// match.
        /// </summary>
        internal static string CONFIG_OPTION_PROMPT_FOR_LF_LOGIN {
            get {
                return ResourceManager.GetString("CONFIG_OPTION_PROMPT_FOR_LF_LOGIN", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONFIG_PAGE and CONFIG_PAGE_ACCESS share a prefix but are distinct keys. GetString
        /// matches full names only, so neither entry stands in for the other when one is missing.
        /// </summary>
        internal static string CONFIG_PAGE {
            get {
                return ResourceManager.GetString("CONFIG_PAGE", resourceCulture);
            }
        }
        
        internal static string CONFIG_PAGE_ACCESS {
            get {
                return ResourceManager.GetString("CONFIG_PAGE_ACCESS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Names of one or two odd segments such as BPM or WX are used verbatim as keys; the getter
        /// attaches no meaning to them.
        /// </summary>
        internal static string CONFIG_SOCIAL_BPM {
            get {
                return ResourceManager.GetString("CONFIG_SOCIAL_BPM", resourceCulture);
            }
        }
        
        internal static string CONFIG_WEB_ADMIN {
            get {
                return ResourceManager.GetString("CONFIG_WEB_ADMIN", resourceCulture);
            }
        }
        
        internal static string CONFIG_WX {
            get {
                return ResourceManager.GetString("CONFIG_WX", resourceCulture);
            }
        }
        
        /// <summary>
        /// Properties are kept in alphabetical order of key, with an underscore sorting ahead of
        /// letters and digits; that is why CONFIGURATION follows CONFIG_WX. Placing a new property
        /// out of sequence changes nothing at runtime but makes the list harder to scan.
        /// </summary>
        internal static string CONFIGURATION {
            get {
                return ResourceManager.GetString("CONFIGURATION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The add and delete repository texts are looked up under separate keys, so translating
        /// one does not update the other.
        /// </summary>
        internal static string CONFIGURATION_ADD_NEW_REPOSITORY {
            get {
                return ResourceManager.GetString("CONFIGURATION_ADD_NEW_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_APPLICATION_SETTING_TITLE {
            get {
                return ResourceManager.GetString("CONFIGURATION_APPLICATION_SETTING_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error texts are fetched exactly like labels. The getter neither throws nor logs, so a
        /// caller that shows this message gets only the looked-up string.
        /// </summary>
        internal static string CONFIGURATION_BROWSER_UNSUPPORTED_ERROR {
            get {
                return ResourceManager.GetString("CONFIGURATION_BROWSER_UNSUPPORTED_ERROR", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_CONNECTION_SETTING_TITLE {
            get {
                return ResourceManager.GetString("CONFIGURATION_CONNECTION_SETTING_TITLE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_DELETE_REPOSITORY {
            get {
                return ResourceManager.GetString("CONFIGURATION_DELETE_REPOSITORY", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_DIAGNOSTICS_SETTING_TITLE {
            get {
                return ResourceManager.GetString("CONFIGURATION_DIAGNOSTICS_SETTING_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each settings section title has its own key, so adding a new section means adding both a
        /// resource entry and a matching getter that follows this pattern.
        /// </summary>
        internal static string CONFIGURATION_EXTERNAL_SETTING_TITLE {
            get {
                return ResourceManager.GetString("CONFIGURATION_EXTERNAL_SETTING_TITLE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_FILE_SHARE {
            get {
                return ResourceManager.GetString("CONFIGURATION_FILE_SHARE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_HELPER_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("CONFIGURATION_HELPER_DIALOG_TITLE", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_IMPORT_SERVICES_TITLE {
            get {
                return ResourceManager.GetString("CONFIGURATION_IMPORT_SERVICES_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with the other error strings, the returned text carries no error state. Any check
        /// that decides when to show it happens in the caller.
        /// </summary>
        internal static string CONFIGURATION_LOCAL_ACCESS_ONLY_ERROR {
            get {
                return ResourceManager.GetString("CONFIGURATION_LOCAL_ACCESS_ONLY_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        /// Log level and log path labels sit next to each other by sort order only; they share no
        /// code beyond the common lookup pattern.
        /// </summary>
        internal static string CONFIGURATION_LOG_LEVEL {
            get {
                return ResourceManager.GetString("CONFIGURATION_LOG_LEVEL", resourceCulture);
            }
        }
        
        internal static string CONFIGURATION_LOG_PATH {
            get {
                return ResourceManager.GetString("CONFIGURATION_LOG_PATH", resourceCulture);
            }
        }
        
        /// <summary>
        /// The four CONFIGURE_ keys below each resolve on their own. CONFIGURE_TAB_DISPLAY and
        /// CONFIGURE_TABS are different entries even though one name contains the other.
        /// </summary>
        internal static string CONFIGURE_COLUMNS {
            get {
                return ResourceManager.GetString("CONFIGURE_COLUMNS", resourceCulture);
            }
        }
        
        internal static string CONFIGURE_SEARCH_COLUMNS {
            get {
                return ResourceManager.GetString("CONFIGURE_SEARCH_COLUMNS", resourceCulture);
            }
        }
        
        internal static string CONFIGURE_TAB_DISPLAY {
            get {
                return ResourceManager.GetString("CONFIGURE_TAB_DISPLAY", resourceCulture);
            }
        }
        
        internal static string CONFIGURE_TABS {
            get {
                return ResourceManager.GetString("CONFIGURE_TABS", resourceCulture);
            }
        }
        
        internal static string CONFIGURE_TOOLBAR {
            get {
                return ResourceManager.GetString("CONFIGURE_TOOLBAR", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONFIRM and CONFIRMATION, further down, are unrelated keys. Alphabetical sorting places
        /// many CONFIRM_ entries between them.
        /// </summary>
        internal static string CONFIRM {
            get {
                return ResourceManager.GetString("CONFIRM", resourceCulture);
            }
        }
        
        internal static string CONFIRM_ACCESSION {
            get {
                return ResourceManager.GetString("CONFIRM_ACCESSION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The checkout-from-URL body and its title are two lookups. A dialog that uses both reads
        /// resourceCulture twice, so both come from the same culture only if it is not changed in
        /// between.
        /// </summary>
        internal static string CONFIRM_CHECKOUT_FROM_URL {
            get {
                return ResourceManager.GetString("CONFIRM_CHECKOUT_FROM_URL", resourceCulture);
            }
        }
        
        internal static string CONFIRM_CHECKOUT_FROM_URL_TITLE {
            get {
                return ResourceManager.GetString("CONFIRM_CHECKOUT_FROM_URL_TITLE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_CLEAR_RECORD_TITLE {
            get {
                return ResourceManager.GetString("CONFIRM_CLEAR_RECORD_TITLE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_CREATE_NEW_FOLDER {
            get {
                return ResourceManager.GetString("CONFIRM_CREATE_NEW_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONFIRM_DELETE is a distinct entry from every more specific CONFIRM_DELETE_ key that
        /// follows. A missing specific entry does not fall back to this general one.
        /// </summary>
        internal static string CONFIRM_DELETE {
            get {
                return ResourceManager.GetString("CONFIRM_DELETE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_DELETE_COLUMN_PROFILE {
            get {
                return ResourceManager.GetString("CONFIRM_DELETE_COLUMN_PROFILE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_DELETE_CUSTOM_SEARCH {
            get {
                return ResourceManager.GetString("CONFIRM_DELETE_CUSTOM_SEARCH", resourceCulture);
            }
        }
        
        internal static string CONFIRM_DELETE_ENTRIES {
            get {
                return ResourceManager.GetString("CONFIRM_DELETE_ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        /// Names ending in FORMAT or FORMATTER are still returned as plain strings. This getter
        /// does no formatting, so the caller supplies any arguments itself.
        /// </summary>
        internal static string CONFIRM_DELETE_OPTIONAL_WATERMARK_FORMAT {
            get {
                return ResourceManager.GetString("CONFIRM_DELETE_OPTIONAL_WATERMARK_FORMAT", resourceCulture);
            }
        }
        
        internal static string CONFIRM_DELETE_TEMPLATE {
            get {
                return ResourceManager.GetString("CONFIRM_DELETE_TEMPLATE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_DIG_SIG_INSTALLED_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIRM_DIG_SIG_INSTALLED_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Three numbered line keys make three independent lookups. A caller that joins them
        /// receives whatever each returns, and a gap in one line leaves the other two unaffected.
        /// </summary>
        internal static string CONFIRM_DOCVIEW_REFRESH_LINE1 {
            get {
                return ResourceManager.GetString("CONFIRM_DOCVIEW_REFRESH_LINE1", resourceCulture);
            }
        }
        
        internal static string CONFIRM_DOCVIEW_REFRESH_LINE2 {
            get {
                return ResourceManager.GetString("CONFIRM_DOCVIEW_REFRESH_LINE2", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LINE suffixes are part of the key text. Adding a fourth line needs a new resource
        /// entry and a new property; the numbering has no loop behind it.
        /// </summary>
        internal static string CONFIRM_DOCVIEW_REFRESH_LINE3 {
            get {
                return ResourceManager.GetString("CONFIRM_DOCVIEW_REFRESH_LINE3", resourceCulture);
            }
        }
        
        internal static string CONFIRM_FOLDER_VALIDATE_SIGNATURES {
            get {
                return ResourceManager.GetString("CONFIRM_FOLDER_VALIDATE_SIGNATURES", resourceCulture);
            }
        }
        
        internal static string CONFIRM_MOVE_COPY {
            get {
                return ResourceManager.GetString("CONFIRM_MOVE_COPY", resourceCulture);
            }
        }
        
        internal static string CONFIRM_NO_SEARCH_FILTERS {
            get {
                return ResourceManager.GetString("CONFIRM_NO_SEARCH_FILTERS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The MESSAGE key and the MESSAGE_FORMATTER key that follows are separate entries. Picking
        /// one does not consult the other.
        /// </summary>
        internal static string CONFIRM_OP_INSTALLED_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIRM_OP_INSTALLED_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_OP_INSTALLED_MESSAGE_FORMATTER {
            get {
                return ResourceManager.GetString("CONFIRM_OP_INSTALLED_MESSAGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CONFIRM_OVERRIDE_CUSTOM_ACTIONS {
            get {
                return ResourceManager.GetString("CONFIRM_OVERRIDE_CUSTOM_ACTIONS", resourceCulture);
            }
        }
        
        internal static string CONFIRM_OVERRIDE_VERSION_LABEL {
            get {
                return ResourceManager.GetString("CONFIRM_OVERRIDE_VERSION_LABEL", resourceCulture);
            }
        }
        
        internal static string CONFIRM_PAGE_GENERATION {
            get {
                return ResourceManager.GetString("CONFIRM_PAGE_GENERATION", resourceCulture);
            }
        }
        
        internal static string CONFIRM_REVERT_ABANDON_FIELDS_CONTENT {
            get {
                return ResourceManager.GetString("CONFIRM_REVERT_ABANDON_FIELDS_CONTENT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Multiple and single revoke texts are chosen by the caller, likely by count, since this
        /// class holds no logic to choose between them; each is a plain lookup.
        /// </summary>
        internal static string CONFIRM_REVOKE_SHARE_MULTIPLE {
            get {
                return ResourceManager.GetString("CONFIRM_REVOKE_SHARE_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_REVOKE_SHARE_SINGLE {
            get {
                return ResourceManager.GetString("CONFIRM_REVOKE_SHARE_SINGLE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_SHARE {
            get {
                return ResourceManager.GetString("CONFIRM_SHARE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_START_BUSINESS_PROCESS {
            get {
                return ResourceManager.GetString("CONFIRM_START_BUSINESS_PROCESS", resourceCulture);
            }
        }
        
        internal static string CONFIRM_TRANSFER {
            get {
                return ResourceManager.GetString("CONFIRM_TRANSFER", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONFIRM_UNFREEZE and CONFIRM_UNFREEZE_FORMATTER follow the same pairing as the
        /// installed-message keys above: two full names and two lookups.
        /// </summary>
        internal static string CONFIRM_UNFREEZE {
            get {
                return ResourceManager.GetString("CONFIRM_UNFREEZE", resourceCulture);
            }
        }
        
        internal static string CONFIRM_UNFREEZE_FORMATTER {
            get {
                return ResourceManager.GetString("CONFIRM_UNFREEZE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string CONFIRM_WEB_SCANNING_INSTALLED_MESSAGE {
            get {
                return ResourceManager.GetString("CONFIRM_WEB_SCANNING_INSTALLED_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONFIRMATION {
            get {
                return ResourceManager.GetString("CONFIRMATION", resourceCulture);
            }
        }
        
        internal static string CONFLICT_RESOLUTION {
            get {
                return ResourceManager.GetString("CONFLICT_RESOLUTION", resourceCulture);
            }
        }
        
        internal static string CONFLICT_RESOLUTION_EXPLANATION {
            get {
                return ResourceManager.GetString("CONFLICT_RESOLUTION_EXPLANATION", resourceCulture);
            }
        }
        
        internal static string CONFLICTED {
            get {
                return ResourceManager.GetString("CONFLICTED", resourceCulture);
            }
        }
        
        internal static string CONNECT {
            get {
                return ResourceManager.GetString("CONNECT", resourceCulture);
            }
        }
        
        internal static string CONNECTED {
            get {
                return ResourceManager.GetString("CONNECTED", resourceCulture);
            }
        }
        
        internal static string CONNECTING {
            get {
                return ResourceManager.GetString("CONNECTING", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is fetched the same way in every mode. Whether a limit applies is not decided
        /// anywhere in this class.
        /// </summary>
        internal static string CONNECTION_LIMIT_DEMO_ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("CONNECTION_LIMIT_DEMO_ERROR_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CONNECTION_OPTIONS {
            get {
                return ResourceManager.GetString("CONNECTION_OPTIONS", resourceCulture);
            }
        }
        
        internal static string CONSTRAINT {
            get {
                return ResourceManager.GetString("CONSTRAINT", resourceCulture);
            }
        }
        
        internal static string CONSTRAINT_VIOLATION_MESSAGE {
            get {
                return ResourceManager.GetString("CONSTRAINT_VIOLATION_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The example key is separate from the message key above it, so a caller showing both
        /// makes two GetString calls.
        /// </summary>
        internal static string CONSTRAINT_VIOLATION_MESSAGE_EXAMPLE {
            get {
                return ResourceManager.GetString("CONSTRAINT_VIOLATION_MESSAGE_EXAMPLE", resourceCulture);
            }
        }
        
        internal static string CONSTRAINT_WITH_COLON {
            get {
                return ResourceManager.GetString("CONSTRAINT_WITH_COLON", resourceCulture);
            }
        }
        
        internal static string CONTACT_ADMIN_TO_CHANGE_ADDRESS {
            get {
                return ResourceManager.GetString("CONTACT_ADMIN_TO_CHANGE_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        /// Numbered keys such as CONTACT1 and CONTACT2 are used exactly as written, and each names
        /// its own entry.
        /// </summary>
        internal static string CONTACT1 {
            get {
                return ResourceManager.GetString("CONTACT1", resourceCulture);
            }
        }
        
        internal static string CONTACT2 {
            get {
                return ResourceManager.GetString("CONTACT2", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONTAINS and CONTAINS_UPPER are distinct keys. Any casing difference between them lives
        /// in the resource data, since this getter changes no case.
        /// </summary>
        internal static string CONTAINS {
            get {
                return ResourceManager.GetString("CONTAINS", resourceCulture);
            }
        }
        
        internal static string CONTAINS_A_PAGE_WITH {
            get {
                return ResourceManager.GetString("CONTAINS_A_PAGE_WITH", resourceCulture);
            }
        }
        
        /// <summary>
        /// The all, any and none tag phrases are three separate keys. A filter picker that offers
        /// all three reads each one on its own.
        /// </summary>
        internal static string CONTAINS_ALL_OF_THESE_TAGS {
            get {
                return ResourceManager.GetString("CONTAINS_ALL_OF_THESE_TAGS", resourceCulture);
            }
        }
        
        internal static string CONTAINS_AN_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("CONTAINS_AN_ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        internal static string CONTAINS_ANY_OF_THESE_TAGS {
            get {
                return ResourceManager.GetString("CONTAINS_ANY_OF_THESE_TAGS", resourceCulture);
            }
        }
        
        internal static string CONTAINS_IMAGE_OR_TEXT_PAGES {
            get {
                return ResourceManager.GetString("CONTAINS_IMAGE_OR_TEXT_PAGES", resourceCulture);
            }
        }
        
        internal static string CONTAINS_NO_PAGES {
            get {
                return ResourceManager.GetString("CONTAINS_NO_PAGES", resourceCulture);
            }
        }
        
        internal static string CONTAINS_NONE_OF_THESE_TAGS {
            get {
                return ResourceManager.GetString("CONTAINS_NONE_OF_THESE_TAGS", resourceCulture);
            }
        }
        
        internal static string CONTAINS_OCR_TEXT_ON {
            get {
                return ResourceManager.GetString("CONTAINS_OCR_TEXT_ON", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every CONTAINS_ key resolves alone. Lookup is exact on the full key, with no prefix
        /// matching.
        /// </summary>
        internal static string CONTAINS_PAGES_WITH_TOTAL {
            get {
                return ResourceManager.GetString("CONTAINS_PAGES_WITH_TOTAL", resourceCulture);
            }
        }
        
        internal static string CONTAINS_UPPER {
            get {
                return ResourceManager.GetString("CONTAINS_UPPER", resourceCulture);
            }
        }
        
        internal static string CONTENTS_PANE {
            get {
                return ResourceManager.GetString("CONTENTS_PANE", resourceCulture);
            }
        }
        
        internal static string CONTEXT {
            get {
                return ResourceManager.GetString("CONTEXT", resourceCulture);
            }
        }
        
        /// <summary>
        /// Show and hide texts for the same element are separate entries, so a toggle reads a
        /// different key for each state.
        /// </summary>
        internal static string CONTEXT_HITS_HIDE {
            get {
                return ResourceManager.GetString("CONTEXT_HITS_HIDE", resourceCulture);
            }
        }
        
        internal static string CONTEXT_HITS_MULTIPLE_ENTRIES {
            get {
                return ResourceManager.GetString("CONTEXT_HITS_MULTIPLE_ENTRIES", resourceCulture);
            }
        }
        
        internal static string CONTEXT_HITS_SHOW {
            get {
                return ResourceManager.GetString("CONTEXT_HITS_SHOW", resourceCulture);
            }
        }
        
        internal static string CONTEXT_HITS_TITLE {
            get {
                return ResourceManager.GetString("CONTEXT_HITS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// CONTINUE and the CONTINUE_ keys below are unrelated lookups. No shared prefix creates a
        /// fallback.
        /// </summary>
        internal static string CONTINUE {
            get {
                return ResourceManager.GetString("CONTINUE", resourceCulture);
            }
        }
        
        internal static string CONTINUE_IMPORTING_REST {
            get {
                return ResourceManager.GetString("CONTINUE_IMPORTING_REST", resourceCulture);
            }
        }
        
        internal static string CONTINUE_TO_WEB_ACCESS {
            get {
                return ResourceManager.GetString("CONTINUE_TO_WEB_ACCESS", resourceCulture);
            }
        }
        
        internal static string CONTINUE_WITH_OFFICE_INTEGRATION {
            get {
                return ResourceManager.GetString("CONTINUE_WITH_OFFICE_INTEGRATION", resourceCulture);
            }
        }
        
        internal static string CONTINUE_WITHOUT_PDF_PASSWORD {
            get {
                return ResourceManager.GetString("CONTINUE_WITHOUT_PDF_PASSWORD", resourceCulture);
            }
        }
        
        internal static string CONTINUE_WITHOUT_UPGRADING {
            get {
                return ResourceManager.GetString("CONTINUE_WITHOUT_UPGRADING", resourceCulture);
            }
        }
        
        internal static string CONTINUOUS_SCROLLING {
            get {
                return ResourceManager.GetString("CONTINUOUS_SCROLLING", resourceCulture);
            }
        }
        
        internal static string CONTRAST {
            get {
                return ResourceManager.GetString("CONTRAST", resourceCulture);
            }
        }
        
        internal static string CONVERSATION_ID {
            get {
                return ResourceManager.GetString("CONVERSATION_ID", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long key names work the same as short ones, since the whole literal is passed to
        /// GetString as one string.
        /// </summary>
        internal static string CONVERT_ANNOTATIONS_INTO_PDF_ANNOTATIONS {
            get {
                return ResourceManager.GetString("CONVERT_ANNOTATIONS_INTO_PDF_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string COPIED_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("COPIED_TO_CLIPBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        /// COPY heads a long run of COPY_ keys. Sorting places COPY_VERSION before
        /// COPYING_ENTRIES_FORMATTER because an underscore sorts ahead of letters.
        /// </summary>
        internal static string COPY {
            get {
                return ResourceManager.GetString("COPY", resourceCulture);
            }
        }
        
        internal static string COPY_ACLS {
            get {
                return ResourceManager.GetString("COPY_ACLS", resourceCulture);
            }
        }
        
        internal static string COPY_DETAILS_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("COPY_DETAILS_TO_CLIPBOARD", resourceCulture);
            }
        }
        
        internal static string COPY_ENTRY_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("COPY_ENTRY_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The general and SINGLE copy-error keys are distinct. Which one is shown is decided by
        /// the caller, not here.
        /// </summary>
        internal static string COPY_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("COPY_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COPY_ERROR_FORMATTER_SINGLE {
            get {
                return ResourceManager.GetString("COPY_ERROR_FORMATTER_SINGLE", resourceCulture);
            }
        }
        
        internal static string COPY_FOLDERS_ONLY {
            get {
                return ResourceManager.GetString("COPY_FOLDERS_ONLY", resourceCulture);
            }
        }
        
        internal static string COPY_FOLDERS_ONLY_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("COPY_FOLDERS_ONLY_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COPY_LINK {
            get {
                return ResourceManager.GetString("COPY_LINK", resourceCulture);
            }
        }
        
        internal static string COPY_PAGE {
            get {
                return ResourceManager.GetString("COPY_PAGE", resourceCulture);
            }
        }
        
        internal static string COPY_PAGE_AS_DOC_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("COPY_PAGE_AS_DOC_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        /// Page and pages variants, singular and plural, are separate entries, so the caller
        /// chooses the key that fits its count.
        /// </summary>
        internal static string COPY_PAGE_OTHER_DOCUMENT {
            get {
                return ResourceManager.GetString("COPY_PAGE_OTHER_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string COPY_PAGE_PICKER_TITLE {
            get {
                return ResourceManager.GetString("COPY_PAGE_PICKER_TITLE", resourceCulture);
            }
        }
        
        internal static string COPY_PAGE_SAME_DOCUMENT {
            get {
                return ResourceManager.GetString("COPY_PAGE_SAME_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string COPY_PAGES_OTHER_DOCUMENT {
            get {
                return ResourceManager.GetString("COPY_PAGES_OTHER_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string COPY_PAGES_SAME_DOCUMENT {
            get {
                return ResourceManager.GetString("COPY_PAGES_SAME_DOCUMENT", resourceCulture);
            }
        }
        
        internal static string COPY_PAGES_TO {
            get {
                return ResourceManager.GetString("COPY_PAGES_TO", resourceCulture);
            }
        }
        
        internal static string COPY_PAGES_TO_PAGES_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("COPY_PAGES_TO_PAGES_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The segment SC is kept verbatim in the key and is matched as written.
        /// </summary>
        internal static string COPY_SC_ENTRY_CONFIRM_FORMATTER {
            get {
                return ResourceManager.GetString("COPY_SC_ENTRY_CONFIRM_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COPY_SEARCH_SYNTAX_PROMPT {
            get {
                return ResourceManager.GetString("COPY_SEARCH_SYNTAX_PROMPT", resourceCulture);
            }
        }
        
        internal static string COPY_SEARCH_URL {
            get {
                return ResourceManager.GetString("COPY_SEARCH_URL", resourceCulture);
            }
        }
        
        internal static string COPY_SEARCH_URL_PROMPT {
            get {
                return ResourceManager.GetString("COPY_SEARCH_URL_PROMPT", resourceCulture);
            }
        }
        
        internal static string COPY_SHORTCUT {
            get {
                return ResourceManager.GetString("COPY_SHORTCUT", resourceCulture);
            }
        }
        
        internal static string COPY_TEXT {
            get {
                return ResourceManager.GetString("COPY_TEXT", resourceCulture);
            }
        }
        
        internal static string COPY_TO {
            get {
                return ResourceManager.GetString("COPY_TO", resourceCulture);
            }
        }
        
        internal static string COPY_TO_CLIPBOARD {
            get {
                return ResourceManager.GetString("COPY_TO_CLIPBOARD", resourceCulture);
            }
        }
        
        /// <summary>
        /// Error texts under COPY_TO_CLIPBOARD_ are just looked-up strings. The getter does not
        /// track whether any copy succeeded or failed.
        /// </summary>
        internal static string COPY_TO_CLIPBOARD_COOKIE_SIZE_LIMIT_ERROR {
            get {
                return ResourceManager.GetString("COPY_TO_CLIPBOARD_COOKIE_SIZE_LIMIT_ERROR", resourceCulture);
            }
        }
        
        internal static string COPY_TO_CLIPBOARD_FAILED {
            get {
                return ResourceManager.GetString("COPY_TO_CLIPBOARD_FAILED", resourceCulture);
            }
        }
        
        internal static string COPY_URL {
            get {
                return ResourceManager.GetString("COPY_URL", resourceCulture);
            }
        }
        
        internal static string COPY_VERSION {
            get {
                return ResourceManager.GetString("COPY_VERSION", resourceCulture);
            }
        }
        
        internal static string COPYING_ENTRIES_FORMATTER {
            get {
                return ResourceManager.GetString("COPYING_ENTRIES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COPYRIGHT {
            get {
                return ResourceManager.GetString("COPYRIGHT", resourceCulture);
            }
        }
        
        internal static string COPYRIGHT_FULL_TEXT {
            get {
                return ResourceManager.GetString("COPYRIGHT_FULL_TEXT", resourceCulture);
            }
        }
        
        internal static string COSIGNER {
            get {
                return ResourceManager.GetString("COSIGNER", resourceCulture);
            }
        }
        
        /// <summary>
        /// Keys starting with COULD_NOT and COULDNT are spelled differently and sort apart, so a
        /// search for one prefix misses the other.
        /// </summary>
        internal static string COULD_NOT_CHECK_OUT_THE_DOCUMENT_PROMPT {
            get {
                return ResourceManager.GetString("COULD_NOT_CHECK_OUT_THE_DOCUMENT_PROMPT", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_FIND_FILE_FORMATTER {
            get {
                return ResourceManager.GetString("COULD_NOT_FIND_FILE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_FIND_STAMPID_ON_PAGE_FORMATTER {
            get {
                return ResourceManager.GetString("COULD_NOT_FIND_STAMPID_ON_PAGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_LOCATE_PAGE_X_FORMATTER {
            get {
                return ResourceManager.GetString("COULD_NOT_LOCATE_PAGE_X_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ALL and ANY variants are separate entries, so partial and total failure messages can
        /// be translated independently.
        /// </summary>
        internal static string COULD_NOT_MOVE_ALL_ENTRY {
            get {
                return ResourceManager.GetString("COULD_NOT_MOVE_ALL_ENTRY", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_MOVE_ANY_ENTRY {
            get {
                return ResourceManager.GetString("COULD_NOT_MOVE_ANY_ENTRY", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_RESTORE_ALL_DELETED_ITEMS {
            get {
                return ResourceManager.GetString("COULD_NOT_RESTORE_ALL_DELETED_ITEMS", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_RESTORE_DELETED_ITEMS {
            get {
                return ResourceManager.GetString("COULD_NOT_RESTORE_DELETED_ITEMS", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_RETRIEVE_FILE_INFORMATION_FOR_TOKEN_X_FORMATTER {
            get {
                return ResourceManager.GetString("COULD_NOT_RETRIEVE_FILE_INFORMATION_FOR_TOKEN_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COULD_NOT_UNDO_RESTORE_ALL_DELETED_ITEMS {
            get {
                return ResourceManager.GetString("COULD_NOT_UNDO_RESTORE_ALL_DELETED_ITEMS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key uses the spelling COULDNT with no apostrophe. The literal has to stay exactly
        /// like this to match its entry.
        /// </summary>
        internal static string COULDNT_FIND_TEXT_OR_IMAGE_FORMATTER {
            get {
                return ResourceManager.GetString("COULDNT_FIND_TEXT_OR_IMAGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COUNTER_CLOCKWISE {
            get {
                return ResourceManager.GetString("COUNTER_CLOCKWISE", resourceCulture);
            }
        }
        
        internal static string COUNTERSIGN_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("COUNTERSIGN_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        internal static string COUNTERSIGNATURES {
            get {
                return ResourceManager.GetString("COUNTERSIGNATURES", resourceCulture);
            }
        }
        
        /// <summary>
        /// COUNTERSIGNATURES and COUNTERSIGNATURES_FORMATTER are two keys. The FORMATTER one comes
        /// back unformatted from this getter.
        /// </summary>
        internal static string COUNTERSIGNATURES_FORMATTER {
            get {
                return ResourceManager.GetString("COUNTERSIGNATURES_FORMATTER", resourceCulture);
            }
        }
        
        internal static string COUNTERSIGNS_PROMPT {
            get {
                return ResourceManager.GetString("COUNTERSIGNS_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// CREATE is its own key. The CREATE_ entries that follow never fall back to it.
        /// </summary>
        internal static string CREATE {
            get {
                return ResourceManager.GetString("CREATE", resourceCulture);
            }
        }
        
        internal static string CREATE_AS_PDF_A {
            get {
                return ResourceManager.GetString("CREATE_AS_PDF_A", resourceCulture);
            }
        }
        
        internal static string CREATE_BRIEFCASE {
            get {
                return ResourceManager.GetString("CREATE_BRIEFCASE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each LOAD key below resolves independently, so the briefcase, electronic and image
        /// variants can differ per culture.
        /// </summary>
        internal static string CREATE_BRIEFCASE_LOAD {
            get {
                return ResourceManager.GetString("CREATE_BRIEFCASE_LOAD", resourceCulture);
            }
        }
        
        internal static string CREATE_CUSTOM_FILTER {
            get {
                return ResourceManager.GetString("CREATE_CUSTOM_FILTER", resourceCulture);
            }
        }
        
        internal static string CREATE_CUSTOM_QUICK_SEARCH {
            get {
                return ResourceManager.GetString("CREATE_CUSTOM_QUICK_SEARCH", resourceCulture);
            }
        }
        
        internal static string CREATE_ELECTRONIC_ZIP_LOAD {
            get {
                return ResourceManager.GetString("CREATE_ELECTRONIC_ZIP_LOAD", resourceCulture);
            }
        }
        
        internal static string CREATE_FOLDER_CONTENTS {
            get {
                return ResourceManager.GetString("CREATE_FOLDER_CONTENTS", resourceCulture);
            }
        }
        
        internal static string CREATE_IMAGE_ZIP_LOAD {
            get {
                return ResourceManager.GetString("CREATE_IMAGE_ZIP_LOAD", resourceCulture);
            }
        }
        
        internal static string CREATE_LINK {
            get {
                return ResourceManager.GetString("CREATE_LINK", resourceCulture);
            }
        }
        
        internal static string CREATE_LINK_GROUP {
            get {
                return ResourceManager.GetString("CREATE_LINK_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        /// The link-group title and its message are fetched separately, so a dialog that shows both
        /// makes two lookups.
        /// </summary>
        internal static string CREATE_LINK_GROUP_MESSAGE {
            get {
                return ResourceManager.GetString("CREATE_LINK_GROUP_MESSAGE", resourceCulture);
            }
        }
        
        internal static string CREATE_NEW_FOLDER {
            get {
                return ResourceManager.GetString("CREATE_NEW_FOLDER", resourceCulture);
            }
        }
        
        internal static string CREATE_NEW_HOLD_OR_ADD_TO_EXISTING_HOLD {
            get {
                return ResourceManager.GetString("CREATE_NEW_HOLD_OR_ADD_TO_EXISTING_HOLD", resourceCulture);
            }
        }
        
        internal static string CREATE_NEW_STAMP {
            get {
                return ResourceManager.GetString("CREATE_NEW_STAMP", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is the last accessor, and it follows the same pattern as every getter above. Any
        /// new property should repeat this shape with a key literal that matches its resource
        /// entry.
        /// </summary>
        internal static string CREATE_NEW_TAG {
            get {
                return ResourceManager.GetString("CREATE_NEW_TAG", resourceCulture);
            }
        }
    }
}
