/*
 * Exposes localized text entries as static, read-only string properties, one per resource key, in
 * a partial class whose ResourceManager and resourceCulture members are declared in another part
 * of the class. Each getter passes a string-literal key and resourceCulture to
 * ResourceManager.GetString and returns the result directly, with no caching, formatting, fallback
 * or null check of its own. Because resourceCulture is read on every access, the same property can
 * return different text before and after that culture changes. Callers depend on the property
 * names, while the literals tie each property to an entry in the resource data, so a rename must
 * keep the two in step.
 */
namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        
        /// <summary>
        /// The key literal repeats the property name exactly, but lookups match only on the
        /// literal. Renaming just the property leaves its lookup working. Editing just the literal
        /// points the property at a different entry, or at none.
        /// </summary>
        internal static string LANGUAGE_NAME_CANNOT_BE_DUPLICATE_AND_LANGUAGE_VALUE_CANT_BE_EMPTY {
            get {
                // Both arguments are evaluated at call time rather than captured when the class
                // loads, so a change to resourceCulture applies to the next read of this property.
                // Whatever GetString yields for a missing entry is passed back unchanged.
                return ResourceManager.GetString("LANGUAGE_NAME_CANNOT_BE_DUPLICATE_AND_LANGUAGE_VALUE_CANT_BE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a getter with no setter, like every member here. Its text changes only when the
        /// resource data is edited or resourceCulture is switched, never by assignment.
        /// </summary>
        internal static string LANGUAGE_PROMPT {
            get {
                return ResourceManager.GetString("LANGUAGE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// No file size is checked here. The getter only fetches the stored message, so the rule
        /// that decides when to show it belongs to the caller, and changing that rule does not
        /// change this text.
        /// </summary>
        internal static string LARGE_FILES_MUST_BE_UPLOADED_INDIVIDUALLY {
            get {
                return ResourceManager.GetString("LARGE_FILES_MUST_BE_UPLOADED_INDIVIDUALLY", resourceCulture);
            }
        }
        
        /// <summary>
        /// LASERAPP_LINK_TEXT and the LASERAPP_OPTION_LABEL entry below are separate keys. Editing
        /// the stored text of one leaves the other as it was.
        /// </summary>
        internal static string LASERAPP_LINK_TEXT {
            get {
                return ResourceManager.GetString("LASERAPP_LINK_TEXT", resourceCulture);
            }
        }
        
        internal static string LASERAPP_OPTION_LABEL {
            get {
                return ResourceManager.GetString("LASERAPP_OPTION_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The members are not kept in strict alphabetical order: this OBNEVIO group sits between
        /// the LASERAPP and LAST entries. Each property resolves through its own literal, so member
        /// order has no effect on lookups, and a new entry can be placed anywhere in the class.
        /// </summary>
        internal static string OBNEVIO {
            get {
                return ResourceManager.GetString("OBNEVIO", resourceCulture);
            }
        }
        
        /// <summary>
        /// OBNEVIO_ACCOUNT, OBNEVIO_GROUP and OBNEVIO_USER parallel the LDAP_ACCOUNT, LDAP_GROUP
        /// and LDAP_USER entries further down. Each of the six has its own key, and none is
        /// assembled from a shared prefix entry.
        /// </summary>
        internal static string OBNEVIO_ACCOUNT {
            get {
                return ResourceManager.GetString("OBNEVIO_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_GROUP {
            get {
                return ResourceManager.GetString("OBNEVIO_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter raises nothing and reports no failure. It only returns the stored text, and
        /// treating that text as an error message is left to the caller.
        /// </summary>
        internal static string OBNEVIO_IMAGING_ERROR {
            get {
                return ResourceManager.GetString("OBNEVIO_IMAGING_ERROR", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_MOBILE {
            get {
                return ResourceManager.GetString("OBNEVIO_MOBILE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The repository and server entries form two DESCRIPTION and FRIENDLY_NAME pairs, four
        /// keys in all. Changing one entry does not touch its partner or the matching entry of the
        /// other pair.
        /// </summary>
        internal static string OBNEVIO_REPOSITORY_DESCRIPTION {
            get {
                return ResourceManager.GetString("OBNEVIO_REPOSITORY_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_REPOSITORY_FRIENDLY_NAME {
            get {
                return ResourceManager.GetString("OBNEVIO_REPOSITORY_FRIENDLY_NAME", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_SERVER_DESCRIPTION {
            get {
                return ResourceManager.GetString("OBNEVIO_SERVER_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_SERVER_FRIENDLY_NAME {
            get {
                return ResourceManager.GetString("OBNEVIO_SERVER_FRIENDLY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns fixed text only. No status value is read or computed here, so any live
        /// status shown beside it comes from the caller.
        /// </summary>
        internal static string OBNEVIO_STATUS {
            get {
                return ResourceManager.GetString("OBNEVIO_STATUS", resourceCulture);
            }
        }
        
        internal static string OBNEVIO_USER {
            get {
                return ResourceManager.GetString("OBNEVIO_USER", resourceCulture);
            }
        }
        
        /// <summary>
        /// Separate key from OBNEVIO. Nothing here builds this text from the shorter name, so both
        /// entries are maintained independently.
        /// </summary>
        internal static string OBNEVIO_WEB_ACCESS {
            get {
                return ResourceManager.GetString("OBNEVIO_WEB_ACCESS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The 30 appears only in the key. No date range is computed here, so changing the window a
        /// caller actually filters on does not update this text; the stored entry must be edited to
        /// match.
        /// </summary>
        internal static string LAST_30_DAYS {
            get {
                return ResourceManager.GetString("LAST_30_DAYS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The same applies to the 7 in this key. LAST_7_DAYS, LAST_WEEK and LAST_MONTH are
        /// independent entries, and nothing here relates one period to another.
        /// </summary>
        internal static string LAST_7_DAYS {
            get {
                return ResourceManager.GetString("LAST_7_DAYS", resourceCulture);
            }
        }
        
        /// <summary>
        /// LAST_MODIFIED, LAST_MODIFIED_BY, LAST_MODIFIED_PROMPT and LAST_MODIFIED_SENTENCE_CASE
        /// are four separate keys. No getter applies any casing or adds a suffix, so the variants
        /// differ only by what is stored for each.
        /// </summary>
        internal static string LAST_MODIFIED {
            get {
                return ResourceManager.GetString("LAST_MODIFIED", resourceCulture);
            }
        }
        
        internal static string LAST_MODIFIED_BY {
            get {
                return ResourceManager.GetString("LAST_MODIFIED_BY", resourceCulture);
            }
        }
        
        internal static string LAST_MODIFIED_PROMPT {
            get {
                return ResourceManager.GetString("LAST_MODIFIED_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// No case conversion happens in this getter. Any sentence casing this entry has comes
        /// solely from its stored text under the current resourceCulture.
        /// </summary>
        internal static string LAST_MODIFIED_SENTENCE_CASE {
            get {
                return ResourceManager.GetString("LAST_MODIFIED_SENTENCE_CASE", resourceCulture);
            }
        }
        
        internal static string LAST_MONTH {
            get {
                return ResourceManager.GetString("LAST_MONTH", resourceCulture);
            }
        }
        
        internal static string LAST_PAGE {
            get {
                return ResourceManager.GetString("LAST_PAGE", resourceCulture);
            }
        }
        
        internal static string LAST_REVIEWED {
            get {
                return ResourceManager.GetString("LAST_REVIEWED", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the raw stored text without substituting any arguments. Any
        /// placeholders the entry holds are filled, if at all, by the caller, which must supply the
        /// arguments the stored pattern expects.
        /// </summary>
        internal static string LAST_UPDATED_FORMATTER {
            get {
                return ResourceManager.GetString("LAST_UPDATED_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a separate key from LAST_UPDATED_FORMATTER, and nothing here derives one from
        /// the other. If both hold patterns, each must be kept consistent with the arguments its
        /// own callers pass.
        /// </summary>
        internal static string LAST_UPDATED_PREFIX_FORMATTER {
            get {
                return ResourceManager.GetString("LAST_UPDATED_PREFIX_FORMATTER", resourceCulture);
            }
        }
        
        internal static string LAST_WEEK {
            get {
                return ResourceManager.GetString("LAST_WEEK", resourceCulture);
            }
        }
        
        /// <summary>
        /// The text is returned as stored. No latency is measured here and no threshold decides
        /// when the warning appears; that choice lies with the caller.
        /// </summary>
        internal static string LATENCY_WARNING {
            get {
                return ResourceManager.GetString("LATENCY_WARNING", resourceCulture);
            }
        }
        
        internal static string LATEST {
            get {
                return ResourceManager.GetString("LATEST", resourceCulture);
            }
        }
        
        internal static string LAUNCH_LFM {
            get {
                return ResourceManager.GetString("LAUNCH_LFM", resourceCulture);
            }
        }
        
        /// <summary>
        /// LAUNCH_SCANNING_AFTER_INSTALL and LAUNCH_SIGNING_AFTER_INSTALL are independent entries.
        /// Reading either one launches nothing; it only yields text.
        /// </summary>
        internal static string LAUNCH_SCANNING_AFTER_INSTALL {
            get {
                return ResourceManager.GetString("LAUNCH_SCANNING_AFTER_INSTALL", resourceCulture);
            }
        }
        
        internal static string LAUNCH_SIGNING_AFTER_INSTALL {
            get {
                return ResourceManager.GetString("LAUNCH_SIGNING_AFTER_INSTALL", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LDAP entries are looked up exactly like the rest. No directory is contacted, and the
        /// three keys share no stored text.
        /// </summary>
        internal static string LDAP_ACCOUNT {
            get {
                return ResourceManager.GetString("LDAP_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string LDAP_GROUP {
            get {
                return ResourceManager.GetString("LDAP_GROUP", resourceCulture);
            }
        }
        
        internal static string LDAP_USER {
            get {
                return ResourceManager.GetString("LDAP_USER", resourceCulture);
            }
        }
        
        internal static string LEARN_MORE {
            get {
                return ResourceManager.GetString("LEARN_MORE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this entry discards nothing. Any loss of changes depends entirely on what the
        /// caller does after showing the text.
        /// </summary>
        internal static string LEAVE_AND_LOSE_ALL_CHANGES {
            get {
                return ResourceManager.GetString("LEAVE_AND_LOSE_ALL_CHANGES", resourceCulture);
            }
        }
        
        internal static string LEAVE_IN_MESSAGE {
            get {
                return ResourceManager.GetString("LEAVE_IN_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter does not inspect any field. Whether a blank input is really treated as no
        /// update is decided by the code that reads that input.
        /// </summary>
        internal static string LEAVE_IT_BLANK_IF_NO_UPDATE_IS_REQUIRED {
            get {
                return ResourceManager.GetString("LEAVE_IT_BLANK_IF_NO_UPDATE_IS_REQUIRED", resourceCulture);
            }
        }
        
        internal static string LEFT {
            get {
                return ResourceManager.GetString("LEFT", resourceCulture);
            }
        }
        
        internal static string LEGEND {
            get {
                return ResourceManager.GetString("LEGEND", resourceCulture);
            }
        }
        
        /// <summary>
        /// LESS_THAN and LESS_THAN_UPPER are separate entries. No ToUpper or similar call appears
        /// here, so an upper-case form exists only if it is stored under the second key.
        /// </summary>
        internal static string LESS_THAN {
            get {
                return ResourceManager.GetString("LESS_THAN", resourceCulture);
            }
        }
        
        /// <summary>
        /// No duration is compared here. A caller that picks this text for short elapsed times does
        /// its own check and only then reads the property.
        /// </summary>
        internal static string LESS_THAN_ONE_SECOND {
            get {
                return ResourceManager.GetString("LESS_THAN_ONE_SECOND", resourceCulture);
            }
        }
        
        internal static string LESS_THAN_UPPER {
            get {
                return ResourceManager.GetString("LESS_THAN_UPPER", resourceCulture);
            }
        }
        
        internal static string LEVEL_PROMPT {
            get {
                return ResourceManager.GetString("LEVEL_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LF-prefixed keys are resolved like the others, and the prefix has no special
        /// handling. Each literal must keep its exact spelling, including the prefix, to match its
        /// entry.
        /// </summary>
        internal static string LF_ACCOUNT_HEADER {
            get {
                return ResourceManager.GetString("LF_ACCOUNT_HEADER", resourceCulture);
            }
        }
        
        internal static string LF_AUTH {
            get {
                return ResourceManager.GetString("LF_AUTH", resourceCulture);
            }
        }
        
        internal static string LF_LOGIN_ERROR {
            get {
                return ResourceManager.GetString("LF_LOGIN_ERROR", resourceCulture);
            }
        }
        
        internal static string LF_MOBILE_REDIRECT_DESCRIBE {
            get {
                return ResourceManager.GetString("LF_MOBILE_REDIRECT_DESCRIBE", resourceCulture);
            }
        }
        
        internal static string LF_REPO_ACCOUNT_HEADER {
            get {
                return ResourceManager.GetString("LF_REPO_ACCOUNT_HEADER", resourceCulture);
            }
        }
        
        internal static string LF_REPO_USERS_AND_GROUPS {
            get {
                return ResourceManager.GetString("LF_REPO_USERS_AND_GROUPS", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns the raw pattern unchanged. A version value, if the stored text expects one,
        /// must be inserted by the caller.
        /// </summary>
        internal static string LF_VERSION_PROMPT_X_FORMATTER {
            get {
                return ResourceManager.GetString("LF_VERSION_PROMPT_X_FORMATTER", resourceCulture);
            }
        }
        
        internal static string LF_WOPI_SERVER_PROMPT {
            get {
                return ResourceManager.GetString("LF_WOPI_SERVER_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LFDS entries return text only. No address, path, URL or service state is checked in
        /// this class, so changing those checks does not update these messages.
        /// </summary>
        internal static string LFDS_ADDRESS_NOT_MATCH {
            get {
                return ResourceManager.GetString("LFDS_ADDRESS_NOT_MATCH", resourceCulture);
            }
        }
        
        internal static string LFDS_IMPROPER_STS_PATH {
            get {
                return ResourceManager.GetString("LFDS_IMPROPER_STS_PATH", resourceCulture);
            }
        }
        
        internal static string LFDS_ISSUER_URL {
            get {
                return ResourceManager.GetString("LFDS_ISSUER_URL", resourceCulture);
            }
        }
        
        internal static string LFDS_LOGIN {
            get {
                return ResourceManager.GetString("LFDS_LOGIN", resourceCulture);
            }
        }
        
        internal static string LFDS_REALM_URL {
            get {
                return ResourceManager.GetString("LFDS_REALM_URL", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a raw stored pattern; the recommended address is not known here. It must be
        /// supplied by the caller, in whatever position the stored text expects.
        /// </summary>
        internal static string LFDS_RECOMMEND_ADDRESS_FORMATTER {
            get {
                return ResourceManager.GetString("LFDS_RECOMMEND_ADDRESS_FORMATTER", resourceCulture);
            }
        }
        
        internal static string LFDS_SERVICE_NOT_RUNNING {
            get {
                return ResourceManager.GetString("LFDS_SERVICE_NOT_RUNNING", resourceCulture);
            }
        }
        
        internal static string LFDS_SSL_ALERT {
            get {
                return ResourceManager.GetString("LFDS_SSL_ALERT", resourceCulture);
            }
        }
        
        /// <summary>
        /// No confirmation flow exists in this getter. It returns the prompt text, and acting on
        /// the user's answer is left to the caller.
        /// </summary>
        internal static string LFDS_SSL_REFRESH_CONFIRM {
            get {
                return ResourceManager.GetString("LFDS_SSL_REFRESH_CONFIRM", resourceCulture);
            }
        }
        
        internal static string LFDS_USE_SSO {
            get {
                return ResourceManager.GetString("LFDS_USE_SSO", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LICENSE entries describe outcomes but perform no license reading or matching. Each
        /// failure message has its own key, so adding a new failure kind needs a new entry and a
        /// new property.
        /// </summary>
        internal static string LICENSE_FILE_DOES_NOT_ALLOW_CONNECTION_TO_SERVER {
            get {
                return ResourceManager.GetString("LICENSE_FILE_DOES_NOT_ALLOW_CONNECTION_TO_SERVER", resourceCulture);
            }
        }
        
        internal static string LICENSE_FILE_INCORRECT_VERSION {
            get {
                return ResourceManager.GetString("LICENSE_FILE_INCORRECT_VERSION", resourceCulture);
            }
        }
        
        internal static string LICENSE_FILE_MISMATCHED_DOMAIN {
            get {
                return ResourceManager.GetString("LICENSE_FILE_MISMATCHED_DOMAIN", resourceCulture);
            }
        }
        
        internal static string LICENSE_FILE_MISMATCHED_HOST_FINGERPRINT {
            get {
                return ResourceManager.GetString("LICENSE_FILE_MISMATCHED_HOST_FINGERPRINT", resourceCulture);
            }
        }
        
        internal static string LICENSE_READER_EXCEPTION {
            get {
                return ResourceManager.GetString("LICENSE_READER_EXCEPTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// The limit is not known here. The getter returns the stored pattern, and the caller
        /// supplies any numbers the entry expects.
        /// </summary>
        internal static string LICENSE_REPOSITORY_LIMIT_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("LICENSE_REPOSITORY_LIMIT_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        internal static string LIFE_CYCLE_TITLE {
            get {
                return ResourceManager.GetString("LIFE_CYCLE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// Colour entries such as LIGHT_BLUE, LIME and MAGENTA yield display names only. No colour
        /// value is attached here, so the mapping from a name to an actual colour lies outside
        /// these getters.
        /// </summary>
        internal static string LIGHT_BLUE {
            get {
                return ResourceManager.GetString("LIGHT_BLUE", resourceCulture);
            }
        }
        
        internal static string LIME {
            get {
                return ResourceManager.GetString("LIME", resourceCulture);
            }
        }
        
        internal static string LIMIT_SEARCH_RESULTS_HEADER {
            get {
                return ResourceManager.GetString("LIMIT_SEARCH_RESULTS_HEADER", resourceCulture);
            }
        }
        
        internal static string LIMIT_TEXT_SEARCHES_TO {
            get {
                return ResourceManager.GetString("LIMIT_TEXT_SEARCHES_TO", resourceCulture);
            }
        }
        
        /// <summary>
        /// LINE, LINE_COLOR, LINE_PROPERTIES and LINE_STYLE are four independent keys, and none is
        /// built by combining another with a suffix.
        /// </summary>
        internal static string LINE {
            get {
                return ResourceManager.GetString("LINE", resourceCulture);
            }
        }
        
        internal static string LINE_COLOR {
            get {
                return ResourceManager.GetString("LINE_COLOR", resourceCulture);
            }
        }
        
        internal static string LINE_PROPERTIES {
            get {
                return ResourceManager.GetString("LINE_PROPERTIES", resourceCulture);
            }
        }
        
        internal static string LINE_STYLE {
            get {
                return ResourceManager.GetString("LINE_STYLE", resourceCulture);
            }
        }
        
        internal static string LINK {
            get {
                return ResourceManager.GetString("LINK", resourceCulture);
            }
        }
        
        /// <summary>
        /// No duplicate check happens here. The code that detects an existing link decides when to
        /// read this message.
        /// </summary>
        internal static string LINK_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("LINK_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        internal static string LINK_COPIED {
            get {
                return ResourceManager.GetString("LINK_COPIED", resourceCulture);
            }
        }
        
        internal static string LINK_FROM_MSG_LBL {
            get {
                return ResourceManager.GetString("LINK_FROM_MSG_LBL", resourceCulture);
            }
        }
        
        internal static string LINK_GROUP {
            get {
                return ResourceManager.GetString("LINK_GROUP", resourceCulture);
            }
        }
        
        internal static string LINK_GROUP_COMMENT {
            get {
                return ResourceManager.GetString("LINK_GROUP_COMMENT", resourceCulture);
            }
        }
        
        internal static string LINK_GROUP_COMMENTS_PLACEHOLDER_TEXT {
            get {
                return ResourceManager.GetString("LINK_GROUP_COMMENTS_PLACEHOLDER_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        /// No count is passed in. Choosing between this entry and LINK_GROUP_COUNT_SINGLE for a
        /// given number is the caller's job, and so is inserting the number if the stored text
        /// calls for one.
        /// </summary>
        internal static string LINK_GROUP_COUNT_MULTIPLE {
            get {
                return ResourceManager.GetString("LINK_GROUP_COUNT_MULTIPLE", resourceCulture);
            }
        }
        
        internal static string LINK_GROUP_COUNT_SINGLE {
            get {
                return ResourceManager.GetString("LINK_GROUP_COUNT_SINGLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry and LINKS_ONLY_APPLY_TO_LATEST_VERSION below are separate keys, even though
        /// they cover related situations. Editing one does not change the other.
        /// </summary>
        internal static string LINK_GROUP_ONLY_APPLY_TO_LATEST_VERSION {
            get {
                return ResourceManager.GetString("LINK_GROUP_ONLY_APPLY_TO_LATEST_VERSION", resourceCulture);
            }
        }
        
        internal static string LINK_GROUP_TITLE {
            get {
                return ResourceManager.GetString("LINK_GROUP_TITLE", resourceCulture);
            }
        }
        
        internal static string LINK_NUMBER_PROMPT {
            get {
                return ResourceManager.GetString("LINK_NUMBER_PROMPT", resourceCulture);
            }
        }
        
        internal static string LINK_SEARCH {
            get {
                return ResourceManager.GetString("LINK_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        /// ERROR_ONE and ERROR_TWO are two separate entries. Nothing here joins them, so a caller
        /// that shows both must fetch and combine them itself.
        /// </summary>
        internal static string LINKED_ANNOTATION_BOX_EMPTY_TEXT_MESSAGE_ERROR_ONE {
            get {
                return ResourceManager.GetString("LINKED_ANNOTATION_BOX_EMPTY_TEXT_MESSAGE_ERROR_ONE", resourceCulture);
            }
        }
        
        internal static string LINKED_ANNOTATION_BOX_EMPTY_TEXT_MESSAGE_ERROR_TWO {
            get {
                return ResourceManager.GetString("LINKED_ANNOTATION_BOX_EMPTY_TEXT_MESSAGE_ERROR_TWO", resourceCulture);
            }
        }
        
        internal static string LINKED_DOCUMENT_ACTION {
            get {
                return ResourceManager.GetString("LINKED_DOCUMENT_ACTION", resourceCulture);
            }
        }
        
        /// <summary>
        /// LINKED_GROUP and LINKED_GROUPS are singular and plural keys with no count logic between
        /// them. The caller decides which one fits.
        /// </summary>
        internal static string LINKED_GROUP {
            get {
                return ResourceManager.GetString("LINKED_GROUP", resourceCulture);
            }
        }
        
        internal static string LINKED_GROUPS {
            get {
                return ResourceManager.GetString("LINKED_GROUPS", resourceCulture);
            }
        }
        
        internal static string LINKED_GROUPS_CONTROL_MODIFY_PROMPT {
            get {
                return ResourceManager.GetString("LINKED_GROUPS_CONTROL_MODIFY_PROMPT", resourceCulture);
            }
        }
        
        internal static string LINKED_GROUPS_CONTROL_REMOVE_FROM_GROUP_QUESTION_FORMATTER {
            get {
                return ResourceManager.GetString("LINKED_GROUPS_CONTROL_REMOVE_FROM_GROUP_QUESTION_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        /// This key has no underscore between its words, unlike most keys here. The literal must
        /// keep this exact spelling to find its entry.
        /// </summary>
        internal static string LINKEDDISPOSITION {
            get {
                return ResourceManager.GetString("LINKEDDISPOSITION", resourceCulture);
            }
        }
        
        internal static string LINKGROUP_DOC_NOT_VERSIONED_PROMPT {
            get {
                return ResourceManager.GetString("LINKGROUP_DOC_NOT_VERSIONED_PROMPT", resourceCulture);
            }
        }
        
        internal static string LINKS {
            get {
                return ResourceManager.GetString("LINKS", resourceCulture);
            }
        }
        
        internal static string LINKS_ONLY_APPLY_TO_LATEST_VERSION {
            get {
                return ResourceManager.GetString("LINKS_ONLY_APPLY_TO_LATEST_VERSION", resourceCulture);
            }
        }
        
        internal static string LIST {
            get {
                return ResourceManager.GetString("LIST", resourceCulture);
            }
        }
        
        internal static string LIST_CONTENTS {
            get {
                return ResourceManager.GetString("LIST_CONTENTS", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter inspects no list. It returns the same stored text whether or not any list is
        /// actually empty.
        /// </summary>
        internal static string LIST_EMPTY {
            get {
                return ResourceManager.GetString("LIST_EMPTY", resourceCulture);
            }
        }
        
        internal static string LIST_ITEMS {
            get {
                return ResourceManager.GetString("LIST_ITEMS", resourceCulture);
            }
        }
        
        internal static string LIST_ITEMS_COLUMN {
            get {
                return ResourceManager.GetString("LIST_ITEMS_COLUMN", resourceCulture);
            }
        }
        
        internal static string LIST_ITEMS_SORT_OPTIONS_PROMPT {
            get {
                return ResourceManager.GetString("LIST_ITEMS_SORT_OPTIONS_PROMPT", resourceCulture);
            }
        }
        
        internal static string LIST_STYLE {
            get {
                return ResourceManager.GetString("LIST_STYLE", resourceCulture);
            }
        }
        
        internal static string LIST_VIEW {
            get {
                return ResourceManager.GetString("LIST_VIEW", resourceCulture);
            }
        }
        
        internal static string LISTVALUE_IS_PROMPT {
            get {
                return ResourceManager.GetString("LISTVALUE_IS_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        /// The LL entries are five separate texts. No numeric value or ordering is attached to them
        /// here, so this class maps no level to any of them.
        /// </summary>
        internal static string LL_CRITICAL {
            get {
                return ResourceManager.GetString("LL_CRITICAL", resourceCulture);
            }
        }
        
        internal static string LL_DEBUG {
            get {
                return ResourceManager.GetString("LL_DEBUG", resourceCulture);
            }
        }
        
        internal static string LL_IMPORTANT {
            get {
                return ResourceManager.GetString("LL_IMPORTANT", resourceCulture);
            }
        }
        
        internal static string LL_INFORMATIONAL {
            get {
                return ResourceManager.GetString("LL_INFORMATIONAL", resourceCulture);
            }
        }
        
        /// <summary>
        /// LL_NONE is looked up like any other entry and carries no special meaning in this class.
        /// Treating it as an absence of level is up to the caller.
        /// </summary>
        internal static string LL_NONE {
            get {
                return ResourceManager.GetString("LL_NONE", resourceCulture);
            }
        }
        
        internal static string LOAD_EXIF {
            get {
                return ResourceManager.GetString("LOAD_EXIF", resourceCulture);
            }
        }
        
        internal static string LOADING {
            get {
                return ResourceManager.GetString("LOADING", resourceCulture);
            }
        }
        
        internal static string LOADING_ANNOTATIONS {
            get {
                return ResourceManager.GetString("LOADING_ANNOTATIONS", resourceCulture);
            }
        }
        
        internal static string LOADING_EXPAND {
            get {
                return ResourceManager.GetString("LOADING_EXPAND", resourceCulture);
            }
        }
        
        /// <summary>
        /// This returns a raw pattern. The page being loaded is not known to this getter, so any
        /// page number must be inserted by the caller.
        /// </summary>
        internal static string LOADING_PAGE_FORMATTER {
            get {
                return ResourceManager.GetString("LOADING_PAGE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string LOCAL_ADMINS {
            get {
                return ResourceManager.GetString("LOCAL_ADMINS", resourceCulture);
            }
        }
        
        internal static string LOCALE {
            get {
                return ResourceManager.GetString("LOCALE", resourceCulture);
            }
        }
        
        /// <summary>
        /// LOCALIZED_NAME, LOCALIZED_NAME_AND_REAL_NAME and LOCALIZED_NAME_ONLY are three
        /// independent entries. No getter combines a localized name with a real name.
        /// </summary>
        internal static string LOCALIZED_NAME {
            get {
                return ResourceManager.GetString("LOCALIZED_NAME", resourceCulture);
            }
        }
        
        internal static string LOCALIZED_NAME_AND_REAL_NAME {
            get {
                return ResourceManager.GetString("LOCALIZED_NAME_AND_REAL_NAME", resourceCulture);
            }
        }
        
        internal static string LOCALIZED_NAME_ONLY {
            get {
                return ResourceManager.GetString("LOCALIZED_NAME_ONLY", resourceCulture);
            }
        }
        
        internal static string LOCATION {
            get {
                return ResourceManager.GetString("LOCATION", resourceCulture);
            }
        }
        
        internal static string LOCATION_COL_TOOLTIP {
            get {
                return ResourceManager.GetString("LOCATION_COL_TOOLTIP", resourceCulture);
            }
        }
        
        internal static string LOCATION_DATA {
            get {
                return ResourceManager.GetString("LOCATION_DATA", resourceCulture);
            }
        }
        
        /// <summary>
        /// LOCATION_DELETED and LOCATION_SAVED are fixed messages. Neither getter deletes or saves
        /// anything or checks whether such an operation succeeded.
        /// </summary>
        internal static string LOCATION_DELETED {
            get {
                return ResourceManager.GetString("LOCATION_DELETED", resourceCulture);
            }
        }
        
        internal static string LOCATION_DESCRIPTION {
            get {
                return ResourceManager.GetString("LOCATION_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string LOCATION_HEADER {
            get {
                return ResourceManager.GetString("LOCATION_HEADER", resourceCulture);
            }
        }
        
        internal static string LOCATION_SAVED {
            get {
                return ResourceManager.GetString("LOCATION_SAVED", resourceCulture);
            }
        }
        
        internal static string LOCATION_SERVICES {
            get {
                return ResourceManager.GetString("LOCATION_SERVICES", resourceCulture);
            }
        }
        
        internal static string LOCATION_SERVICES_CONFIG {
            get {
                return ResourceManager.GetString("LOCATION_SERVICES_CONFIG", resourceCulture);
            }
        }
        
        internal static string LOCATIONS {
            get {
                return ResourceManager.GetString("LOCATIONS", resourceCulture);
            }
        }
        
        /// <summary>
        /// LOCKED, LOCKED_BY and LOCKED_SCANNING_RUNNING each resolve their own key. No lock state
        /// is read, and no holder name is appended to LOCKED_BY.
        /// </summary>
        internal static string LOCKED {
            get {
                return ResourceManager.GetString("LOCKED", resourceCulture);
            }
        }
        
        internal static string LOCKED_BY {
            get {
                return ResourceManager.GetString("LOCKED_BY", resourceCulture);
            }
        }
        
        internal static string LOCKED_SCANNING_RUNNING {
            get {
                return ResourceManager.GetString("LOCKED_SCANNING_RUNNING", resourceCulture);
            }
        }
        
        internal static string LOCSIZE_PROMPT {
            get {
                return ResourceManager.GetString("LOCSIZE_PROMPT", resourceCulture);
            }
        }
        
        internal static string LOG_IN_AS {
            get {
                return ResourceManager.GetString("LOG_IN_AS", resourceCulture);
            }
        }
        
        /// <summary>
        /// LOG_OUT and the LOGOUT entry below differ only by an underscore in their keys. They are
        /// separate entries that may hold different text, so changing one leaves the other as it
        /// was.
        /// </summary>
        internal static string LOG_OUT {
            get {
                return ResourceManager.GetString("LOG_OUT", resourceCulture);
            }
        }
        
        internal static string LOGGING {
            get {
                return ResourceManager.GetString("LOGGING", resourceCulture);
            }
        }
        
        internal static string LOGGING_IN {
            get {
                return ResourceManager.GetString("LOGGING_IN", resourceCulture);
            }
        }
        
        internal static string LOGIN {
            get {
                return ResourceManager.GetString("LOGIN", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter does not attempt or judge a login. It returns the same text whenever it is
        /// read, whatever actually happened.
        /// </summary>
        internal static string LOGIN_FAILED {
            get {
                return ResourceManager.GetString("LOGIN_FAILED", resourceCulture);
            }
        }
        
        internal static string LOGIN_PROMPT_SHORT {
            get {
                return ResourceManager.GetString("LOGIN_PROMPT_SHORT", resourceCulture);
            }
        }
        
        internal static string LOGIN_TITLE {
            get {
                return ResourceManager.GetString("LOGIN_TITLE", resourceCulture);
            }
        }
        
        internal static string LOGOUT {
            get {
                return ResourceManager.GetString("LOGOUT", resourceCulture);
            }
        }
        
        internal static string LOGOUT_UNSAVED_CHANGES {
            get {
                return ResourceManager.GetString("LOGOUT_UNSAVED_CHANGES", resourceCulture);
            }
        }
        
        internal static string LONG_FIELD_VALIDATOR_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("LONG_FIELD_VALIDATOR_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        internal static string LONG_INTEGER {
            get {
                return ResourceManager.GetString("LONG_INTEGER", resourceCulture);
            }
        }
        
        internal static string LONG_STRING_FIELD_VALIDATOR_INVALID_MESSAGE {
            get {
                return ResourceManager.GetString("LONG_STRING_FIELD_VALIDATOR_INVALID_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        /// This is a raw pattern. No length is measured here, so the limit and any actual length
        /// must be supplied by the caller in the form the stored text expects.
        /// </summary>
        internal static string LONG_STRING_FIELD_VALIDATOR_INVALID_MESSAGE_LENGTH_FORMATTER {
            get {
                return ResourceManager.GetString("LONG_STRING_FIELD_VALIDATOR_INVALID_MESSAGE_LENGTH_FORMATTER", resourceCulture);
            }
        }
        
        internal static string LONGER_THAN_AVERAGE_LOWERCASE {
            get {
                return ResourceManager.GetString("LONGER_THAN_AVERAGE_LOWERCASE", resourceCulture);
            }
        }
        
        internal static string LOOKUP_LOCATION {
            get {
                return ResourceManager.GetString("LOOKUP_LOCATION", resourceCulture);
            }
        }
        
        internal static string LOW {
            get {
                return ResourceManager.GetString("LOW", resourceCulture);
            }
        }
        
        /// <summary>
        /// M_FOR_MINUTE and m_FOR_MONTH differ only in the case of their first letter. They remain
        /// distinct entries only while lookups treat keys as case-sensitive.
        /// </summary>
        internal static string M_FOR_MINUTE {
            get {
                return ResourceManager.GetString("M_FOR_MINUTE", resourceCulture);
            }
        }
        
        internal static string m_FOR_MONTH {
            get {
                return ResourceManager.GetString("m_FOR_MONTH", resourceCulture);
            }
        }
        
        internal static string MAGENTA {
            get {
                return ResourceManager.GetString("MAGENTA", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three MAIL_SERVER_TEST_DIALOG entries are plain texts. Reading them sends no mail
        /// and tests no server.
        /// </summary>
        internal static string MAIL_SERVER_TEST_DIALOG_DESCRIPTION {
            get {
                return ResourceManager.GetString("MAIL_SERVER_TEST_DIALOG_DESCRIPTION", resourceCulture);
            }
        }
        
        internal static string MAIL_SERVER_TEST_DIALOG_TEST_EMAIL_PROMPT {
            get {
                return ResourceManager.GetString("MAIL_SERVER_TEST_DIALOG_TEST_EMAIL_PROMPT", resourceCulture);
            }
        }
        
        internal static string MAIL_SERVER_TEST_DIALOG_TITLE {
            get {
                return ResourceManager.GetString("MAIL_SERVER_TEST_DIALOG_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// No redaction is applied by this getter. It only supplies the label or message text
        /// stored under this key.
        /// </summary>
        internal static string MAKE_IMAGE_REDACTION_PERMANENT_IN_BRIEFCASE {
            get {
                return ResourceManager.GetString("MAKE_IMAGE_REDACTION_PERMANENT_IN_BRIEFCASE", resourceCulture);
            }
        }
        
        internal static string MANAGE_CUSTOM_FILTERS_TITLE {
            get {
                return ResourceManager.GetString("MANAGE_CUSTOM_FILTERS_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGE_CUSTOM_QUICK_SEARCH {
            get {
                return ResourceManager.GetString("MANAGE_CUSTOM_QUICK_SEARCH", resourceCulture);
            }
        }
        
        internal static string MANAGE_CUSTOM_QUICK_SEARCH_TITLE {
            get {
                return ResourceManager.GetString("MANAGE_CUSTOM_QUICK_SEARCH_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        /// MANAGE_EFILE_TITLE and MANAGE_ELECTRONIC_FILE are independent keys, and neither is
        /// derived from the other. Wording kept in step between them must be edited in both
        /// entries.
        /// </summary>
        internal static string MANAGE_EFILE_TITLE {
            get {
                return ResourceManager.GetString("MANAGE_EFILE_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGE_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("MANAGE_ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        internal static string MANAGE_FILE_TITLE {
            get {
                return ResourceManager.GetString("MANAGE_FILE_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGE_SAVED_COLUMN_PROFILES {
            get {
                return ResourceManager.GetString("MANAGE_SAVED_COLUMN_PROFILES", resourceCulture);
            }
        }
        
        /// <summary>
        /// MANAGE_SAVED_SEARCH and MANAGE_SAVED_SEARCH_TITLE follow the same pattern as the
        /// quick-search pair above: two keys, with no shared text and no suffix added by code.
        /// </summary>
        internal static string MANAGE_SAVED_SEARCH {
            get {
                return ResourceManager.GetString("MANAGE_SAVED_SEARCH", resourceCulture);
            }
        }
        
        internal static string MANAGE_SAVED_SEARCH_TITLE {
            get {
                return ResourceManager.GetString("MANAGE_SAVED_SEARCH_TITLE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT {
            get {
                return ResourceManager.GetString("MANAGEMENT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACCOUNT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACCOUNT_ALREADY_EXIST {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_ALREADY_EXIST", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACCOUNT_AUTHENTICATION_PROMPT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_AUTHENTICATION_PROMPT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACCOUNT_ID {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_ID", resourceCulture);
            }
        }
        
        /// <summary>
        /// MANAGEMENT_ACCOUNT_LOCKED_FAILED, MANAGEMENT_ACCOUNT_LOCKED_INACTIVE and
        /// MANAGEMENT_ACCOUNT_LOCKOUT are separate messages. No account state is examined here, so
        /// choosing the matching message is done by the caller.
        /// </summary>
        internal static string MANAGEMENT_ACCOUNT_LOCKED_FAILED {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_LOCKED_FAILED", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACCOUNT_LOCKED_INACTIVE {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_LOCKED_INACTIVE", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACCOUNT_LOCKOUT {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_LOCKOUT", resourceCulture);
            }
        }
        
        internal static string MANAGEMENT_ACCOUNT_NAME {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter above, this returns whatever GetString yields for its literal under
        /// the current resourceCulture, with no fallback to another key.
        /// </summary>
        internal static string MANAGEMENT_ACCOUNT_STATUS {
            get {
                return ResourceManager.GetString("MANAGEMENT_ACCOUNT_STATUS", resourceCulture);
            }
        }
    }
}
