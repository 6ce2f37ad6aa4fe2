namespace Obnevio.WebAccess.Resources {
    using System;
    
    
    internal partial class WebAccessStrings {

        /// <summary>
        ///   Looks up a localized string similar to (optional).
        /// </summary>
        internal static string DUE_DATE_OPTIONAL {
            get {
                return ResourceManager.GetString("DUE_DATE_OPTIONAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Due Date.
        /// </summary>
        internal static string DUE_DATE_PROMPT {
            get {
                return ResourceManager.GetString("DUE_DATE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Due for Cutoff Before.
        /// </summary>
        internal static string DUE_FOR_CUTOFF_BEFORE {
            get {
                return ResourceManager.GetString("DUE_FOR_CUTOFF_BEFORE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Duplicate.
        /// </summary>
        internal static string DUPLICATE {
            get {
                return ResourceManager.GetString("DUPLICATE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Duplicate custom token.
        /// </summary>
        internal static string DUPLICATE_CUSTOM_TOKEN_TOOLTIP {
            get {
                return ResourceManager.GetString("DUPLICATE_CUSTOM_TOKEN_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}-Copy.
        /// </summary>
        internal static string DUPLICATE_IMPORT_PROFILE_NAME_FORMATTER {
            get {
                return ResourceManager.GetString("DUPLICATE_IMPORT_PROFILE_NAME_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A property with the key {0} already exists, please choose another key..
        /// </summary>
        internal static string DUPLICATE_PROPERTY_KEY_NOT_ALLOWED {
            get {
                return ResourceManager.GetString("DUPLICATE_PROPERTY_KEY_NOT_ALLOWED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A stamp with the same name already exists.
        /// </summary>
        internal static string DUPLICATE_STAMP_ERR_MESSAGE {
            get {
                return ResourceManager.GetString("DUPLICATE_STAMP_ERR_MESSAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Duration.
        /// </summary>
        internal static string DURATION {
            get {
                return ResourceManager.GetString("DURATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} days {1} hours.
        /// </summary>
        internal static string DURATION_D_H_PP {
            get {
                return ResourceManager.GetString("DURATION_D_H_PP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} days {1} hour.
        /// </summary>
        internal static string DURATION_D_H_PS {
            get {
                return ResourceManager.GetString("DURATION_D_H_PS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} day {1} hours.
        /// </summary>
        internal static string DURATION_D_H_SP {
            get {
                return ResourceManager.GetString("DURATION_D_H_SP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} day {1} hour.
        /// </summary>
        internal static string DURATION_D_H_SS {
            get {
                return ResourceManager.GetString("DURATION_D_H_SS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} {1} {2} {3} {4} {5}.
        /// </summary>
        internal static string DURATION_FORMATTER {
            get {
                return ResourceManager.GetString("DURATION_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} hours {1} minutes.
        /// </summary>
        internal static string DURATION_H_M_PP {
            get {
                return ResourceManager.GetString("DURATION_H_M_PP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} hours {1} minute.
        /// </summary>
        internal static string DURATION_H_M_PS {
            get {
                return ResourceManager.GetString("DURATION_H_M_PS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} hour {1} minutes.
        /// </summary>
        internal static string DURATION_H_M_SP {
            get {
                return ResourceManager.GetString("DURATION_H_M_SP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} hour {1} minute.
        /// </summary>
        internal static string DURATION_H_M_SS {
            get {
                return ResourceManager.GetString("DURATION_H_M_SS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} minutes {1} seconds.
        /// </summary>
        internal static string DURATION_M_S_PP {
            get {
                return ResourceManager.GetString("DURATION_M_S_PP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} minutes {1} second.
        /// </summary>
        internal static string DURATION_M_S_PS {
            get {
                return ResourceManager.GetString("DURATION_M_S_PS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} minute {1} seconds.
        /// </summary>
        internal static string DURATION_M_S_SP {
            get {
                return ResourceManager.GetString("DURATION_M_S_SP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} minute {1} second.
        /// </summary>
        internal static string DURATION_M_S_SS {
            get {
                return ResourceManager.GetString("DURATION_M_S_SS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the duration {0}:.
        /// </summary>
        internal static string DURATION_PROMPT {
            get {
                return ResourceManager.GetString("DURATION_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} seconds.
        /// </summary>
        internal static string DURATION_S_P {
            get {
                return ResourceManager.GetString("DURATION_S_P", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} second.
        /// </summary>
        internal static string DURATION_S_S {
            get {
                return ResourceManager.GetString("DURATION_S_S", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Every Dynamic field must have an External Column..
        /// </summary>
        internal static string DYNAMIC_FIELD_MUST_HAVE_AN_EXTERNAL_COLUMN {
            get {
                return ResourceManager.GetString("DYNAMIC_FIELD_MUST_HAVE_AN_EXTERNAL_COLUMN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dynamic Fields.
        /// </summary>
        internal static string DYNAMIC_FIELDS {
            get {
                return ResourceManager.GetString("DYNAMIC_FIELDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The number of dynamic fields in internal list is greater than max configured value, list is truncated.
        /// </summary>
        internal static string DYNAMIC_FIELDS_RESULTS_TRUNCATED {
            get {
                return ResourceManager.GetString("DYNAMIC_FIELDS_RESULTS_TRUNCATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Earlier this month.
        /// </summary>
        internal static string EARLIER_THIS_MONTH {
            get {
                return ResourceManager.GetString("EARLIER_THIS_MONTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to to.
        /// </summary>
        internal static string EARLIEST_EVENT_DATE {
            get {
                return ResourceManager.GetString("EARLIEST_EVENT_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to E.
        /// </summary>
        internal static string EAST_ABBREVIATION {
            get {
                return ResourceManager.GetString("EAST_ABBREVIATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit.
        /// </summary>
        internal static string EDIT {
            get {
                return ResourceManager.GetString("EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Details.
        /// </summary>
        internal static string EDIT_DETAILS {
            get {
                return ResourceManager.GetString("EDIT_DETAILS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Electronic File.
        /// </summary>
        internal static string EDIT_ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("EDIT_ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Entry Access.
        /// </summary>
        internal static string EDIT_ENTRY_ACCESS {
            get {
                return ResourceManager.GetString("EDIT_ENTRY_ACCESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Event Date.
        /// </summary>
        internal static string EDIT_EVENT_DATE {
            get {
                return ResourceManager.GetString("EDIT_EVENT_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit and Expand.
        /// </summary>
        internal static string EDIT_EXPAND {
            get {
                return ResourceManager.GetString("EDIT_EXPAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Freezes.
        /// </summary>
        internal static string EDIT_FREEZES {
            get {
                return ResourceManager.GetString("EDIT_FREEZES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User does not have permission to edit.
        /// </summary>
        internal static string EDIT_INSUFFICIENT_RIGHTS_ERROR {
            get {
                return ResourceManager.GetString("EDIT_INSUFFICIENT_RIGHTS_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit a link to an Electronic File.
        /// </summary>
        internal static string EDIT_LINK {
            get {
                return ResourceManager.GetString("EDIT_LINK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Location.
        /// </summary>
        internal static string EDIT_LOCATION_TITLE {
            get {
                return ResourceManager.GetString("EDIT_LOCATION_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Parent to set the Fields on the Child Volume/Folder.
        /// </summary>
        internal static string EDIT_PARENT_FIELDS {
            get {
                return ResourceManager.GetString("EDIT_PARENT_FIELDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Properties.
        /// </summary>
        internal static string EDIT_PROPERTIES {
            get {
                return ResourceManager.GetString("EDIT_PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Search.
        /// </summary>
        internal static string EDIT_SEARCH {
            get {
                return ResourceManager.GetString("EDIT_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Tag.
        /// </summary>
        internal static string EDIT_TAG {
            get {
                return ResourceManager.GetString("EDIT_TAG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Tags.
        /// </summary>
        internal static string EDIT_TAGS {
            get {
                return ResourceManager.GetString("EDIT_TAGS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Text.
        /// </summary>
        internal static string EDIT_TEXT {
            get {
                return ResourceManager.GetString("EDIT_TEXT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Version.
        /// </summary>
        internal static string EDIT_VERSION {
            get {
                return ResourceManager.GetString("EDIT_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Version {0}.
        /// </summary>
        internal static string EDIT_VERSION_N {
            get {
                return ResourceManager.GetString("EDIT_VERSION_N", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit via Office 365.
        /// </summary>
        internal static string EDIT_VIA_OFFICE_365 {
            get {
                return ResourceManager.GetString("EDIT_VIA_OFFICE_365", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit with Office Online.
        /// </summary>
        internal static string EDIT_WITH_OFFICE_ONLINE {
            get {
                return ResourceManager.GetString("EDIT_WITH_OFFICE_ONLINE", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to match found in EDOC version: {0}.
        /// </summary>
        internal static string EDOC_CONTEXT_HIT_FORMAT {
            get {
                return ResourceManager.GetString("EDOC_CONTEXT_HIT_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Deleted.
        /// </summary>
        internal static string EDOC_DELETED {
            get {
                return ResourceManager.GetString("EDOC_DELETED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Replaced by version .
        /// </summary>
        internal static string EDOC_REPLACED {
            get {
                return ResourceManager.GetString("EDOC_REPLACED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select the versions to retain:.
        /// </summary>
        internal static string EDOCS_PROMPT {
            get {
                return ResourceManager.GetString("EDOCS_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Size to keep (KB):.
        /// </summary>
        internal static string EDOCSIZE_PROMPT {
            get {
                return ResourceManager.GetString("EDOCSIZE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Obnevio.
        /// </summary>
        internal static string EF_PAGE_TITLE {
            get {
                return ResourceManager.GetString("EF_PAGE_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective authorizations.
        /// </summary>
        internal static string EFFECTIVE_AUTH {
            get {
                return ResourceManager.GetString("EFFECTIVE_AUTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective Rights.
        /// </summary>
        internal static string EFFECTIVE_RIGHTS {
            get {
                return ResourceManager.GetString("EFFECTIVE_RIGHTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective Rights for {0}.
        /// </summary>
        internal static string EFFECTIVE_RIGHTS_FOR {
            get {
                return ResourceManager.GetString("EFFECTIVE_RIGHTS_FOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective Rights for &apos;{0}&apos;.
        /// </summary>
        internal static string EFFECTIVE_RIGHTS_FOR_USER {
            get {
                return ResourceManager.GetString("EFFECTIVE_RIGHTS_FOR_USER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to â†’ Electronic File.
        /// </summary>
        internal static string ELECTFILE_SUFFIX {
            get {
                return ResourceManager.GetString("ELECTFILE_SUFFIX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electronic.
        /// </summary>
        internal static string ELECTRONIC {
            get {
                return ResourceManager.GetString("ELECTRONIC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electronic Document.
        /// </summary>
        internal static string ELECTRONIC_DOCUMENT {
            get {
                return ResourceManager.GetString("ELECTRONIC_DOCUMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electronic File.
        /// </summary>
        internal static string ELECTRONIC_FILE {
            get {
                return ResourceManager.GetString("ELECTRONIC_FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter the Electronic File name (with extension):.
        /// </summary>
        internal static string ELECTRONIC_FILE_PROMPT {
            get {
                return ResourceManager.GetString("ELECTRONIC_FILE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electronic File Search.
        /// </summary>
        internal static string ELECTRONIC_FILE_SEARCH {
            get {
                return ResourceManager.GetString("ELECTRONIC_FILE_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electronic File Size.
        /// </summary>
        internal static string ELECTRONIC_FILE_SIZE {
            get {
                return ResourceManager.GetString("ELECTRONIC_FILE_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Cutoff After.
        /// </summary>
        internal static string ELIGIBLE_CUTOFF_AFTER {
            get {
                return ResourceManager.GetString("ELIGIBLE_CUTOFF_AFTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Cutoff Before.
        /// </summary>
        internal static string ELIGIBLE_CUTOFF_BEFORE {
            get {
                return ResourceManager.GetString("ELIGIBLE_CUTOFF_BEFORE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Accession:.
        /// </summary>
        internal static string ELIGIBLE_FOR_ACCESSION {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_ACCESSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Accession {0} at {1} {2} by {3}.
        /// </summary>
        internal static string ELIGIBLE_FOR_ACCESSION_DATE_FORMATTER {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_ACCESSION_DATE_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Cutoff.
        /// </summary>
        internal static string ELIGIBLE_FOR_CUTOFF {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_CUTOFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Cutoff {0} (Most recently eligible {1} at {2} {3} by {4})..
        /// </summary>
        internal static string ELIGIBLE_FOR_CUTOFF_DATE_FORMATTER {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_CUTOFF_DATE_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Destruction.
        /// </summary>
        internal static string ELIGIBLE_FOR_DESTRUCTION {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_DESTRUCTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Destruction {0} at {1} {2} by {3}.
        /// </summary>
        internal static string ELIGIBLE_FOR_DESTRUCTION_DATE_FORMATTER {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_DESTRUCTION_DATE_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Disposition.
        /// </summary>
        internal static string ELIGIBLE_FOR_DISPOSITION {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_DISPOSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Disposition {0} (Most recently eligible {1} at {2} {3} by {4})..
        /// </summary>
        internal static string ELIGIBLE_FOR_DISPOSITION_DATE_FORMATTER {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_DISPOSITION_DATE_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Transfer {0} at {1} {2} by {3}.
        /// </summary>
        internal static string ELIGIBLE_FOR_TRANSFER_DATE_FORMATTER {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_TRANSFER_DATE_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible for Transfer to {0}.
        /// </summary>
        internal static string ELIGIBLE_FOR_TRANSFER_TO_FORMATTER {
            get {
                return ResourceManager.GetString("ELIGIBLE_FOR_TRANSFER_TO_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eligible from.
        /// </summary>
        internal static string ELIGIBLE_FROM {
            get {
                return ResourceManager.GetString("ELIGIBLE_FROM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ....
        /// </summary>
        internal static string ELLIPSE {
            get {
                return ResourceManager.GetString("ELLIPSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        internal static string EMAIL {
            get {
                return ResourceManager.GetString("EMAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Emailed Baskets.
        /// </summary>
        internal static string EMAIL_BASKET_TITLE {
            get {
                return ResourceManager.GetString("EMAIL_BASKET_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Body:.
        /// </summary>
        internal static string EMAIL_BODY {
            get {
                return ResourceManager.GetString("EMAIL_BODY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cc:.
        /// </summary>
        internal static string EMAIL_CC_LABEL {
            get {
                return ResourceManager.GetString("EMAIL_CC_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The email could not be sent..
        /// </summary>
        internal static string EMAIL_COULD_NOT_BE_SENT {
            get {
                return ResourceManager.GetString("EMAIL_COULD_NOT_BE_SENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document from Pages.
        /// </summary>
        internal static string EMAIL_DOCUMENT_FROM_PAGES {
            get {
                return ResourceManager.GetString("EMAIL_DOCUMENT_FROM_PAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Format:.
        /// </summary>
        internal static string EMAIL_FORMAT {
            get {
                return ResourceManager.GetString("EMAIL_FORMAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From:.
        /// </summary>
        internal static string EMAIL_FROM_LABEL {
            get {
                return ResourceManager.GetString("EMAIL_FROM_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email is larger than maximum allowed total email body and attachments size of {0} KB. Please add less or smaller files..
        /// </summary>
        internal static string EMAIL_LARGER_THAN_MAXIMUM_OF_X {
            get {
                return ResourceManager.GetString("EMAIL_LARGER_THAN_MAXIMUM_OF_X", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Entries Options.
        /// </summary>
        internal static string EMAIL_OPTIONS {
            get {
                return ResourceManager.GetString("EMAIL_OPTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email the selected document(s)?.
        /// </summary>
        internal static string EMAIL_PROMPT {
            get {
                return ResourceManager.GetString("EMAIL_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email, Subject, and To fields must be filled in..
        /// </summary>
        internal static string EMAIL_REQUIRED {
            get {
                return ResourceManager.GetString("EMAIL_REQUIRED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email being sent is too large. Maximum allowed size is {0} KB.
        ///If there are attachments, try sending the Email with attachment links instead..
        /// </summary>
        internal static string EMAIL_SIZE_ERROR_FORMATTER {
            get {
                return ResourceManager.GetString("EMAIL_SIZE_ERROR_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject:.
        /// </summary>
        internal static string EMAIL_SUBJECT {
            get {
                return ResourceManager.GetString("EMAIL_SUBJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email has been successfully sent..
        /// </summary>
        internal static string EMAIL_SUCCESSFULLY_SENT {
            get {
                return ResourceManager.GetString("EMAIL_SUCCESSFULLY_SENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To:.
        /// </summary>
        internal static string EMAIL_TO_LABEL {
            get {
                return ResourceManager.GetString("EMAIL_TO_LABEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email is larger than maximum allowed total email body and attachments size of {0} KB. Only a partial preview is being shown..
        /// </summary>
        internal static string EMAIL_TRUNCATED {
            get {
                return ResourceManager.GetString("EMAIL_TRUNCATED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This installation of Obnevio Web Access is not configured to allow sharing documents via email..
        /// </summary>
        internal static string EMAIL_UNAVAILABLE_FOR_INSTALLATION_ERROR {
            get {
                return ResourceManager.GetString("EMAIL_UNAVAILABLE_FOR_INSTALLATION_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Version.
        /// </summary>
        internal static string EMAIL_VERSION {
            get {
                return ResourceManager.GetString("EMAIL_VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Version Pages.
        /// </summary>
        internal static string EMAIL_VERSION_PAGES {
            get {
                return ResourceManager.GetString("EMAIL_VERSION_PAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Viewer.
        /// </summary>
        internal static string EMAIL_VIEWER {
            get {
                return ResourceManager.GetString("EMAIL_VIEWER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email&apos;s Body.
        /// </summary>
        internal static string EMAIL1 {
            get {
                return ResourceManager.GetString("EMAIL1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email&apos;s Attachment(s).
        /// </summary>
        internal static string EMAIL2 {
            get {
                return ResourceManager.GetString("EMAIL2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No repository with name {0} exists.
        /// </summary>
        internal static string EMBEDDABLE_REPOSITORY_NOT_FOUND_FORMATTER {
            get {
                return ResourceManager.GetString("EMBEDDABLE_REPOSITORY_NOT_FOUND_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email Message.
        /// </summary>
        internal static string EML_DESC {
            get {
                return ResourceManager.GetString("EML_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no further entries.
        /// </summary>
        internal static string EMPTY_ACE_HEADER {
            get {
                return ResourceManager.GetString("EMPTY_ACE_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document name cannot be empty..
        /// </summary>
        internal static string EMPTY_DOCUMENT_NAME_ERROR {
            get {
                return ResourceManager.GetString("EMPTY_DOCUMENT_NAME_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Destination is empty. Please enter an email destination..
        /// </summary>
        internal static string EMPTY_EMAIL_DESTINATION {
            get {
                return ResourceManager.GetString("EMPTY_EMAIL_DESTINATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sender&apos;s address is empty. Please enter your email address..
        /// </summary>
        internal static string EMPTY_EMAIL_SENDER_ADDRESS {
            get {
                return ResourceManager.GetString("EMPTY_EMAIL_SENDER_ADDRESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject is empty. Please enter a subject..
        /// </summary>
        internal static string EMPTY_EMAIL_SUBJECT {
            get {
                return ResourceManager.GetString("EMPTY_EMAIL_SUBJECT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder name cannot be empty..
        /// </summary>
        internal static string EMPTY_FOLDER_NAME_ERROR {
            get {
                return ResourceManager.GetString("EMPTY_FOLDER_NAME_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable....
        /// </summary>
        internal static string ENABLE {
            get {
                return ResourceManager.GetString("ENABLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Location Services.
        /// </summary>
        internal static string ENABLE_LOCATION_SERVICES {
            get {
                return ResourceManager.GetString("ENABLE_LOCATION_SERVICES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable RA Diagnostics Logging.
        /// </summary>
        internal static string ENABLE_RA_TRACING {
            get {
                return ResourceManager.GetString("ENABLE_RA_TRACING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable Script.
        /// </summary>
        internal static string ENABLE_SCRIPT {
            get {
                return ResourceManager.GetString("ENABLE_SCRIPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable SSL.
        /// </summary>
        internal static string ENABLE_SSL {
            get {
                return ResourceManager.GetString("ENABLE_SSL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to enable stemming? It cannot be disabled after the first document is created..
        /// </summary>
        internal static string ENABLE_STEMMING_MSG {
            get {
                return ResourceManager.GetString("ENABLE_STEMMING_MSG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versions will be created when properties changes are saved..
        /// </summary>
        internal static string ENABLE_VERSION_TRACKING_SAVE_CHANGES {
            get {
                return ResourceManager.GetString("ENABLE_VERSION_TRACKING_SAVE_CHANGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Versioning.
        /// </summary>
        internal static string ENABLE_VERSIONING {
            get {
                return ResourceManager.GetString("ENABLE_VERSIONING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable WA Diagnostics Logging.
        /// </summary>
        internal static string ENABLE_WA_TRACING {
            get {
                return ResourceManager.GetString("ENABLE_WA_TRACING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable WinHTTP Diagnostics Logging.
        /// </summary>
        internal static string ENABLE_WINHTTP_TRACING {
            get {
                return ResourceManager.GetString("ENABLE_WINHTTP_TRACING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable WOPI Co-Authoring.
        /// </summary>
        internal static string ENABLE_WOPI_CO_AUTHORING {
            get {
                return ResourceManager.GetString("ENABLE_WOPI_CO_AUTHORING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enable WOPI Co-Authoring for Office 365 Business.
        /// </summary>
        internal static string ENABLE_WOPI_CO_AUTHORING_OFFICE_365_BUSINESS {
            get {
                return ResourceManager.GetString("ENABLE_WOPI_CO_AUTHORING_OFFICE_365_BUSINESS", resourceCulture);
            }
        }

        internal static string ENABLE_WOPI_CO_AUTHORING_WARNING {
            get {
                return ResourceManager.GetString("ENABLE_WOPI_CO_AUTHORING_WARNING", resourceCulture);
            }
        }

        internal static string ENABLE_WOPI_CO_AUTHORING_WARNING_PROMPT {
            get {
                return ResourceManager.GetString("ENABLE_WOPI_CO_AUTHORING_WARNING_PROMPT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Encrypt.
        /// </summary>
        internal static string ENCRYPT {
            get {
                return ResourceManager.GetString("ENCRYPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ending Date.
        /// </summary>
        internal static string END_DATE {
            get {
                return ResourceManager.GetString("END_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ended.
        /// </summary>
        internal static string ENDED {
            get {
                return ResourceManager.GetString("ENDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ends with.
        /// </summary>
        internal static string ENDS_WITH {
            get {
                return ResourceManager.GetString("ENDS_WITH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enforce NSA Suite B Compliance.
        /// </summary>
        internal static string ENFORCE_NSA_SUITE_B_COMPLIANCE {
            get {
                return ResourceManager.GetString("ENFORCE_NSA_SUITE_B_COMPLIANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enhance.
        /// </summary>
        internal static string ENHANCE {
            get {
                return ResourceManager.GetString("ENHANCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Freeze reason:.
        /// </summary>
        internal static string ENTER_FREEZE_REASON {
            get {
                return ResourceManager.GetString("ENTER_FREEZE_REASON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Freeze reason.
        /// </summary>
        internal static string ENTER_FREEZE_REASON_SINGLE {
            get {
                return ResourceManager.GetString("ENTER_FREEZE_REASON_SINGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter a number between 1 and {0}..
        /// </summary>
        internal static string ENTER_NUMBER_BETWEEN_1_AND_N {
            get {
                return ResourceManager.GetString("ENTER_NUMBER_BETWEEN_1_AND_N", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the password:.
        /// </summary>
        internal static string ENTER_PASSWORD_PROMPT {
            get {
                return ResourceManager.GetString("ENTER_PASSWORD_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the password for the selected PDF file(s):..
        /// </summary>
        internal static string ENTER_PDF_PASSWORD_PROMPT {
            get {
                return ResourceManager.GetString("ENTER_PDF_PASSWORD_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter search keywords:.
        /// </summary>
        internal static string ENTER_SEARCH_KEYWORDS {
            get {
                return ResourceManager.GetString("ENTER_SEARCH_KEYWORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter search term:.
        /// </summary>
        internal static string ENTER_SEARCH_TERM {
            get {
                return ResourceManager.GetString("ENTER_SEARCH_TERM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The column profile name you entered already exists..
        /// </summary>
        internal static string ENTERED_COLUMN_PROFILE_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("ENTERED_COLUMN_PROFILE_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entire Document.
        /// </summary>
        internal static string ENTIRE_DOCUMENT {
            get {
                return ResourceManager.GetString("ENTIRE_DOCUMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entire Repository.
        /// </summary>
        internal static string ENTIRE_REPOSITORY {
            get {
                return ResourceManager.GetString("ENTIRE_REPOSITORY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entries.
        /// </summary>
        internal static string ENTRIES {
            get {
                return ResourceManager.GetString("ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some of the entries could not be restored, because they or one of their ancestors have been purged..
        /// </summary>
        internal static string ENTRIES_FAILED_TO_RESTORE_PURGE_RECYCLED_ANCESTOR {
            get {
                return ResourceManager.GetString("ENTRIES_FAILED_TO_RESTORE_PURGE_RECYCLED_ANCESTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to entries.
        /// </summary>
        internal static string ENTRIES_LOWERCASE {
            get {
                return ResourceManager.GetString("ENTRIES_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} entries have been sent to the Recycle Bin.
        /// </summary>
        internal static string ENTRIES_XYZ_RECYCLED {
            get {
                return ResourceManager.GetString("ENTRIES_XYZ_RECYCLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry.
        /// </summary>
        internal static string ENTRY {
            get {
                return ResourceManager.GetString("ENTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry being edited is locked for exclusive access..
        /// </summary>
        internal static string ENTRY_BEING_EDITED {
            get {
                return ResourceManager.GetString("ENTRY_BEING_EDITED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry cannot be NULL..
        /// </summary>
        internal static string ENTRY_CANNOT_BE_NULL {
            get {
                return ResourceManager.GetString("ENTRY_CANNOT_BE_NULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Contents.
        /// </summary>
        internal static string ENTRY_CONTENTS_HEADER {
            get {
                return ResourceManager.GetString("ENTRY_CONTENTS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry doesn&apos;t match rules of the entry&apos;s Electronic Document Management Rule Set..
        /// </summary>
        internal static string ENTRY_DOESNT_MATCH_RULES {
            get {
                return ResourceManager.GetString("ENTRY_DOESNT_MATCH_RULES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Effective Rights Report.
        /// </summary>
        internal static string ENTRY_EFFECTIVE_RIGHTS_REPORT {
            get {
                return ResourceManager.GetString("ENTRY_EFFECTIVE_RIGHTS_REPORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Report on a user&apos;s effective rights on the current folder and its children..
        /// </summary>
        internal static string ENTRY_EFFECTIVE_RIGHTS_REPORT_DESCRIPTION {
            get {
                return ResourceManager.GetString("ENTRY_EFFECTIVE_RIGHTS_REPORT_DESCRIPTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The entry (or one of its ancestors) could not be restored, because it or one of its ancestors has been purged..
        /// </summary>
        internal static string ENTRY_FAILED_TO_RESTORE_PURGE_RECYCLED_ANCESTOR {
            get {
                return ResourceManager.GetString("ENTRY_FAILED_TO_RESTORE_PURGE_RECYCLED_ANCESTOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Id.
        /// </summary>
        internal static string ENTRY_ID {
            get {
                return ResourceManager.GetString("ENTRY_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the Entry ID:.
        /// </summary>
        internal static string ENTRY_ID_PROMPT {
            get {
                return ResourceManager.GetString("ENTRY_ID_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry is locked for exclusive access..
        /// </summary>
        internal static string ENTRY_IS_LOCKED {
            get {
                return ResourceManager.GetString("ENTRY_IS_LOCKED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to entry.
        /// </summary>
        internal static string ENTRY_LOWERCASE {
            get {
                return ResourceManager.GetString("ENTRY_LOWERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Name.
        /// </summary>
        internal static string ENTRY_NAME {
            get {
                return ResourceManager.GetString("ENTRY_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified entry name starts or ends with a space. Are you sure you want to leave them in the new name?.
        /// </summary>
        internal static string ENTRY_NAME_CANNOT_BE_EMPTY {
            get {
                return ResourceManager.GetString("ENTRY_NAME_CANNOT_BE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter the new Entry Name:.
        /// </summary>
        internal static string ENTRY_NAME_PROMPT {
            get {
                return ResourceManager.GetString("ENTRY_NAME_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Name.
        /// </summary>
        internal static string ENTRY_NAME_TITLE {
            get {
                return ResourceManager.GetString("ENTRY_NAME_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The specified entry name starts or ends with a space. Please remove before proceeding..
        /// </summary>
        internal static string ENTRY_NAME_VALIDATOR {
            get {
                return ResourceManager.GetString("ENTRY_NAME_VALIDATOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Names.
        /// </summary>
        internal static string ENTRY_NAMES {
            get {
                return ResourceManager.GetString("ENTRY_NAMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The selected entry no longer exists in the repository..
        /// </summary>
        internal static string ENTRY_NOT_FOUND {
            get {
                return ResourceManager.GetString("ENTRY_NOT_FOUND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Paths.
        /// </summary>
        internal static string ENTRY_PATHS {
            get {
                return ResourceManager.GetString("ENTRY_PATHS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Picker.
        /// </summary>
        internal static string ENTRY_PICKER {
            get {
                return ResourceManager.GetString("ENTRY_PICKER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select at least one entry..
        /// </summary>
        internal static string ENTRY_PICKER_ERR_MSG_MULTIPLE {
            get {
                return ResourceManager.GetString("ENTRY_PICKER_ERR_MSG_MULTIPLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select an entry..
        /// </summary>
        internal static string ENTRY_PICKER_ERR_MSG_SINGLE {
            get {
                return ResourceManager.GetString("ENTRY_PICKER_ERR_MSG_SINGLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Properties.
        /// </summary>
        internal static string ENTRY_PROPERTIES {
            get {
                return ResourceManager.GetString("ENTRY_PROPERTIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Entry Effective Rights Report is disabled in the Web Access configuration..
        /// </summary>
        internal static string ENTRY_RIGHTS_REPORT_DISABLED_TOOLTIP {
            get {
                return ResourceManager.GetString("ENTRY_RIGHTS_REPORT_DISABLED_TOOLTIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry_Effective_Rights_Report.
        /// </summary>
        internal static string ENTRY_RIGHTS_REPORT_FILENAME {
            get {
                return ResourceManager.GetString("ENTRY_RIGHTS_REPORT_FILENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} ({1}).
        /// </summary>
        internal static string ENTRY_RIGHTS_REPORT_SUBTITLE_FORMATTER {
            get {
                return ResourceManager.GetString("ENTRY_RIGHTS_REPORT_SUBTITLE_FORMATTER", resourceCulture);
            }
        }
        
        internal static string ENTRY_RIGHTS_REPORT_TITLE_ADDENDUM_FORMATTER {
            get {
                return ResourceManager.GetString("ENTRY_RIGHTS_REPORT_TITLE_ADDENDUM_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effective rights for &apos;{0}&apos;.
        /// </summary>
        internal static string ENTRY_RIGHTS_REPORT_TITLE_FORMATTER {
            get {
                return ResourceManager.GetString("ENTRY_RIGHTS_REPORT_TITLE_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Entry Type.
        /// </summary>
        internal static string ENTRY_TYPE {
            get {
                return ResourceManager.GetString("ENTRY_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Document.
        /// </summary>
        internal static string ENTRY_TYPE_DOCUMENT {
            get {
                return ResourceManager.GetString("ENTRY_TYPE_DOCUMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Electronic Document.
        /// </summary>
        internal static string ENTRY_TYPE_EDOC {
            get {
                return ResourceManager.GetString("ENTRY_TYPE_EDOC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        internal static string ENTRY_TYPE_FOLDER {
            get {
                return ResourceManager.GetString("ENTRY_TYPE_FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full Entry.
        /// </summary>
        internal static string ENTRY_TYPE_FULLENTRY {
            get {
                return ResourceManager.GetString("ENTRY_TYPE_FULLENTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page.
        /// </summary>
        internal static string ENTRY_TYPE_PAGE {
            get {
                return ResourceManager.GetString("ENTRY_TYPE_PAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Series.
        /// </summary>
        internal static string ENTRY_TYPE_SERIES {
            get {
                return ResourceManager.GetString("ENTRY_TYPE_SERIES", resourceCulture);
            }
        }
    }
}
