using System.Linq;
using Contracts.WebAccess;
using Obnevio.RepositoryAccess;

namespace WebAccessServices.HttpHandlers
{
    public partial class EntryPickerService
    {
        /// <summary>
        /// The picker's rows of a folder (MakeEntry of each listing row): the entries that the
        /// filter lets through, folders first, each group by name.
        /// </summary>
        private static EntryPickerEntry[] GetContents(FolderInfo folder, EntryTypeFilter filter)
        {
            EntryListingSettings settings = new EntryListingSettings();
            settings.EntryFilter = filter;
            settings.GroupByEntryType = true;
            foreach (SystemColumn column in new[] { SystemColumn.EntryId, SystemColumn.Name, SystemColumn.RowEntryType, SystemColumn.EntryType,
                SystemColumn.IsPulledForDisposition, SystemColumn.PDFFlag, SystemColumn.RecordFolderDepth, SystemColumn.TemplateColor,
                SystemColumn.TemplateId, SystemColumn.TargetId })
            {
                settings.AddColumn(column);
            }
            settings.SetSortColumn(new ColumnSpecifier(SystemColumn.Name), SortDirection.Ascending);
            using (FolderListing listing = folder.OpenFolderListing(settings))
            {
                return listing.Select(MakeEntry).ToArray();
            }
        }
    }
}
