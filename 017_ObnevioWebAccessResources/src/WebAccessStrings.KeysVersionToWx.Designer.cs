namespace Obnevio.WebAccess.Resources {
    using System;
    
    
    internal partial class WebAccessStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to Version History.
        /// </summary>
        internal static string VERSION_HISTORY {
            get {
                // The key string must match the resource name exactly, because lookups are
                // case-sensitive unless the ResourceManager has IgnoreCase set. Renaming the
                // property is harmless, but renaming the key without renaming the resource entry
                // makes this return null.
                return ResourceManager.GetString("VERSION_HISTORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Label.
        /// </summary>
        internal static string VERSION_LABEL {
            get {
                return ResourceManager.GetString("VERSION_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Labels.
        /// </summary>
        internal static string VERSION_LABELS {
            get {
                return ResourceManager.GetString("VERSION_LABELS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main, 1.0, ...2.0, 3.0, Archived.
        /// </summary>
        internal static string VERSION_LABELS_PLACEHOLDER_TEXT {
            get {
                // The text shows a list that ends in "...", matching the rule in
                // VERSION_LABELS_PROMPT that a trailing ... stands for all following version
                // numbers. Translations should keep the comma separators and the trailing ellipsis
                // so the hint still matches that rule.
                return ResourceManager.GetString("VERSION_LABELS_PLACEHOLDER_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a comma separated list of available version labels. You can end with ... to include all following version numbers and/or technical release numbers &apos;.&apos; in the list. Example &quot;Main,1.0,2.0,3.0,4.0,5.0,6.0,7.0,8.0,9.0,10.0,1.1 ... etc&quot;.
        /// </summary>
        internal static string VERSION_LABELS_PROMPT {
            get {
                // The example list inside this text is literal data for the user. Translators
                // should keep its commas and the "..." ending unchanged, or the hint will stop
                // matching how VERSION_LABELS_PLACEHOLDER_TEXT is written.
                return ResourceManager.GetString("VERSION_LABELS_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version not found..
        /// </summary>
        internal static string VERSION_NOT_FOUND {
            get {
                return ResourceManager.GetString("VERSION_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Search.
        /// </summary>
        internal static string VERSION_SEARCH {
            get {
                return ResourceManager.GetString("VERSION_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Signatures.
        /// </summary>
        internal static string VERSION_SIGNATURES {
            get {
                return ResourceManager.GetString("VERSION_SIGNATURES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Tracking.
        /// </summary>
        internal static string VERSION_TRACKING {
            get {
                return ResourceManager.GetString("VERSION_TRACKING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Tracking Immediate.
        /// </summary>
        internal static string VERSION_TRACKING_IMMEDIATE {
            get {
                return ResourceManager.GetString("VERSION_TRACKING_IMMEDIATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; Format Server Version 6 javascript path.
        /// </summary>
        internal static string VERSION_X_JS_FORMATTER {
            get {
                // This value is described as a script path rather than display text. Every
                // culture's resource file must hold a path that resolves, because a translated
                // entry here changes which script is loaded.
                return ResourceManager.GetString("VERSION_X_JS_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Changes.
        /// </summary>
        internal static string VERSIONCHANGES {
            get {
                return ResourceManager.GetString("VERSIONCHANGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string VERSIONCOMMENT {
            get {
                return ResourceManager.GetString("VERSIONCOMMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creator.
        /// </summary>
        internal static string VERSIONCREATOR {
            get {
                return ResourceManager.GetString("VERSIONCREATOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string VERSIONDATE {
            get {
                return ResourceManager.GetString("VERSIONDATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versioning.
        /// </summary>
        internal static string VERSIONING {
            get {
                return ResourceManager.GetString("VERSIONING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check In.
        /// </summary>
        internal static string VERSIONING_CHECK_IN {
            get {
                return ResourceManager.GetString("VERSIONING_CHECK_IN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check Out.
        /// </summary>
        internal static string VERSIONING_CHECK_OUT {
            get {
                return ResourceManager.GetString("VERSIONING_CHECK_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comment.
        /// </summary>
        internal static string VERSIONING_COMMENT {
            get {
                return ResourceManager.GetString("VERSIONING_COMMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; EntryRead javascript path.
        /// </summary>
        internal static string VERSIONING_ENTRIES_FORMATTER {
            get {
                // This is also a script path rather than display text, so any culture-specific
                // override must still resolve to a loadable script.
                return ResourceManager.GetString("VERSIONING_ENTRIES_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version is already being created for {0}.
        /// </summary>
        internal static string VERSIONING_IN_PROGRESS {
            get {
                // {0} is a composite-format slot for String.Format. A caller that passes no
                // argument gets a FormatException, and translations must keep the slot.
                return ResourceManager.GetString("VERSIONING_IN_PROGRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Undo Check Out.
        /// </summary>
        internal static string VERSIONING_UNDO_CHECK_OUT {
            get {
                return ResourceManager.GetString("VERSIONING_UNDO_CHECK_OUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Labels.
        /// </summary>
        internal static string VERSIONLABELS {
            get {
                return ResourceManager.GetString("VERSIONLABELS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        internal static string VERSIONNUMBER {
            get {
                return ResourceManager.GetString("VERSIONNUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versions.
        /// </summary>
        internal static string VERSIONS {
            get {
                return ResourceManager.GetString("VERSIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the version \&apos;{0}\&apos; of document \&apos;{1}\&apos; in folder \&apos;{2}\&apos;?.
        /// </summary>
        internal static string VERSIONS_CONTROL_DELETE_QUESTION_FORMATTER {
            get {
                // This string has three slots, {0}, {1} and {2}. Translators may reorder them but
                // must keep all three. The \' sequences sit inside the stored text, so whatever
                // embeds it, such as a script string literal, depends on them staying escaped.
                return ResourceManager.GetString("VERSIONS_CONTROL_DELETE_QUESTION_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version signatures.
        /// </summary>
        internal static string VERSIONSIGNATURES {
            get {
                return ResourceManager.GetString("VERSIONSIGNATURES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The vertical padding(DPI) is not correct. It must be a valid integer.
        /// </summary>
        internal static string VERTICAL_PADDING_PROMPT {
            get {
                // The message says the value must be a valid integer. Any change to the accepted
                // range in the validator should be reflected in this text for every culture.
                return ResourceManager.GetString("VERTICAL_PADDING_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        internal static string VIEW {
            get {
                return ResourceManager.GetString("VIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advanced Search.
        /// </summary>
        internal static string VIEW_ADVANCED_SEARCH {
            get {
                return ResourceManager.GetString("VIEW_ADVANCED_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View all page info.
        /// </summary>
        internal static string VIEW_ALL_PAGE_INFO {
            get {
                return ResourceManager.GetString("VIEW_ALL_PAGE_INFO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View All Rights.
        /// </summary>
        internal static string VIEW_ALL_RIGHTS {
            get {
                return ResourceManager.GetString("VIEW_ALL_RIGHTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View As.
        /// </summary>
        internal static string VIEW_AS {
            get {
                return ResourceManager.GetString("VIEW_AS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Certificate {0}.
        /// </summary>
        internal static string VIEW_CERTIFICATE {
            get {
                // {0} is filled by String.Format, so a literal brace in a translation must be
                // doubled as {{ or }}.
                return ResourceManager.GetString("VIEW_CERTIFICATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Countersignatures.
        /// </summary>
        internal static string VIEW_COUNTERSIGNATURES_TEXT {
            get {
                return ResourceManager.GetString("VIEW_COUNTERSIGNATURES_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Diff.
        /// </summary>
        internal static string VIEW_DIFF {
            get {
                return ResourceManager.GetString("VIEW_DIFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View as eMail.
        /// </summary>
        internal static string VIEW_EMAIL {
            get {
                return ResourceManager.GetString("VIEW_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Entries.
        /// </summary>
        internal static string VIEW_ENTRIES {
            get {
                return ResourceManager.GetString("VIEW_ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View External Table.
        /// </summary>
        internal static string VIEW_EXTERNAL_TABLE {
            get {
                return ResourceManager.GetString("VIEW_EXTERNAL_TABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Freezes.
        /// </summary>
        internal static string VIEW_FREEZES {
            get {
                return ResourceManager.GetString("VIEW_FREEZES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Geo Location.
        /// </summary>
        internal static string VIEW_GEO_LOCATION {
            get {
                return ResourceManager.GetString("VIEW_GEO_LOCATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Inheritance Details.
        /// </summary>
        internal static string VIEW_INHERITANCE_DETAILS {
            get {
                return ResourceManager.GetString("VIEW_INHERITANCE_DETAILS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Links.
        /// </summary>
        internal static string VIEW_LINKS {
            get {
                return ResourceManager.GetString("VIEW_LINKS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This option is not available in Rendition portlet..
        /// </summary>
        internal static string VIEW_NOT_AVAILABLE_IN_RB {
            get {
                return ResourceManager.GetString("VIEW_NOT_AVAILABLE_IN_RB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View as Office.
        /// </summary>
        internal static string VIEW_OFFICE {
            get {
                return ResourceManager.GetString("VIEW_OFFICE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View as Office Doc.
        /// </summary>
        internal static string VIEW_OFFICE_DOC {
            get {
                return ResourceManager.GetString("VIEW_OFFICE_DOC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More View Options.
        /// </summary>
        internal static string VIEW_OPTIONS {
            get {
                return ResourceManager.GetString("VIEW_OPTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Pages.
        /// </summary>
        internal static string VIEW_PAGES {
            get {
                return ResourceManager.GetString("VIEW_PAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View as PDF.
        /// </summary>
        internal static string VIEW_PDF {
            get {
                return ResourceManager.GetString("VIEW_PDF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Projected Dates.
        /// </summary>
        internal static string VIEW_PROJECTED_DATES {
            get {
                return ResourceManager.GetString("VIEW_PROJECTED_DATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Recycle Bin.
        /// </summary>
        internal static string VIEW_RECYCLED_ITEMS {
            get {
                return ResourceManager.GetString("VIEW_RECYCLED_ITEMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the current entry.
        /// </summary>
        internal static string VIEW_RIGHTS_OTHER_ENTRY {
            get {
                return ResourceManager.GetString("VIEW_RIGHTS_OTHER_ENTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Syntax Tutorial.
        /// </summary>
        internal static string VIEW_SEARCH_SYNTAX {
            get {
                return ResourceManager.GetString("VIEW_SEARCH_SYNTAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search Syntax Tutorial.
        /// </summary>
        internal static string VIEW_SEARCH_SYNTAX_TITLE_CASE {
            get {
                return ResourceManager.GetString("VIEW_SEARCH_SYNTAX_TITLE_CASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Access Rights.
        /// </summary>
        internal static string VIEW_SECURITY {
            get {
                return ResourceManager.GetString("VIEW_SECURITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Signatures.
        /// </summary>
        internal static string VIEW_SIGNATURES {
            get {
                return ResourceManager.GetString("VIEW_SIGNATURES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expands all signature information.
        /// </summary>
        internal static string VIEW_SIGNATURES_EXPAND {
            get {
                return ResourceManager.GetString("VIEW_SIGNATURES_EXPAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Version Signatures (ES).
        /// </summary>
        internal static string VIEW_VERSION_SIGS {
            get {
                return ResourceManager.GetString("VIEW_VERSION_SIGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Viewing.
        /// </summary>
        internal static string VIEWING {
            get {
                return ResourceManager.GetString("VIEWING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected vital records ready for review..
        /// </summary>
        internal static string VITAL_READY_FOR_REVIEW {
            get {
                return ResourceManager.GetString("VITAL_READY_FOR_REVIEW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vital Record.
        /// </summary>
        internal static string VITAL_RECORD {
            get {
                return ResourceManager.GetString("VITAL_RECORD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vital record {0} will be reviewed..
        /// </summary>
        internal static string VITAL_RECORD_REVIEW_CYCLE {
            get {
                // {0} is the single format slot. Compare VITAL_RECORD_REVIEW_INTERVAL, which takes
                // a second argument, {1}.
                return ResourceManager.GetString("VITAL_RECORD_REVIEW_CYCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vital record {0} will be reviewed in {1}..
        /// </summary>
        internal static string VITAL_RECORD_REVIEW_INTERVAL {
            get {
                // This string needs two arguments. Passing only one to String.Format throws
                // FormatException, because {1} has no value.
                return ResourceManager.GetString("VITAL_RECORD_REVIEW_INTERVAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vital Record Search.
        /// </summary>
        internal static string VITAL_RECORD_SEARCH {
            get {
                return ResourceManager.GetString("VITAL_RECORD_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Vital Records.
        /// </summary>
        internal static string VITAL_RECORDS {
            get {
                return ResourceManager.GetString("VITAL_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Voided.
        /// </summary>
        internal static string VOIDED {
            get {
                return ResourceManager.GetString("VOIDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        internal static string VOLUME {
            get {
                return ResourceManager.GetString("VOLUME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume is {0}.
        /// </summary>
        internal static string VOLUME_IS_FORMATTER {
            get {
                // {0} is a composite-format slot. VOLUME_IS_PROMPT is a separate entry with no
                // slot, so the two are not interchangeable when formatting.
                return ResourceManager.GetString("VOLUME_IS_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume is PROMPT.
        /// </summary>
        internal static string VOLUME_IS_PROMPT {
            get {
                return ResourceManager.GetString("VOLUME_IS_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume is not currently mounted on the Obnevio Server.
        /// </summary>
        internal static string VOLUME_NOT_MOUNTED_LINE1 {
            get {
                return ResourceManager.GetString("VOLUME_NOT_MOUNTED_LINE1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You can wait a moment and use the Refresh option in WebDAV or click the .{0}. link below to try again now.
        /// </summary>
        internal static string VOLUME_NOT_MOUNTED_LINE2_FORMATTER {
            get {
                // {0} is the only format slot. The dots and spaces around it are part of the
                // stored text, so callers supply only the link text.
                return ResourceManager.GetString("VOLUME_NOT_MOUNTED_LINE2_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to INSERT LINK.
        /// </summary>
        internal static string VOLUME_NOT_MOUNTED_LINE3 {
            get {
                // This stored value is a literal label, not a format string. It holds no slot for
                // an address.
                return ResourceManager.GetString("VOLUME_NOT_MOUNTED_LINE3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume.
        /// </summary>
        internal static string VOLUME_PROMPT {
            get {
                return ResourceManager.GetString("VOLUME_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Volume Search.
        /// </summary>
        internal static string VOLUME_SEARCH {
            get {
                return ResourceManager.GetString("VOLUME_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You receive this message because you configured the email server settings for Web Access in Administration. When email is sent out using the administrator account, a copy of the confirmation will be sent out to the configured sender account..
        /// </summary>
        internal static string WA_EMAIL_CONFIGURATION_CONFIRM_BODY {
            get {
                return ResourceManager.GetString("WA_EMAIL_CONFIGURATION_CONFIRM_BODY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Access email server configuration successful for {0}..
        /// </summary>
        internal static string WA_EMAIL_CONFIGURATION_CONFIRM_SUBJECT {
            get {
                // {0} is the one format slot in this email subject.
                return ResourceManager.GetString("WA_EMAIL_CONFIGURATION_CONFIRM_SUBJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Access Configuration Admin.
        /// </summary>
        internal static string WA_FROM_DISPLAY_NAME {
            get {
                return ResourceManager.GetString("WA_FROM_DISPLAY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note: If you need to do back-dated versioning in order to recreate version history on a document prior to version 1.0, you must enter the version number and then enter the word BACKDATED. Example: 0.1 BACKDATED.
        /// </summary>
        internal static string WA_VERSION_PROMPT_X_FORMATTER {
            get {
                // Although the name ends in FORMATTER, the text shown holds no {n} slot.
                // String.Format with extra arguments returns it unchanged. The word BACKDATED is a
                // literal keyword that the user types, so translations should leave that word as
                // is.
                return ResourceManager.GetString("WA_VERSION_PROMPT_X_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting.
        /// </summary>
        internal static string WAITING {
            get {
                return ResourceManager.GetString("WAITING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for user input.
        /// </summary>
        internal static string WAITING_FOR_USER_INPUT {
            get {
                return ResourceManager.GetString("WAITING_FOR_USER_INPUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waiting for user to sign briefcase.
        /// </summary>
        internal static string WAITING_FOR_USER_TO_SIGN_BRIEFCASE {
            get {
                return ResourceManager.GetString("WAITING_FOR_USER_TO_SIGN_BRIEFCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warn for blank values for all templates.
        /// </summary>
        internal static string WARN_IF_BLANK_FOR_ALL_TEMPLATES {
            get {
                return ResourceManager.GetString("WARN_IF_BLANK_FOR_ALL_TEMPLATES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warn for blank values in this template&apos;s field.
        /// </summary>
        internal static string WARN_IF_BLANK_PROMPT {
            get {
                return ResourceManager.GetString("WARN_IF_BLANK_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WARNING.
        /// </summary>
        internal static string WARNING {
            get {
                return ResourceManager.GetString("WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to delete the barcode zone placement for each field that is using this barcode zone and for each template that is using that barcode zone?.
        /// </summary>
        internal static string WARNING_ON_DELETE_TEMPLATE {
            get {
                return ResourceManager.GetString("WARNING_ON_DELETE_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Caution.
        /// </summary>
        internal static string WARNING_PROMPT {
            get {
                return ResourceManager.GetString("WARNING_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watermark.
        /// </summary>
        internal static string WATERMARK {
            get {
                return ResourceManager.GetString("WATERMARK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Recurrence.
        /// </summary>
        internal static string WATERMARK_LABEL {
            get {
                return ResourceManager.GetString("WATERMARK_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a watermark.
        /// </summary>
        internal static string WATERMARK_PICKER_PAGE_TITLE {
            get {
                return ResourceManager.GetString("WATERMARK_PICKER_PAGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to   Watermark Text.
        /// </summary>
        internal static string WATERMARK_PROMPT {
            get {
                return ResourceManager.GetString("WATERMARK_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        internal static string WATERMARK_TEXT {
            get {
                return ResourceManager.GetString("WATERMARK_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watermark text cannot be empty.
        /// </summary>
        internal static string WATERMARK_TEXT_CANNOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("WATERMARK_TEXT_CANNOT_BE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to What would you like your watermark to say?.
        /// </summary>
        internal static string WATERMARK_TEXT_PROMPT {
            get {
                return ResourceManager.GetString("WATERMARK_TEXT_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Watermarks.
        /// </summary>
        internal static string WATERMARKS {
            get {
                return ResourceManager.GetString("WATERMARKS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base URL.
        /// </summary>
        internal static string WEB_ACCESS_BASE_URL {
            get {
                return ResourceManager.GetString("WEB_ACCESS_BASE_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string for an example Repository Services base URL.
        /// </summary>
        internal static string WEB_ACCESS_BASE_URL_EXAMPLE {
            get {
                // The value is an example address shown to the user and differs per culture only
                // if a resource file overrides it.
                return ResourceManager.GetString("WEB_ACCESS_BASE_URL_EXAMPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Conatect your System Adminstrator to configure Web Access for email.
        /// </summary>
        internal static string WEB_ACCESS_NOT_CONFIGURED_SEND_EMAIL {
            get {
                return ResourceManager.GetString("WEB_ACCESS_NOT_CONFIGURED_SEND_EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The URL of your Web Access site is Obnevio&apos;s address on the Internet or on your organization&apos;s intranet.  You will need this URL when accessing Web Access like a normal web page in your browser.    &lt;/td&gt;.
        /// </summary>
        internal static string WEB_ACCESS_URL_DESCRIPTION {
            get {
                // The stored text ends in an encoded closing table-cell tag. Whatever renders it
                // decides whether that markup is emitted raw, so a translation should keep the
                // tag.
                return ResourceManager.GetString("WEB_ACCESS_URL_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Access Link.
        /// </summary>
        internal static string WEB_ACCESS_URL_FRIENDLY_NAME {
            get {
                return ResourceManager.GetString("WEB_ACCESS_URL_FRIENDLY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Admin.
        /// </summary>
        internal static string WEB_ADMIN {
            get {
                return ResourceManager.GetString("WEB_ADMIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error while saving configuration.
        /// </summary>
        internal static string WEB_ADMIN_SAVE_FAILED {
            get {
                return ResourceManager.GetString("WEB_ADMIN_SAVE_FAILED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saved successfully.
        /// </summary>
        internal static string WEB_ADMIN_SAVE_SUCCESSFUL {
            get {
                return ResourceManager.GetString("WEB_ADMIN_SAVE_SUCCESSFUL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings cannot be empty..
        /// </summary>
        internal static string WEB_ADMIN_SETTINGS_EMPTY {
            get {
                return ResourceManager.GetString("WEB_ADMIN_SETTINGS_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Admin URL.
        /// </summary>
        internal static string WEB_ADMIN_URL {
            get {
                return ResourceManager.GetString("WEB_ADMIN_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scanning Mode.
        /// </summary>
        internal static string WEB_SCANNING_MODE {
            get {
                return ResourceManager.GetString("WEB_SCANNING_MODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Whether or not publishing pages respects the Scanning Mode option.
        /// </summary>
        internal static string WEB_SCANNING_MODE_DESCRIPTION {
            get {
                return ResourceManager.GetString("WEB_SCANNING_MODE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Whether or not publishing pages respects the Scanning Mode option. This setting is disabled since this environment is only enabled for mobile access....
        /// </summary>
        internal static string WEB_SCANNING_MODE_DESCRIPTION_DISABLED {
            get {
                // This is the longer variant of WEB_SCANNING_MODE_DESCRIPTION, used when the
                // setting is disabled. The two entries are translated separately.
                return ResourceManager.GetString("WEB_SCANNING_MODE_DESCRIPTION_DISABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note: +PDFs and TIFFs are always treated as fixed-resolution documents and always use an optimal fit setting..
        /// </summary>
        internal static string WEB_SCANNING_PUBLISH_NOTE_ONE {
            get {
                return ResourceManager.GetString("WEB_SCANNING_PUBLISH_NOTE_ONE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to \&quot;{0}\&quot; is an unrecognized file type..
        /// </summary>
        internal static string WEBDAV_ERROR_NO_EXTENSION_PROMPT {
            get {
                // {0} is wrapped in escaped double quotes inside the stored text. Callers pass
                // only the bare file name.
                return ResourceManager.GetString("WEBDAV_ERROR_NO_EXTENSION_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio Web Access could not open this document (%3), because the Windows error code -0x%1.
        /// </summary>
        internal static string WEBDAV_ERROR_OPEN_FAILURE_PROMPT {
            get {
                // This text uses %1 and %3 markers rather than {n} slots. String.Format leaves
                // them untouched, so whatever fills them must perform its own substitution.
                // Translators must keep the percent markers as written.
                return ResourceManager.GetString("WEBDAV_ERROR_OPEN_FAILURE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error opening folder..
        /// </summary>
        internal static string WEBDAV_ERROR_OPEN_FOLDER {
            get {
                return ResourceManager.GetString("WEBDAV_ERROR_OPEN_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening the document (\&quot;{0}\&quot;).
        /// </summary>
        internal static string WEBDAV_OPENING_DOCUMENT_PROMPT {
            get {
                // {0} is the document name and is already quoted inside the stored text.
                return ResourceManager.GetString("WEBDAV_OPENING_DOCUMENT_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Opening the folder (\&quot;{0}\&quot;).
        /// </summary>
        internal static string WEBDAV_OPENING_FOLDER_PROMPT {
            get {
                // {0} is the folder name and is already quoted inside the stored text.
                return ResourceManager.GetString("WEBDAV_OPENING_FOLDER_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration page is not set. Please contact the web site administrator..
        /// </summary>
        internal static string WEBPART_NOT_CONFIGURED_MESSAGE {
            get {
                return ResourceManager.GetString("WEBPART_NOT_CONFIGURED_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio Web Access web part container.
        /// </summary>
        internal static string WEBPART_PAGE_DESCRIPTION {
            get {
                return ResourceManager.GetString("WEBPART_PAGE_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to WebPart Page.
        /// </summary>
        internal static string WEBPART_PAGE_TITLE {
            get {
                return ResourceManager.GetString("WEBPART_PAGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Website URL.
        /// </summary>
        internal static string WEBSITE_URL {
            get {
                return ResourceManager.GetString("WEBSITE_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio Web Access Agent v{0}.
        /// </summary>
        internal static string WEBTOOLS_AGENT_BANNER {
            get {
                // {0} receives the agent version when formatted.
                return ResourceManager.GetString("WEBTOOLS_AGENT_BANNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio Web Access Agent is installed.
        /// </summary>
        internal static string WEBTOOLS_AGENT_INSTALLED {
            get {
                return ResourceManager.GetString("WEBTOOLS_AGENT_INSTALLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Access Agent allows you to perform functions during a Web Connection management session including scanning, printing, exporting, sending to other users, using Briefcase or Checklists.
        /// </summary>
        internal static string WEBTOOLS_AGENT_NOTE_1 {
            get {
                return ResourceManager.GetString("WEBTOOLS_AGENT_NOTE_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Web Access Agent must be installed in order to open electronic documents or to use many of Obnevio Web Access&apos;s advanced features.
        /// </summary>
        internal static string WEBTOOLS_AGENT_NOTE_2 {
            get {
                return ResourceManager.GetString("WEBTOOLS_AGENT_NOTE_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please read the &lt;a href=&apos;{0}&apos;&gt;System Requirements&lt;/a&gt; documentation for prerequisites and the &lt;a href=&apos;{1}&apos;&gt;Installation Guide&lt;/a&gt; (available in the Start menu &gt; Programs &gt; Obnevio &lt;VERSION&gt; &gt; Installation Guide in a web access server) for more information on how to install Obnevio Web Access Agent correctly..
        /// </summary>
        internal static string WEBTOOLS_AGENT_NOTE_3 {
            get {
                // This string has two slots: {0} goes into the first anchor's href and {1} into
                // the second. Because the text is HTML with single-quoted attributes, any argument
                // that contains a single quote would break the attribute. The &lt;VERSION&gt;
                // marker is literal text, not a format slot.
                return ResourceManager.GetString("WEBTOOLS_AGENT_NOTE_3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note: If you have already installed Web Access Agent in earlier versions of Obnevio Web Access, you will need to re-install Agent with the latest installer in order to make some Web Access features and functions work properly..
        /// </summary>
        internal static string WEBTOOLS_AGENT_NOTE_4 {
            get {
                return ResourceManager.GetString("WEBTOOLS_AGENT_NOTE_4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Download Web Access Agent.
        /// </summary>
        internal static string WEBTOOLS_AGENT_NOTE_HEADER {
            get {
                return ResourceManager.GetString("WEBTOOLS_AGENT_NOTE_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio Web Access Agent.
        /// </summary>
        internal static string WEBTOOLS_DOWNLOAD_TITLE {
            get {
                return ResourceManager.GetString("WEBTOOLS_DOWNLOAD_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio Web Access Agent is not running..
        /// </summary>
        internal static string WEBTOOLS_NOT_RUNNING {
            get {
                return ResourceManager.GetString("WEBTOOLS_NOT_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Obnevio Web Access Agent.
        /// </summary>
        internal static string WEBTOOLS_OPTION_LABEL {
            get {
                return ResourceManager.GetString("WEBTOOLS_OPTION_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio Web Access Agent is already running..
        /// </summary>
        internal static string WEBTOOLS_RUNNING {
            get {
                return ResourceManager.GetString("WEBTOOLS_RUNNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Wednesday.
        /// </summary>
        internal static string WEDNESDAY {
            get {
                return ResourceManager.GetString("WEDNESDAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Week(s).
        /// </summary>
        internal static string WEEK {
            get {
                return ResourceManager.GetString("WEEK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weeks.
        /// </summary>
        internal static string WEEKS {
            get {
                return ResourceManager.GetString("WEEKS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the lowercase localized string for weeks.
        /// </summary>
        internal static string WEEKS_LOWERCASE {
            get {
                // This entry is the lowercase form of WEEKS, kept as its own entry so that
                // languages whose casing rules differ can translate it independently instead of
                // relying on ToLower.
                return ResourceManager.GetString("WEEKS_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W.
        /// </summary>
        internal static string WEST_ABBREVIATION {
            get {
                return ResourceManager.GetString("WEST_ABBREVIATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to overwrite current document or create a new version in technical release increments?.
        /// </summary>
        internal static string WHAT_TO_DO_WITH_CHANGES_QUESTION {
            get {
                // The question offers two choices, so the caller's button labels must line up with
                // them.
                return ResourceManager.GetString("WHAT_TO_DO_WITH_CHANGES_QUESTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to White.
        /// </summary>
        internal static string WHITE {
            get {
                return ResourceManager.GetString("WHITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Who signed this signature?.
        /// </summary>
        internal static string WHO_SIGNED_PROMPT {
            get {
                return ResourceManager.GetString("WHO_SIGNED_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Why are my rights granted?.
        /// </summary>
        internal static string WHY_RIGHTS_GRANTED {
            get {
                return ResourceManager.GetString("WHY_RIGHTS_GRANTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        internal static string WIDTH {
            get {
                return ResourceManager.GetString("WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The width value is not correct. It must be an integer greater than 0.
        /// </summary>
        internal static string WIDTH_NOT_CORRECT {
            get {
                // The message states that the value must be greater than 0. Zero and negative
                // values are meant to be rejected, and the text should follow any change to that
                // bound.
                return ResourceManager.GetString("WIDTH_NOT_CORRECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows.
        /// </summary>
        internal static string WINDOWS {
            get {
                return ResourceManager.GetString("WINDOWS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Account.
        /// </summary>
        internal static string WINDOWS_ACCOUNT {
            get {
                return ResourceManager.GetString("WINDOWS_ACCOUNT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Account Header.
        /// </summary>
        internal static string WINDOWS_ACCOUNT_HEADER {
            get {
                return ResourceManager.GetString("WINDOWS_ACCOUNT_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Integrated Windows (NT), User Name and Password.
        /// </summary>
        internal static string WINDOWS_AUTH {
            get {
                return ResourceManager.GetString("WINDOWS_AUTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authentication type must be set to Integrated Windows (NT), User Name and Password through the System Console before connecting through LFA. Currently, this option is set as Integrated Windows (NT), User Name and Password and Database..
        /// </summary>
        internal static string WINDOWS_AUTH_SC {
            get {
                // This string names two authentication modes. It is static text with no slots, so
                // the current mode is not substituted in.
                return ResourceManager.GetString("WINDOWS_AUTH_SC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows Group.
        /// </summary>
        internal static string WINDOWS_GROUP {
            get {
                return ResourceManager.GetString("WINDOWS_GROUP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error logging into Obnevio.  Please try again..
        /// </summary>
        internal static string WINDOWS_LOGIN_ERROR {
            get {
                return ResourceManager.GetString("WINDOWS_LOGIN_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Windows User.
        /// </summary>
        internal static string WINDOWS_USER {
            get {
                return ResourceManager.GetString("WINDOWS_USER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A restricted registry key, SchUseStrongCrypto, could not be written to.  Please see the Web Access documentation for details..
        /// </summary>
        internal static string WINHTTP_REGISTRY_KEY_PERMISSION_DENIED {
            get {
                // SchUseStrongCrypto is a registry value name and must stay untranslated in every
                // culture.
                return ResourceManager.GetString("WINHTTP_REGISTRY_KEY_PERMISSION_DENIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With All Words.
        /// </summary>
        internal static string WITH_ALL {
            get {
                return ResourceManager.GetString("WITH_ALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With electronic file.
        /// </summary>
        internal static string WITH_ELECTRONIC_FILE_COMPONENT {
            get {
                return ResourceManager.GetString("WITH_ELECTRONIC_FILE_COMPONENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With Extension.
        /// </summary>
        internal static string WITH_EXTENSION {
            get {
                return ResourceManager.GetString("WITH_EXTENSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With File Size .
        /// </summary>
        internal static string WITH_FILE_SIZE {
            get {
                return ResourceManager.GetString("WITH_FILE_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With Freeze Due Date.
        /// </summary>
        internal static string WITH_FREEZE_DUE_DATE {
            get {
                return ResourceManager.GetString("WITH_FREEZE_DUE_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With invalid signatures.
        /// </summary>
        internal static string WITH_INVALID_SIGNATURES {
            get {
                return ResourceManager.GetString("WITH_INVALID_SIGNATURES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to document with invalid signatures ({0}).
        /// </summary>
        internal static string WITH_INVALID_SIGNATURES_FORMATTER {
            get {
                // {0} is the single slot. Its value is inserted inside parentheses that are
                // already part of the stored text.
                return ResourceManager.GetString("WITH_INVALID_SIGNATURES_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With One or More Words.
        /// </summary>
        internal static string WITH_ONE_OR_MORE {
            get {
                return ResourceManager.GetString("WITH_ONE_OR_MORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With or without electronic file.
        /// </summary>
        internal static string WITH_OR_WITHOUT_ELECTRONIC_FILE_COMPONENT {
            get {
                return ResourceManager.GetString("WITH_OR_WITHOUT_ELECTRONIC_FILE_COMPONENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to With the Following Review Cycle.
        /// </summary>
        internal static string WITH_THE_FOLLOWING_REVIEW_CYCLE {
            get {
                return ResourceManager.GetString("WITH_THE_FOLLOWING_REVIEW_CYCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within.
        /// </summary>
        internal static string WITHIN {
            get {
                return ResourceManager.GetString("WITHIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Current Folder.
        /// </summary>
        internal static string WITHIN_CURRENT_FOLDER {
            get {
                return ResourceManager.GetString("WITHIN_CURRENT_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within current folder.
        /// </summary>
        internal static string WITHIN_CURRENT_FOLDER_LABEL {
            get {
                return ResourceManager.GetString("WITHIN_CURRENT_FOLDER_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Distance.
        /// </summary>
        internal static string WITHIN_DISTANCE {
            get {
                return ResourceManager.GetString("WITHIN_DISTANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Folder.
        /// </summary>
        internal static string WITHIN_FOLDER {
            get {
                return ResourceManager.GetString("WITHIN_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Folder Search.
        /// </summary>
        internal static string WITHIN_FOLDER_SEARCH {
            get {
                return ResourceManager.GetString("WITHIN_FOLDER_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Last.
        /// </summary>
        internal static string WITHIN_LAST {
            get {
                return ResourceManager.GetString("WITHIN_LAST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to within last.
        /// </summary>
        internal static string WITHIN_LAST_LOWERCASE {
            get {
                // The lowercase variants such as WITHIN_LAST_LOWERCASE and WITHIN_LOWERCASE are
                // separate entries for use in the middle of a sentence. Changing one casing form
                // does not change the other.
                return ResourceManager.GetString("WITHIN_LAST_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within the Last Two Months.
        /// </summary>
        internal static string WITHIN_LAST_TWO_MONTHS {
            get {
                return ResourceManager.GetString("WITHIN_LAST_TWO_MONTHS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to within the last two months.
        /// </summary>
        internal static string WITHIN_LAST_TWO_MONTHS_LOWERCASE {
            get {
                return ResourceManager.GetString("WITHIN_LAST_TWO_MONTHS_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within the Last Two Weeks.
        /// </summary>
        internal static string WITHIN_LAST_TWO_WEEKS {
            get {
                return ResourceManager.GetString("WITHIN_LAST_TWO_WEEKS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to within the last two weeks.
        /// </summary>
        internal static string WITHIN_LAST_TWO_WEEKS_LOWERCASE {
            get {
                return ResourceManager.GetString("WITHIN_LAST_TWO_WEEKS_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to within.
        /// </summary>
        internal static string WITHIN_LOWERCASE {
            get {
                return ResourceManager.GetString("WITHIN_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Selected Folder.
        /// </summary>
        internal static string WITHIN_SELECTED_FOLDER {
            get {
                return ResourceManager.GetString("WITHIN_SELECTED_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Within Volume.
        /// </summary>
        internal static string WITHIN_VOLUME {
            get {
                return ResourceManager.GetString("WITHIN_VOLUME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Without.
        /// </summary>
        internal static string WITHOUT {
            get {
                return ResourceManager.GetString("WITHOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Real-time collaboration experience in Office 2016 and Microsoft Office 365. Multiple people can work on the same document at the same time..
        /// </summary>
        internal static string WOPI_CO_AUTHORING_OFFICE_365_BUSINESS_DESCRIPTION {
            get {
                return ResourceManager.GetString("WOPI_CO_AUTHORING_OFFICE_365_BUSINESS_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Word Document.
        /// </summary>
        internal static string WORD_DOCUMENT {
            get {
                return ResourceManager.GetString("WORD_DOCUMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to words of.
        /// </summary>
        internal static string WORDS_OF_LOWERCASE {
            get {
                return ResourceManager.GetString("WORDS_OF_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Write.
        /// </summary>
        internal static string WRITE {
            get {
                return ResourceManager.GetString("WRITE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Writing the file..
        /// </summary>
        internal static string WRITING_FILE {
            get {
                return ResourceManager.GetString("WRITING_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the URL to a Web Services server to configure a connection to Obnevio Repository..
        /// </summary>
        internal static string WX_BASE_URL {
            get {
                return ResourceManager.GetString("WX_BASE_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error connecting to {0}. Please verify the Repository Services URL and username and password are correct..
        /// </summary>
        internal static string WX_REPO_VERIFICATION_ERROR_FORMATTER {
            get {
                // {0} is the target shown in the error. The remaining text is fixed.
                return ResourceManager.GetString("WX_REPO_VERIFICATION_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Connection Successful..
        /// </summary>
        internal static string WX_REPO_VERIFICATION_SUCC_FORMATTER {
            get {
                // Although the name ends in FORMATTER, the text shown holds no slot, so any
                // argument passed is ignored.
                return ResourceManager.GetString("WX_REPO_VERIFICATION_SUCC_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shared Secret.
        /// </summary>
        internal static string WX_SHARED_SECRET {
            get {
                return ResourceManager.GetString("WX_SHARED_SECRET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Note: If you are connecting with &quot;https&quot; then a SSL certificate must be installed on your Web Server (IIS)..
        /// </summary>
        internal static string WX_SSL_ALERT {
            get {
                return ResourceManager.GetString("WX_SSL_ALERT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The connection to Repository Server {0} was successful but the credentials for the user {1} are not valid, because of this Web Access will not have permissions to the server..
        /// </summary>
        internal static string WX_TEST_PASSWORD_FAIL_FORMATTER {
            get {
                // This string has two slots: {0} is the server and {1} is the user name. Both must
                // be supplied.
                return ResourceManager.GetString("WX_TEST_PASSWORD_FAIL_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Initial ping to {0} was unsuccessful. Because of this Web Access will not have permissions to the server..
        /// </summary>
        internal static string WX_TEST_PING_FAIL_FORMATTER {
            get {
                // {0} is the ping target. This is the only slot.
                return ResourceManager.GetString("WX_TEST_PING_FAIL_FORMATTER", resourceCulture);
            }
        }
    }
}
