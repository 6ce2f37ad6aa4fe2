/*
 * Plain data holders with public fields and no behaviour except PageInfoListingDatum.Length. They
 * describe listings: folder rows, entry and search listings that share the abstract ListingDatum
 * base (column metadata, text rows, sort choices), page ranges, and sticky note history.
 * ListingDatum is declared partial, and EntryListingDatum and SearchListingDatum each add only the
 * fields of their own listing kind.
 */
using System;
using System.Collections.Generic;

namespace Obnevio.WebAccess.Common
{
    [Serializable]
    public class FolderDatum
    {
        public string id;
        public string name;
        public string permission;
        public Int32 rfid;
        public Int32 flags;
        public bool disposed;
        public Int32 featureRights;
        public Int32 entryColor;
        public bool autoVerDocs;
        public string parentId;
    }

    public class FolderListingDatum
    {
        public bool connected;
        public Int32 count;
        public string path;
        public string dbname;
        public FolderDatum[] result;
    }

    [Serializable]
    public abstract partial class ListingDatum
    {
        public Int32 start;
        public Int32 count;
        public Int32 total;
        public Int32 listingid;
        public RequiredColumnIndices requiredColumnIndices;

        public string[] columnNames;
        public bool[] isNumeric;
        public Int32[] columnWidths;
        public Int32 nameColWidth;
        public string[] columnEncs;

        /// <summary>
        /// Rows of text, one string array per row; rawResult may hold the same rows before
        /// formatting.
        /// </summary>
        public string[][] result;
        public bool ColorByVolume;

        public bool DisableEdocIcons;
        public string[] permissions;

        public Dictionary<String, String[]> multiValuedCache;

        // Users selected columns to sort on
        public String[] sortColumns;
        public bool[] sortIsAsc;

        /// <summary>Per column, whether it shows a template field (a printed report formats its values as the field's type).</summary>
        public bool[] isField;
        /// <summary>The rows' values before formatting, as result has them as text; may be shorter than result.</summary>
        public object[][] rawResult;
    }

    [Serializable]
    public class EntryListingDatum : ListingDatum
    {
        public Int32 parentid;
        public Int32 id;
        public string fullpath;

        // provide simple flag to tell result may contain items in recyclebin
        public bool isRecyclebinItem;
    }

    [Serializable]
    public class SearchListingDatum : ListingDatum
    {
        public string searchhandle;

        public bool ShowContextHits;

        public Int32 hitcount;
        public Boolean IsComplete;
        public Boolean HasMoreFTSResults;
    }

    [Serializable]
    public class PageInfoDatum
    {
        public int pageID;
        public string imagePath;
        public int imageSize;
        public string textPath;
        public int textSize;
    }

    [Serializable]
    public class PageInfoListingDatum
    {
        public int StartPage;
        /// <summary>
        /// Defaults to -1 so that a new object, with StartPage 0, reports a Length of 0 rather than
        /// 1.
        /// </summary>
        public int EndPage = -1;
        public PageInfoDatum[] Results;

        /// <summary>
        /// Counts an inclusive page range: StartPage 3 and EndPage 7 give 7 - 3 + 1 = 5 pages.
        /// </summary>
        public int Length
        {
            get { return EndPage - StartPage + 1; }
        }
    }

    [Serializable]
    public class StickyNoteHistoryDatum
    {
        public string user;
        public string date;
        public string text;
    }

    [Serializable]
    public class SNHistoryListingDatum
    {
        public Int32 resultLength;
        public StickyNoteHistoryDatum[] result;
    }
}
