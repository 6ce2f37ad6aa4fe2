namespace Obnevio.WebAccess.Common
{
    public partial class ExportStatus
    {
        /// <summary>The name of the entry a report job is at, as the progress dialog shows it.</summary>
        public string CurrentItemName = string.Empty;
        /// <summary>The path of the entry a report job is at.</summary>
        public string CurrentItemPath = string.Empty;
    }
}
