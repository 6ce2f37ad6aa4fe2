/*
 * Bundles a search result listing with its listing parameters, an integer ID, column count,
 * increment, the column positions of hit count and ranking, required column indices, a hit total,
 * sort columns and a digital-signature flag. The constructor copies every argument into a public,
 * writable field without checks, so callers must keep the column indices consistent with the
 * column count themselves.
 */
using System.Collections.Generic;
using Obnevio.WebAccess.Common.UserSettings;

namespace Obnevio.WebAccess.Common.Util
{
  public class ActiveSearchListingObject
  {
    public LFSO91Lib.LFSearchResultListing ActiveSearchListing;
    public LFSO91Lib.LFSearchListingParams ActiveSearchListingParams;
    public int ActiveSearchListingID;
    public int ActiveSearchListingNumCols;
    public int ActiveSearchIncrement;
    public int ActiveSearchHitCountIndex;
    public int ActiveSearchRankingIndex;
    public RequiredColumnIndices ActiveSearchListingIndices;
    public int ActiveSearchListingHits;
    /// <summary>
    /// The sort column list is kept by reference, so adding to or removing from it elsewhere
    /// changes what this object holds.
    /// </summary>
    public List<SortColumn> ActiveSearchListingSortCols;
    public bool ActiveSearchListingHasDigSig;

    /// <summary>
    /// Reference arguments, including both listing handles, are stored as given, and null is
    /// accepted for any of them.
    /// </summary>
    public ActiveSearchListingObject(LFSO91Lib.LFSearchResultListing activeSearchListing, LFSO91Lib.LFSearchListingParams activeSearchListingParams,
      int activeSearchListingID, int activeSearchListingNumCols, int activeSearchIncrement,
      int activeSearchHitCountIndex, int activeSearchRankingIndex, RequiredColumnIndices activeSearchListingIndices,
      int activeSearchListingHits, List<SortColumn> activeSearchListingSortCols, bool activeSearchListingHasDigSig)
    {
      this.ActiveSearchListing = activeSearchListing;
      this.ActiveSearchListingParams = activeSearchListingParams;
      this.ActiveSearchListingID = activeSearchListingID;
      this.ActiveSearchListingNumCols = activeSearchListingNumCols;
      this.ActiveSearchIncrement = activeSearchIncrement;
      this.ActiveSearchHitCountIndex = activeSearchHitCountIndex;
      this.ActiveSearchRankingIndex = activeSearchRankingIndex;
      this.ActiveSearchListingIndices = activeSearchListingIndices;
      this.ActiveSearchListingHits = activeSearchListingHits;
      this.ActiveSearchListingSortCols = activeSearchListingSortCols;
      this.ActiveSearchListingHasDigSig = activeSearchListingHasDigSig;
    }
  }
}
