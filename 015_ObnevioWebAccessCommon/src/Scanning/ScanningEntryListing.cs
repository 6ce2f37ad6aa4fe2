/*
 * Lists the folder-like children of a repository folder. Create opens the folder by id, asks for a
 * listing with name, flag, shortcut and has-children columns, and turns each row into a
 * ScanningEntryListing through CreateItem. CreateItem drops rows whose flag lacks bit 256. The
 * folder and listing COM objects are released in finally, even when a step throws.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LFSO91Lib;
namespace Obnevio.WebAccess.Common.Scanning
{
	public class ScanningEntryListing
	{
		private ScanningEntryListingFlags flags;
		private int entryId;
		private string name;
		public ScanningEntryListingFlags Flags
		{
			get
			{
				return this.flags;
			}
			set
			{
				this.flags = value;
			}
		}
		public int EntryId
		{
			get
			{
				return this.entryId;
			}
			set
			{
				this.entryId = value;
			}
		}
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
		/// <summary>
		/// Builds one item from row folderIndex, which counts from 1. It returns null when the flag
		/// column lacks bit 256, and the caller skips that row.
		/// </summary>
		public static ScanningEntryListing CreateItem(LFSO91Lib.LFEntryListing entryList, int folderIndex)
		{
			ScanningEntryListing scanningEntryListing = new ScanningEntryListing();
			Entry_Flag entry_Flag = (Entry_Flag)entryList.get_DatumByColType(folderIndex, (Column_Type) 7 );
            scanningEntryListing.Name = entryList.get_DatumByColTypeAsString(folderIndex, (Column_Type)38);
			scanningEntryListing.EntryId = (int)entryList.get_DatumByColType(folderIndex, (Column_Type)1);
			// Bit 128 takes priority over 64. Flags 448 (256|128|64) give RecordSeries, 320
			// (256|64) give RecordFolder, and 256 alone gives Folder.
			if (((int)entry_Flag & 256) == 256)
			{
                 if (((int)entry_Flag & 128) == 128)
				{
					scanningEntryListing.Flags |= ScanningEntryListingFlags.RecordSeries;
                }
                else if (((int)entry_Flag & 64) == 64)
				{
					scanningEntryListing.Flags |= ScanningEntryListingFlags.RecordFolder;
				}
				else
				{
					scanningEntryListing.Flags = ScanningEntryListingFlags.Folder;
				}
			}
			else
			{
				return null;
			}
			// Any non-DBNull value in column 6 marks the row as a shortcut.
			bool isShortcut = entryList.get_DatumByColType(folderIndex, (Column_Type)6) != System.DBNull.Value;
			if (isShortcut)
			{
				scanningEntryListing.Flags |= ScanningEntryListingFlags.Shortcut;
			}
			bool hasChildren = (bool)entryList.get_DatumByColType(folderIndex, (Column_Type)34);
			if (hasChildren)
			{
				scanningEntryListing.Flags |= ScanningEntryListingFlags.HasChildren;
			}
			return scanningEntryListing;
        }

        /// <summary>
        /// Returns the listed children of folder entryId. A COM error from any step propagates
        /// after both COM objects are released.
        /// </summary>
        public static List<ScanningEntryListing> Create(LFSO91Lib.LFDatabase repository, int entryId)
        {
            LFSO91Lib.LFFolder lFFolder = null;
            LFSO91Lib.LFEntryListing lFEntryListing = null;
            List<ScanningEntryListing> result;
            try
            {
                lFFolder = (LFSO91Lib.LFFolder)repository.GetEntryByID(entryId);
                var lFEntryListingParams = new LFSO91Lib.LFEntryListingParamsClass();
                // CreateItem reads these columns back by their column type.
                lFEntryListingParams.AddStandardColumn((LFSO91Lib.Column_Type)38);
                lFEntryListingParams.AddStandardColumn((LFSO91Lib.Column_Type)7);
                lFEntryListingParams.AddStandardColumn((LFSO91Lib.Column_Type)6);
                lFEntryListingParams.AddStandardColumn((LFSO91Lib.Column_Type)34);
                lFEntryListingParams.IncludeShortcuts = true;
                lFEntryListingParams.TocTypeFilter = (LFSO91Lib.Entry_Filter)2;
                lFEntryListing = lFFolder.GetEntryListing(lFEntryListingParams, 100);
                List<ScanningEntryListing> list = new List<ScanningEntryListing>();
                // Listing rows are numbered from 1 to RowCount inclusive.
                for (int i = 1; i <= lFEntryListing.RowCount; i++)
                {
                    ScanningEntryListing scanningEntryListing = ScanningEntryListing.CreateItem(lFEntryListing, i);
                    if (scanningEntryListing != null)
                    {
                        list.Add(scanningEntryListing);
                    }
                }
                result = list;
            }
            finally
            {
                if (lFFolder != null)
                {
                    Marshal.ReleaseComObject(lFFolder);
                }
                if (lFEntryListing != null)
                {
                    Marshal.ReleaseComObject(lFEntryListing);
                }
            }
            return result;
        }

		public ScanningEntryListing()
		{
		}
		public ScanningEntryListing(string name, int entryId, ScanningEntryListingFlags flags)
		{
			this.name = name;
			this.entryId = entryId;
			this.flags = flags;
		}
		public override string ToString()
		{
			return this.name;
		}
	}
}
