// Stand-in for the repository client SDK: kinds of entry.
namespace Obnevio.RepositoryAccess
{
    public enum EntryType
    {
        Folder = 0,
        FOLDER = Folder,
        ENTRY_TYPE_FOLDER = Folder,
        Document = 1,
        DOCUMENT = Document,
        ENTRY_TYPE_DOCUMENT = Document,
        File = Document,
        Shortcut = 2,
        SHORTCUT = Shortcut,
        ENTRY_TYPE_SHORTCUT = Shortcut,
        RecordSeries = 3,
        Record = RecordSeries,
        RECORD_SERIES = RecordSeries,
        ENTRY_TYPE_SERIES = RecordSeries,
        /// <summary>A folder the server makes up (the store keeps none).</summary>
        VirtualFolder = 4,
        Series = RecordSeries,
        folder = Folder,
        document = Document,
        // the names the check-in dialog uses
        fdlDocument = Document,
        fdlShortcut = Shortcut,
    }
}
