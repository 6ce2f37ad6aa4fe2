namespace Obnevio.WebAccess.App_Services
{
    /// <summary>
    /// Enum corresponding to AddinService.Entry_Flag
    /// </summary>
    public enum Entry_Flag
    {
        /// <summary>
        /// Values are distinct bits, with gaps at 4, 8 and 32, so they can be tested by mask; keep
        /// the numbers unchanged.
        /// </summary>
        ENTRY_FLAG_INDEXED = 1,
        ENTRY_FLAG_USE_OWN_FILTER = 2,
        ENTRY_FLAG_EDOC = 16,
        ENTRY_FLAG_RECFOLDER = 64,
        ENTRY_FLAG_RECSERIES = 128,
        ENTRY_FLAG_FOLDER = 256
    } // Entry_Flag
} // Obnevio.WebAccess.App_Services
