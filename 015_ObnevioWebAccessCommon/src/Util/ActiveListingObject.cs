/*
 * Holds one entry listing together with its column count, required column indices, last-modified
 * time, per-column name, encoding and numeric-flag arrays, and a recycle bin listing. The
 * constructor stores every argument unchanged, and all fields stay public and writable, so any
 * holder can replace a part later.
 */
using System;

namespace Obnevio.WebAccess.Common.Util
{
  public class ActiveListingObject
  {
    public LFSO91Lib.LFEntryListing ActiveListing;
    public int ActiveListingID;
    public int ActiveListingNumCols;
    public RequiredColumnIndices ActiveListingIndices;
    public DateTime ActiveListingLastModified;
    public string[] ActiveListingColumnNames;
    public string[] ActiveListingColumnEncodings;
    public bool[] ActiveListingIsNumeric;
    public LFSO91Lib.LFRecycleBinListing ActiveRecycleBinListing;

    /// <summary>
    /// Arrays, the listings and the indices object are stored by reference, not copied, so later
    /// changes the caller makes to them show through this object.
    /// </summary>
    public ActiveListingObject(LFSO91Lib.LFEntryListing activeListing, int activeListingID, int activeListingNumCols, RequiredColumnIndices activeListingIndices, DateTime activeListingLastModified
      , string[] activeListingColumnNames, string[] activeListingColumnEncodings, bool[] activeListingIsNumeric, LFSO91Lib.LFRecycleBinListing activeRecycleBinListing)
    {
      this.ActiveListing = activeListing;
      this.ActiveListingID = activeListingID;
      this.ActiveListingNumCols = activeListingNumCols;
      this.ActiveListingIndices = activeListingIndices;
      this.ActiveListingLastModified = activeListingLastModified;
      this.ActiveListingColumnNames = activeListingColumnNames;
      this.ActiveListingColumnEncodings = activeListingColumnEncodings;
      this.ActiveListingIsNumeric = activeListingIsNumeric;
      this.ActiveRecycleBinListing = activeRecycleBinListing;
    }
  }
}
