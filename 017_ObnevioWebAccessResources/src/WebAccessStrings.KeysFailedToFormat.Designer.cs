namespace Obnevio.WebAccess.Resources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal partial class WebAccessStrings {
        
        /// <summary>
        ///   Looks up a localized string similar to The following changes were applied to a copy of this entry before the operation failed: {0}.
        /// </summary>
        internal static string FAILED_TO_UNDO_ALL_COPY {
            get {
                return ResourceManager.GetString("FAILED_TO_UNDO_ALL_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following changes were applied to a copy of this entry before the operation failed: {0}. Some changes were partially applied: {1}.
        /// </summary>
        internal static string FAILED_TO_UNDO_SOME_COPY {
            get {
                return ResourceManager.GetString("FAILED_TO_UNDO_SOME_COPY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A copy of this entry was not kept, and there was no way to rollback the changes.
        /// </summary>
        internal static string FAILED_UNDO {
            get {
                return ResourceManager.GetString("FAILED_UNDO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure.
        /// </summary>
        internal static string FAILURE {
            get {
                return ResourceManager.GetString("FAILURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure in locating the LFS client in the registry and is unable to get the installation path for the LFS client.
        /// </summary>
        internal static string FAILURE_LOCATE_REPO {
            get {
                return ResourceManager.GetString("FAILURE_LOCATE_REPO", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure in retrieving Optical Watermarks.
        /// </summary>
        internal static string FAILURE_RETRIEVING_OPT_WATERMARKS {
            get {
                return ResourceManager.GetString("FAILURE_RETRIEVING_OPT_WATERMARKS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failure to auto login.
        /// </summary>
        internal static string FAILURE_TO_AUTOLOGIN {
            get {
                return ResourceManager.GetString("FAILURE_TO_AUTOLOGIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There was an error when trying to federate login.
        /// </summary>
        internal static string FAILURE_TO_FEDERATE {
            get {
                return ResourceManager.GetString("FAILURE_TO_FEDERATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FALSE.
        /// </summary>
        internal static string FALSE_UPPERCASE {
            get {
                return ResourceManager.GetString("FALSE_UPPERCASE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Favorite blueprint added.
        /// </summary>
        internal static string FAVORITE_BP {
            get {
                return ResourceManager.GetString("FAVORITE_BP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fax.
        /// </summary>
        internal static string FAX {
            get {
                return ResourceManager.GetString("FAX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Delete template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_DELETE_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_DELETE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Edit template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_EDIT_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_EDIT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Export template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_EXPORT_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_EXPORT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Import template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_IMPORT_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_IMPORT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Migrate template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_MIGRATE_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_MIGRATE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Move template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_MOVE_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_MOVE_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Print template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_PRINT_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_PRINT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Print / Export template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_PRINT_EXPORT_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_PRINT_EXPORT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Process template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_PROCESS_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_PROCESS_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Properties feature right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_PROPERTIES_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_PROPERTIES_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Scan template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_SCAN_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_SCAN_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Scan / Import template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_SCAN_IMPORT_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_SCAN_IMPORT_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Search template field right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_SEARCH_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_SEARCH_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Run the Watermark feature right against the selected entries, including folders and sub-folders..
        /// </summary>
        internal static string FEATURE_RIGHT_WATERMARK_DESC {
            get {
                return ResourceManager.GetString("FEATURE_RIGHT_WATERMARK_DESC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Rights.
        /// </summary>
        internal static string FEATURE_RIGHTS {
            get {
                return ResourceManager.GetString("FEATURE_RIGHTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Features.
        /// </summary>
        internal static string FEATURES {
            get {
                return ResourceManager.GetString("FEATURES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to February.
        /// </summary>
        internal static string FEBRUARY {
            get {
                return ResourceManager.GetString("FEBRUARY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field.
        /// </summary>
        internal static string FIELD {
            get {
                return ResourceManager.GetString("FIELD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The entry&apos;s metadata appears to have been modified since the last save or refresh. Closing the entry now might result in a loss of metadata edits that were not saved to the LFS repository.
        /// </summary>
        internal static string FIELD_CONFLICT_ENTRY_VALUES_ERROR {
            get {
                return ResourceManager.GetString("FIELD_CONFLICT_ENTRY_VALUES_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Copied.
        /// </summary>
        internal static string FIELD_COPIED {
            get {
                return ResourceManager.GetString("FIELD_COPIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Display.
        /// </summary>
        internal static string FIELD_DISPLAY {
            get {
                return ResourceManager.GetString("FIELD_DISPLAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;b&gt;Effective Right Template Name:&lt;/b&gt;.
        /// </summary>
        internal static string FIELD_EFFECTIVE_RIGHTS_FOR {
            get {
                return ResourceManager.GetString("FIELD_EFFECTIVE_RIGHTS_FOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Name.
        /// </summary>
        internal static string FIELD_NAME {
            get {
                return ResourceManager.GetString("FIELD_NAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field is not a valid Date.
        /// </summary>
        internal static string FIELD_NOT_DATE {
            get {
                return ResourceManager.GetString("FIELD_NOT_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field {field-name} is not a valid Date. Expecting date format to be in MM/dd/yyyy.
        /// </summary>
        internal static string FIELD_NOT_DATE_DOJO_FORMATTER {
            get {
                return ResourceManager.GetString("FIELD_NOT_DATE_DOJO_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field is not a valid Date/Time.
        /// </summary>
        internal static string FIELD_NOT_DATETIME {
            get {
                return ResourceManager.GetString("FIELD_NOT_DATETIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following field values are not formatted in their new display format and will be permanently changed when you save.
        /// </summary>
        internal static string FIELD_NOT_FORMATTED_WARNING {
            get {
                return ResourceManager.GetString("FIELD_NOT_FORMATTED_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field is not a valid Time.
        /// </summary>
        internal static string FIELD_NOT_TIME {
            get {
                return ResourceManager.GetString("FIELD_NOT_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change Security.
        /// </summary>
        internal static string FIELD_RIGHTS_CHANGE_SECURITY {
            get {
                return ResourceManager.GetString("FIELD_RIGHTS_CHANGE_SECURITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create Entries.
        /// </summary>
        internal static string FIELD_RIGHTS_CREATE {
            get {
                return ResourceManager.GetString("FIELD_RIGHTS_CREATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete Entries.
        /// </summary>
        internal static string FIELD_RIGHTS_DELETE {
            get {
                return ResourceManager.GetString("FIELD_RIGHTS_DELETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Edit Entries.
        /// </summary>
        internal static string FIELD_RIGHTS_EDIT {
            get {
                return ResourceManager.GetString("FIELD_RIGHTS_EDIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Definition.
        /// </summary>
        internal static string FIELD_RIGHTS_MODIFY_DEFINITION {
            get {
                return ResourceManager.GetString("FIELD_RIGHTS_MODIFY_DEFINITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View Field Values.
        /// </summary>
        internal static string FIELD_RIGHTS_READ {
            get {
                return ResourceManager.GetString("FIELD_RIGHTS_READ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Read Security.
        /// </summary>
        internal static string FIELD_RIGHTS_READ_SECURITY {
            get {
                return ResourceManager.GetString("FIELD_RIGHTS_READ_SECURITY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Saved.
        /// </summary>
        internal static string FIELD_SAVED {
            get {
                return ResourceManager.GetString("FIELD_SAVED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Templates can only be drag &amp; dropped inside the list of template fields.
        /// </summary>
        internal static string FIELD_TEMPLATE_SEARCH {
            get {
                return ResourceManager.GetString("FIELD_TEMPLATE_SEARCH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field Token.
        /// </summary>
        internal static string FIELD_TOKEN {
            get {
                return ResourceManager.GetString("FIELD_TOKEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blob.
        /// </summary>
        internal static string FIELD_TYPE_BLOB {
            get {
                return ResourceManager.GetString("FIELD_TYPE_BLOB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date.
        /// </summary>
        internal static string FIELD_TYPE_DATE {
            get {
                return ResourceManager.GetString("FIELD_TYPE_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Date/Time.
        /// </summary>
        internal static string FIELD_TYPE_DATETIME {
            get {
                return ResourceManager.GetString("FIELD_TYPE_DATETIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        internal static string FIELD_TYPE_LIST {
            get {
                return ResourceManager.GetString("FIELD_TYPE_LIST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Long.
        /// </summary>
        internal static string FIELD_TYPE_LONG {
            get {
                return ResourceManager.GetString("FIELD_TYPE_LONG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number.
        /// </summary>
        internal static string FIELD_TYPE_NUMBER {
            get {
                return ResourceManager.GetString("FIELD_TYPE_NUMBER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Short.
        /// </summary>
        internal static string FIELD_TYPE_SHORT {
            get {
                return ResourceManager.GetString("FIELD_TYPE_SHORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to String.
        /// </summary>
        internal static string FIELD_TYPE_STRING {
            get {
                return ResourceManager.GetString("FIELD_TYPE_STRING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        internal static string FIELD_TYPE_TIME {
            get {
                return ResourceManager.GetString("FIELD_TYPE_TIME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Field ({field-name}) values cannot have more than {number-of-chars} chars.
        /// </summary>
        internal static string FIELD_VALUE_TOO_LONG_FORMATTER {
            get {
                return ResourceManager.GetString("FIELD_VALUE_TOO_LONG_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields.
        /// </summary>
        internal static string FIELDS {
            get {
                return ResourceManager.GetString("FIELDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields being merged.
        /// </summary>
        internal static string FIELDS_BEING_MERGED {
            get {
                return ResourceManager.GetString("FIELDS_BEING_MERGED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expand Fields.
        /// </summary>
        internal static string FIELDS_EXPAND {
            get {
                return ResourceManager.GetString("FIELDS_EXPAND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fields not assigned to any template.
        /// </summary>
        internal static string FIELDS_NOT_ASSIGNED_TO_ANY_TEMPLATE {
            get {
                return ResourceManager.GetString("FIELDS_NOT_ASSIGNED_TO_ANY_TEMPLATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List of Fields to Edit.
        /// </summary>
        internal static string FIELDS_PROMPT {
            get {
                return ResourceManager.GetString("FIELDS_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FIELDS.
        /// </summary>
        internal static string FIELDS_SECTION {
            get {
                return ResourceManager.GetString("FIELDS_SECTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        internal static string FILE {
            get {
                return ResourceManager.GetString("FILE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Browser.
        /// </summary>
        internal static string FILE_BROWSER_DISPLAY {
            get {
                return ResourceManager.GetString("FILE_BROWSER_DISPLAY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Conversion.
        /// </summary>
        internal static string FILE_CONVERSION {
            get {
                return ResourceManager.GetString("FILE_CONVERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Deleted.
        /// </summary>
        internal static string FILE_DELETED {
            get {
                return ResourceManager.GetString("FILE_DELETED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Format Options.
        /// </summary>
        internal static string FILE_FORMAT_OPTIONS {
            get {
                return ResourceManager.GetString("FILE_FORMAT_OPTIONS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to file name.
        /// </summary>
        internal static string FILE_NAME_PLACEHOLDER {
            get {
                return ResourceManager.GetString("FILE_NAME_PLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Name.
        /// </summary>
        internal static string FILE_NAME_PROMPT {
            get {
                return ResourceManager.GetString("FILE_NAME_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File not found.
        /// </summary>
        internal static string FILE_NOT_FOUND_ERROR {
            get {
                return ResourceManager.GetString("FILE_NOT_FOUND_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Path.
        /// </summary>
        internal static string FILE_PATH {
            get {
                return ResourceManager.GetString("FILE_PATH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File.
        /// </summary>
        internal static string FILE_PROMPT {
            get {
                return ResourceManager.GetString("FILE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your API key.
        /// </summary>
        internal static string FILE_SHARE_API_KEY {
            get {
                return ResourceManager.GetString("FILE_SHARE_API_KEY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to API key is not valid. Please sign in again.
        /// </summary>
        internal static string FILE_SHARE_API_KEY_INVALID {
            get {
                return ResourceManager.GetString("FILE_SHARE_API_KEY_INVALID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;link&apos;}Error: {&apos;error&apos;}.
        /// </summary>
        internal static string FILE_SHARE_EXCEPTION_FORMATTER {
            get {
                return ResourceManager.GetString("FILE_SHARE_EXCEPTION_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Size.
        /// </summary>
        internal static string FILE_SIZE {
            get {
                return ResourceManager.GetString("FILE_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Statistics.
        /// </summary>
        internal static string FILE_STATS {
            get {
                return ResourceManager.GetString("FILE_STATS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Type.
        /// </summary>
        internal static string FILE_TYPE_PROMPT {
            get {
                return ResourceManager.GetString("FILE_TYPE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Upload.
        /// </summary>
        internal static string FILE_UPLOAD {
            get {
                return ResourceManager.GetString("FILE_UPLOAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File Uploaded.
        /// </summary>
        internal static string FILE_UPLOADED {
            get {
                return ResourceManager.GetString("FILE_UPLOADED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to file-type-export-option-with-images-and-edoc,Export as PDF with images and electronic documents and annotations as separate files.
        /// </summary>
        internal static string FILE_WITH_IMAGE_AND_EDOC_CHOICE_DESCRIPTION_ROW {
            get {
                return ResourceManager.GetString("FILE_WITH_IMAGE_AND_EDOC_CHOICE_DESCRIPTION_ROW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only the following characters are allowed: $^_-+{}`&apos;!(){}.~/.
        /// </summary>
        internal static string FILENAME_TOKEN_SEPARATOR_PROMPT {
            get {
                return ResourceManager.GetString("FILENAME_TOKEN_SEPARATOR_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Files.
        /// </summary>
        internal static string FILES {
            get {
                return ResourceManager.GetString("FILES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;bold&apos;}{&apos;files&apos;} file{&apos;plural&apos;} are ready to send.
        /// </summary>
        internal static string FILES_ARE_READY_TO_SEND {
            get {
                return ResourceManager.GetString("FILES_ARE_READY_TO_SEND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}: {1}.
        /// </summary>
        internal static string FILES_TO_IMPORT_PROMPT {
            get {
                return ResourceManager.GetString("FILES_TO_IMPORT_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filing Date.
        /// </summary>
        internal static string FILING_DATE {
            get {
                return ResourceManager.GetString("FILING_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill Color.
        /// </summary>
        internal static string FILL_COLOR {
            get {
                return ResourceManager.GetString("FILL_COLOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter.
        /// </summary>
        internal static string FILTER {
            get {
                return ResourceManager.GetString("FILTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is True.
        /// </summary>
        internal static string FILTER_BOOLEAN_IS_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_BOOLEAN_IS_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Columns By.
        /// </summary>
        internal static string FILTER_COLUMNS_BY_PROMPT {
            get {
                return ResourceManager.GetString("FILTER_COLUMNS_BY_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Columns By.
        /// </summary>
        internal static string FILTER_COLUMNS_TITLE {
            get {
                return ResourceManager.GetString("FILTER_COLUMNS_TITLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Compare Type.
        /// </summary>
        internal static string FILTER_COMPARE_TYPE {
            get {
                return ResourceManager.GetString("FILTER_COMPARE_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} contains &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_CONTAINS_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_CONTAINS_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is after &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_DATE_AFTER_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_DATE_AFTER_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is before &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_DATE_BEFORE_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_DATE_BEFORE_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is between &apos;{&apos;filter_value1&apos;}&apos; and &apos;{&apos;filter_value2&apos;}&apos;.
        /// </summary>
        internal static string FILTER_DATE_BETWEEN_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_DATE_BETWEEN_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Empty State.
        /// </summary>
        internal static string FILTER_EMPTY_STATE {
            get {
                return ResourceManager.GetString("FILTER_EMPTY_STATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Expression.
        /// </summary>
        internal static string FILTER_EXPRESSION_PROMPT {
            get {
                return ResourceManager.GetString("FILTER_EXPRESSION_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;list_name&apos;} has tag(s) &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_HAS_TAG_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_HAS_TAG_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_LISTVALUE_IS_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_LISTVALUE_IS_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Name already exists. Please choose another Filter name.
        /// </summary>
        internal static string FILTER_NAME_ALREADY_EXISTS {
            get {
                return ResourceManager.GetString("FILTER_NAME_ALREADY_EXISTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is between &apos;{&apos;filter_value1&apos;}&apos; and &apos;{&apos;filter_value2&apos;}&apos;.
        /// </summary>
        internal static string FILTER_NUMBER_BETWEEN_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_NUMBER_BETWEEN_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is less than &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_NUMBER_LESS_THAN_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_NUMBER_LESS_THAN_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is more than &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_NUMBER_MORE_THAN_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_NUMBER_MORE_THAN_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is on &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_ON_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_ON_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter Saved Successfully.
        /// </summary>
        internal static string FILTER_SAVED_SUCCESSFULLY {
            get {
                return ResourceManager.GetString("FILTER_SAVED_SUCCESSFULLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {&apos;column_name&apos;} is &apos;{&apos;filter_value1&apos;}&apos;.
        /// </summary>
        internal static string FILTER_USER_IS_FORMATTER {
            get {
                return ResourceManager.GetString("FILTER_USER_IS_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value 1.
        /// </summary>
        internal static string FILTER_VALUE_1 {
            get {
                return ResourceManager.GetString("FILTER_VALUE_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value 2.
        /// </summary>
        internal static string FILTER_VALUE_2 {
            get {
                return ResourceManager.GetString("FILTER_VALUE_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters.
        /// </summary>
        internal static string FILTERS {
            get {
                return ResourceManager.GetString("FILTERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final Disposition.
        /// </summary>
        internal static string FINAL_DISPOSITION {
            get {
                return ResourceManager.GetString("FINAL_DISPOSITION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final Disposition Eligibility Date.
        /// </summary>
        internal static string FINAL_DISPOSITION_ELIGIBILITY_DATE {
            get {
                return ResourceManager.GetString("FINAL_DISPOSITION_ELIGIBILITY_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final Disposition Location.
        /// </summary>
        internal static string FINAL_DISPOSITION_LOCATION {
            get {
                return ResourceManager.GetString("FINAL_DISPOSITION_LOCATION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final Disposition Type.
        /// </summary>
        internal static string FINAL_DISPOSITION_TYPE {
            get {
                return ResourceManager.GetString("FINAL_DISPOSITION_TYPE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Final Event Date.
        /// </summary>
        internal static string FINAL_EVENT_DATE {
            get {
                return ResourceManager.GetString("FINAL_EVENT_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find.
        /// </summary>
        internal static string FIND {
            get {
                return ResourceManager.GetString("FIND", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find All Frozen Entries / Remove Hold.
        /// </summary>
        internal static string FIND_ALL_FROZEN_ENTRIES {
            get {
                return ResourceManager.GetString("FIND_ALL_FROZEN_ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find By Comment.
        /// </summary>
        internal static string FIND_BY_COMMENT {
            get {
                return ResourceManager.GetString("FIND_BY_COMMENT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find By Date.
        /// </summary>
        internal static string FIND_BY_DATE {
            get {
                return ResourceManager.GetString("FIND_BY_DATE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find By Not Signer.
        /// </summary>
        internal static string FIND_BY_NOT_SIGNER {
            get {
                return ResourceManager.GetString("FIND_BY_NOT_SIGNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find By Signer.
        /// </summary>
        internal static string FIND_BY_SIGNER {
            get {
                return ResourceManager.GetString("FIND_BY_SIGNER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find By Singing Reason.
        /// </summary>
        internal static string FIND_BY_SINGING_REASON {
            get {
                return ResourceManager.GetString("FIND_BY_SINGING_REASON", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find By Volumes.
        /// </summary>
        internal static string FIND_BY_VOLUMES {
            get {
                return ResourceManager.GetString("FIND_BY_VOLUMES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Entries.
        /// </summary>
        internal static string FIND_ENTRIES {
            get {
                return ResourceManager.GetString("FIND_ENTRIES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Entries With.
        /// </summary>
        internal static string FIND_ENTRIES_WITH {
            get {
                return ResourceManager.GetString("FIND_ENTRIES_WITH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Entries With These Selected Cutoff Instructions.
        /// </summary>
        internal static string FIND_ENTRIES_WITH_THE_FOLLOWING_CUTOFF_INSTRUCTION_PROMPT {
            get {
                return ResourceManager.GetString("FIND_ENTRIES_WITH_THE_FOLLOWING_CUTOFF_INSTRUCTION_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Retention Schedules.
        /// </summary>
        internal static string FIND_ENTRIES_WITH_THE_FOLLOWING_RETENTION_SCHEDULES_PROMPT {
            get {
                return ResourceManager.GetString("FIND_ENTRIES_WITH_THE_FOLLOWING_RETENTION_SCHEDULES_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Entries With These Review Characteristics.
        /// </summary>
        internal static string FIND_ENTRIES_WITH_THE_FOLLOWING_REVIEW_CYCLE {
            get {
                return ResourceManager.GetString("FIND_ENTRIES_WITH_THE_FOLLOWING_REVIEW_CYCLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Frozen Records.
        /// </summary>
        internal static string FIND_FROZEN_RECORDS {
            get {
                return ResourceManager.GetString("FIND_FROZEN_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find NARA Records.
        /// </summary>
        internal static string FIND_NARA_RECORDS {
            get {
                return ResourceManager.GetString("FIND_NARA_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Non NARA Records.
        /// </summary>
        internal static string FIND_NON_NARA_RECORDS {
            get {
                return ResourceManager.GetString("FIND_NON_NARA_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Non-Permanent Records.
        /// </summary>
        internal static string FIND_NON_PERMANENT_RECORDS {
            get {
                return ResourceManager.GetString("FIND_NON_PERMANENT_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Non Vital Records.
        /// </summary>
        internal static string FIND_NON_VITAL_RECORDS {
            get {
                return ResourceManager.GetString("FIND_NON_VITAL_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Partial Matches.
        /// </summary>
        internal static string FIND_PARTIAL_MATCHES {
            get {
                return ResourceManager.GetString("FIND_PARTIAL_MATCHES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Permanent Records.
        /// </summary>
        internal static string FIND_PERMANENT_RECORDS {
            get {
                return ResourceManager.GetString("FIND_PERMANENT_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Records That.
        /// </summary>
        internal static string FIND_RECORDS_THAT {
            get {
                return ResourceManager.GetString("FIND_RECORDS_THAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Records That Are Not Frozen.
        /// </summary>
        internal static string FIND_RECORDS_THAT_ARE_NOT_FROZEN {
            get {
                return ResourceManager.GetString("FIND_RECORDS_THAT_ARE_NOT_FROZEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Records That Are.
        /// </summary>
        internal static string FIND_RECORDS_THAT_ARE_PROMPT {
            get {
                return ResourceManager.GetString("FIND_RECORDS_THAT_ARE_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Records That Have One Or More Of The Selected Events.
        /// </summary>
        internal static string FIND_RECORDS_THAT_HAVE_ONE_OR_MORE_OF_THE_SELECTED_EVENTS {
            get {
                return ResourceManager.GetString("FIND_RECORDS_THAT_HAVE_ONE_OR_MORE_OF_THE_SELECTED_EVENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find URL.
        /// </summary>
        internal static string FIND_URL {
            get {
                return ResourceManager.GetString("FIND_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find Vital Records.
        /// </summary>
        internal static string FIND_VITAL_RECORDS {
            get {
                return ResourceManager.GetString("FIND_VITAL_RECORDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Finding Signed Documents.
        /// </summary>
        internal static string FINDING_SIGNED_DOCUMENTS {
            get {
                return ResourceManager.GetString("FINDING_SIGNED_DOCUMENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to First Page.
        /// </summary>
        internal static string FIRST_PAGE {
            get {
                return ResourceManager.GetString("FIRST_PAGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit Height.
        /// </summary>
        internal static string FIT_HEIGHT {
            get {
                return ResourceManager.GetString("FIT_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to Height.
        /// </summary>
        internal static string FIT_TO_HEIGHT {
            get {
                return ResourceManager.GetString("FIT_TO_HEIGHT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to Width.
        /// </summary>
        internal static string FIT_TO_WIDTH {
            get {
                return ResourceManager.GetString("FIT_TO_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit to Window.
        /// </summary>
        internal static string FIT_TO_WINDOW {
            get {
                return ResourceManager.GetString("FIT_TO_WINDOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit Width.
        /// </summary>
        internal static string FIT_WIDTH {
            get {
                return ResourceManager.GetString("FIT_WIDTH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fit Window.
        /// </summary>
        internal static string FIT_WINDOW {
            get {
                return ResourceManager.GetString("FIT_WINDOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Flags: &apos;{&apos;flags&apos;}&apos;.
        /// </summary>
        internal static string FLAGS_PROMPT_X_FORMATTER {
            get {
                return ResourceManager.GetString("FLAGS_PROMPT_X_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Focus Style.
        /// </summary>
        internal static string FOCUS_STYLE {
            get {
                return ResourceManager.GetString("FOCUS_STYLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        internal static string FOLDER {
            get {
                return ResourceManager.GetString("FOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Navigator.
        /// </summary>
        internal static string FOLDER_BROWSER {
            get {
                return ResourceManager.GetString("FOLDER_BROWSER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Navigator Context Menu.
        /// </summary>
        internal static string FOLDER_BROWSER_CONTEXT_MENU {
            get {
                return ResourceManager.GetString("FOLDER_BROWSER_CONTEXT_MENU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Navigator Shortcuts.
        /// </summary>
        internal static string FOLDER_BROWSER_SHORTCUTS {
            get {
                return ResourceManager.GetString("FOLDER_BROWSER_SHORTCUTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Page Navigator Toolbar.
        /// </summary>
        internal static string FOLDER_BROWSER_TOOLBAR {
            get {
                return ResourceManager.GetString("FOLDER_BROWSER_TOOLBAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no pages in this folder.
        /// </summary>
        internal static string FOLDER_CONTAINS_NO_PAGES {
            get {
                return ResourceManager.GetString("FOLDER_CONTAINS_NO_PAGES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Contents.
        /// </summary>
        internal static string FOLDER_CONTENTS {
            get {
                return ResourceManager.GetString("FOLDER_CONTENTS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter text to filter your folders.
        /// </summary>
        internal static string FOLDER_FILTER_PLACEHOLDER {
            get {
                return ResourceManager.GetString("FOLDER_FILTER_PLACEHOLDER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder ID.
        /// </summary>
        internal static string FOLDER_ID {
            get {
                return ResourceManager.GetString("FOLDER_ID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Name.
        /// </summary>
        internal static string FOLDER_NAME_PROMPT {
            get {
                return ResourceManager.GetString("FOLDER_NAME_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Operations.
        /// </summary>
        internal static string FOLDER_OPERATIONS_HEADER {
            get {
                return ResourceManager.GetString("FOLDER_OPERATIONS_HEADER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Pane.
        /// </summary>
        internal static string FOLDER_PANE {
            get {
                return ResourceManager.GetString("FOLDER_PANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Path.
        /// </summary>
        internal static string FOLDER_PATH_PROMPT {
            get {
                return ResourceManager.GetString("FOLDER_PATH_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder.
        /// </summary>
        internal static string FOLDER_PROMPT {
            get {
                return ResourceManager.GetString("FOLDER_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Refresh Folder.
        /// </summary>
        internal static string FOLDER_REFRESH {
            get {
                return ResourceManager.GetString("FOLDER_REFRESH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Tree.
        /// </summary>
        internal static string FOLDER_TREE {
            get {
                return ResourceManager.GetString("FOLDER_TREE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Load More Folders.
        /// </summary>
        internal static string FOLDER_TREE_LOAD_MORE_FOLDERS {
            get {
                return ResourceManager.GetString("FOLDER_TREE_LOAD_MORE_FOLDERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Only the first {0} folders will be loaded.
        /// </summary>
        internal static string FOLDER_TREE_MAX_FOLDER_WARNING {
            get {
                return ResourceManager.GetString("FOLDER_TREE_MAX_FOLDER_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folder Tree Pane.
        /// </summary>
        internal static string FOLDER_TREE_PANE {
            get {
                return ResourceManager.GetString("FOLDER_TREE_PANE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folders.
        /// </summary>
        internal static string FOLDERS {
            get {
                return ResourceManager.GetString("FOLDERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to FOLDERS.
        /// </summary>
        internal static string FOLDERS_ALLCAPS {
            get {
                return ResourceManager.GetString("FOLDERS_ALLCAPS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folders only in {&apos;foldername&apos;}.
        /// </summary>
        internal static string FOLDERS_FORMATTER {
            get {
                return ResourceManager.GetString("FOLDERS_FORMATTER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folders Only.
        /// </summary>
        internal static string FOLDERS_ONLY {
            get {
                return ResourceManager.GetString("FOLDERS_ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Folders in &apos;{&apos;path&apos;}&apos;.
        /// </summary>
        internal static string FOLDERS_PROMPT {
            get {
                return ResourceManager.GetString("FOLDERS_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The following files will not be imported into the folder: &apos;{&apos;folder&apos;}&apos;.
        /// </summary>
        internal static string FOLLOWING_FILES_NOT_SUPPORTED {
            get {
                return ResourceManager.GetString("FOLLOWING_FILES_NOT_SUPPORTED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font Height &apos;{&apos;height&apos;}&apos;.
        /// </summary>
        internal static string FONT_HEIGHT_PROMPT {
            get {
                return ResourceManager.GetString("FONT_HEIGHT_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font &apos;{&apos;font&apos;}&apos;.
        /// </summary>
        internal static string FONT_PROMPT {
            get {
                return ResourceManager.GetString("FONT_PROMPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Font Size.
        /// </summary>
        internal static string FONT_SIZE {
            get {
                return ResourceManager.GetString("FONT_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For Office 365.
        /// </summary>
        internal static string FOR_OFFICE_365 {
            get {
                return ResourceManager.GetString("FOR_OFFICE_365", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For PDF files.
        /// </summary>
        internal static string FOR_PDF_FILES {
            get {
                return ResourceManager.GetString("FOR_PDF_FILES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to For The Entry.
        /// </summary>
        internal static string FOR_THE_ENTRY {
            get {
                return ResourceManager.GetString("FOR_THE_ENTRY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Format.
        /// </summary>
        internal static string FORMAT {
            get {
                return ResourceManager.GetString("FORMAT", resourceCulture);
            }
        }
    }
}
