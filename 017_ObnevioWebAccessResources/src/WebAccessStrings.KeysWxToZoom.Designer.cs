namespace Obnevio.WebAccess.Resources {
    internal partial class WebAccessStrings {
        internal static string WX_TEST_TILING_FAIL_FORMATTER {
            get {
                return ResourceManager.GetString("WX_TEST_TILING_FAIL_FORMATTER", resourceCulture);
            }
        }
        internal static string X_ANNOTATIONS_ADDED_FORMATTER {
            get {
                return ResourceManager.GetString("X_ANNOTATIONS_ADDED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_ANNOTATIONS_CHANGED_FORMATTER {
            get {
                return ResourceManager.GetString("X_ANNOTATIONS_CHANGED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_ANNOTATIONS_DELETED_FORMATTER {
            get {
                return ResourceManager.GetString("X_ANNOTATIONS_DELETED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_BYTES_OF_DATA_FORMATTER {
            get {
                return ResourceManager.GetString("X_BYTES_OF_DATA_FORMATTER", resourceCulture);
            }
        }
        internal static string X_COUNT_PROMPT_Y_FORMATTER {
            get {
                return ResourceManager.GetString("X_COUNT_PROMPT_Y_FORMATTER", resourceCulture);
            }
        }
        internal static string X_DOCUMENTS_SIGNED_FORMATTER {
            get {
                return ResourceManager.GetString("X_DOCUMENTS_SIGNED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_ENTRIES_FAILED_TO_PURGE {
            get {
                return ResourceManager.GetString("X_ENTRIES_FAILED_TO_PURGE", resourceCulture);
            }
        }
        internal static string X_ENTRIES_FAILED_TO_RESTORE {
            get {
                return ResourceManager.GetString("X_ENTRIES_FAILED_TO_RESTORE", resourceCulture);
            }
        }
        internal static string X_ENTRIES_FORMATTER {
            get {
                return ResourceManager.GetString("X_ENTRIES_FORMATTER", resourceCulture);
            }
        }
        internal static string X_ENTRIES_SELECTED_FORMATTER {
            get {
                return ResourceManager.GetString("X_ENTRIES_SELECTED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_ENTRY_FAILED_TO_PURGE {
            get {
                return ResourceManager.GetString("X_ENTRY_FAILED_TO_PURGE", resourceCulture);
            }
        }
        internal static string X_ENTRY_FAILED_TO_RESTORE {
            get {
                return ResourceManager.GetString("X_ENTRY_FAILED_TO_RESTORE", resourceCulture);
            }
        }
        internal static string X_ERRORS_FORMATTER {
            get {
                return ResourceManager.GetString("X_ERRORS_FORMATTER", resourceCulture);
            }
        }
        internal static string X_FIELDS_ADDED_FORMATTER {
            get {
                return ResourceManager.GetString("X_FIELDS_ADDED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_FIELDS_CHANGED_FORMATTER {
            get {
                return ResourceManager.GetString("X_FIELDS_CHANGED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_FIELDS_DELETED_FORMATTER {
            get {
                return ResourceManager.GetString("X_FIELDS_DELETED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_FILES_FORMATTER {
            get {
                return ResourceManager.GetString("X_FILES_FORMATTER", resourceCulture);
            }
        }
        internal static string X_FILES_SELECTED_FORMATTER {
            get {
                return ResourceManager.GetString("X_FILES_SELECTED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_FOLDERS_Y_DOCUMENTS {
            get {
                return ResourceManager.GetString("X_FOLDERS_Y_DOCUMENTS", resourceCulture);
            }
        }
        internal static string X_MONTHS_FORMATTER {
            get {
                return ResourceManager.GetString("X_MONTHS_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGE_FAILED_TO_RESTORE {
            get {
                return ResourceManager.GetString("X_PAGE_FAILED_TO_RESTORE", resourceCulture);
            }
        }
        internal static string X_PAGES_ADDED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_ADDED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_DELETED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_DELETED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_FAILED_TO_RESTORE {
            get {
                return ResourceManager.GetString("X_PAGES_FAILED_TO_RESTORE", resourceCulture);
            }
        }
        internal static string X_PAGES_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_SELECTED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_SELECTED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_WITH_ANNOTATIONS_ADDED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_WITH_ANNOTATIONS_ADDED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_WITH_ANNOTATIONS_CHANGED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_WITH_ANNOTATIONS_CHANGED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_WITH_ANNOTATIONS_DELETED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_WITH_ANNOTATIONS_DELETED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_WITH_IMAGE_CHANGED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_WITH_IMAGE_CHANGED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_PAGES_WITH_TEXT_CHANGED_FORMATTER {
            get {
                return ResourceManager.GetString("X_PAGES_WITH_TEXT_CHANGED_FORMATTER", resourceCulture);
            }
        }
        internal static string X_VERSIONS_SELECTED_FORMATTER {
            get {
                return ResourceManager.GetString("X_VERSIONS_SELECTED_FORMATTER", resourceCulture);
            }
        }
        internal static string Y_FOR_YEAR {
            get {
                return ResourceManager.GetString("Y_FOR_YEAR", resourceCulture);
            }
        }
        internal static string Y_FOR_YEAR_m_FOR_MONTH {
            get {
                return ResourceManager.GetString("Y_FOR_YEAR_m_FOR_MONTH", resourceCulture);
            }
        }
        internal static string YEAR {
            get {
                return ResourceManager.GetString("YEAR", resourceCulture);
            }
        }
        internal static string YEAR_PLURAL {
            get {
                return ResourceManager.GetString("YEAR_PLURAL", resourceCulture);
            }
        }
        internal static string YEAR_SINGULAR {
            get {
                return ResourceManager.GetString("YEAR_SINGULAR", resourceCulture);
            }
        }
        internal static string YEARS {
            get {
                return ResourceManager.GetString("YEARS", resourceCulture);
            }
        }
        internal static string YEARS_LOWERCASE {
            get {
                return ResourceManager.GetString("YEARS_LOWERCASE", resourceCulture);
            }
        }
        internal static string YEARS_MONTHS_FORMATTER {
            get {
                return ResourceManager.GetString("YEARS_MONTHS_FORMATTER", resourceCulture);
            }
        }
        internal static string YELLOW {
            get {
                return ResourceManager.GetString("YELLOW", resourceCulture);
            }
        }
        internal static string YES {
            get {
                return ResourceManager.GetString("YES", resourceCulture);
            }
        }
        internal static string YES_UPPERCASE {
            get {
                return ResourceManager.GetString("YES_UPPERCASE", resourceCulture);
            }
        }
        internal static string YESTERDAY {
            get {
                return ResourceManager.GetString("YESTERDAY", resourceCulture);
            }
        }
        internal static string YOU_MUST_CHOOSE_A_FILE_TO_UPLOAD_ERROR {
            get {
                return ResourceManager.GetString("YOU_MUST_CHOOSE_A_FILE_TO_UPLOAD_ERROR", resourceCulture);
            }
        }
        internal static string YOUR_BROWSER_CANT_HANDLE_THIS_SCRIPT {
            get {
                return ResourceManager.GetString("YOUR_BROWSER_CANT_HANDLE_THIS_SCRIPT", resourceCulture);
            }
        }
        internal static string YOUR_LICENSE_HAS_EXPIRED {
            get {
                return ResourceManager.GetString("YOUR_LICENSE_HAS_EXPIRED", resourceCulture);
            }
        }
        internal static string YOUR_LOCATION {
            get {
                return ResourceManager.GetString("YOUR_LOCATION", resourceCulture);
            }
        }
        internal static string YOUR_PASSWORD_WILL_EXPIRE_IN_X_DAYS_WARNING_FORMATTER {
            get {
                return ResourceManager.GetString("YOUR_PASSWORD_WILL_EXPIRE_IN_X_DAYS_WARNING_FORMATTER", resourceCulture);
            }
        }
        internal static string ZERO_LENGTH_SEARCH_ERROR {
            get {
                return ResourceManager.GetString("ZERO_LENGTH_SEARCH_ERROR", resourceCulture);
            }
        }
        internal static string ZIP {
            get {
                return ResourceManager.GetString("ZIP", resourceCulture);
            }
        }
        internal static string ZOOM {
            get {
                return ResourceManager.GetString("ZOOM", resourceCulture);
            }
        }
        internal static string ZOOM_IN {
            get {
                return ResourceManager.GetString("ZOOM_IN", resourceCulture);
            }
        }
        internal static string ZOOM_LEVEL {
            get {
                return ResourceManager.GetString("ZOOM_LEVEL", resourceCulture);
            }
        }
        internal static string ZOOM_OUT {
            get {
                return ResourceManager.GetString("ZOOM_OUT", resourceCulture);
            }
        }
        internal static string ZOOM_TOOL {
            get {
                return ResourceManager.GetString("ZOOM_TOOL", resourceCulture);
            }
        }
    }
}
