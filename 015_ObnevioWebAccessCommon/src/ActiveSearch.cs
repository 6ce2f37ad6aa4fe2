/*
 * Holds a session's active search result listing with its settings, id, sort columns, hit count,
 * digital signature flag, column names and ranked results, plus the serializable types for ranked
 * results. ActiveSearchListing disposes the old result listing when a new one is set, and again in
 * Clear. CurrentListingObject and Clear run under the repository's ActiveSearchListingLock; the
 * setters run without it. The state is written and read by hand through ISerializable, and callers
 * read it through the ActiveSearchListingObject snapshot.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// One entry of a ranked result set, marked Serializable so it can be stored with the listing
	/// state.
	/// </summary>
	[Serializable]
	public class RankedSearchResult
	{
		public int entryId;
		public EntryType entryType;
		public string entryName;
		public string extension;
	}

	/// <summary>
	/// Groups ranked entries under a search id; it is stored on the listing and handed back in each
	/// snapshot.
	/// </summary>
	[Serializable]
	public class RankedSearchResults
	{
		public Guid searchId;
		public List<RankedSearchResult> searchResults;
	}

	/// <summary>
	/// Snapshot built by CurrentListingObject; it shares references with the owner, and it does not
	/// include the column names.
	/// </summary>
	public class ActiveSearchListingObject
	{
		public SearchResultListing SearchListingObject;
		public SearchListingSettings SearchListingSettings;
		public int SearchListingID;
		public List<SortColumn2> SearchListingSortCols;
		public int SearchListingHitCount;
		public bool SearchListingHasDigSig;
		public RankedSearchResults SearchListingRankedResults;

		public ActiveSearchListingObject(SearchResultListing activeSearchListing, SearchListingSettings activeSearchListingSettings, int activeSearchListingID, List<SortColumn2> activeSearchListingSortCols, int activeSearchListingHitCount, bool activeSearchListingHasDigSig, RankedSearchResults activeSearchRankedResults)
		{
			SearchListingObject = activeSearchListing;
			SearchListingSettings = activeSearchListingSettings;
			SearchListingID = activeSearchListingID;
			SearchListingSortCols = activeSearchListingSortCols;
			SearchListingHitCount = activeSearchListingHitCount;
			SearchListingHasDigSig = activeSearchListingHasDigSig;
			SearchListingRankedResults = activeSearchRankedResults;
		}
	}

	[Serializable]
	public class ActiveSearchListing : ActiveListingBase, System.Runtime.Serialization.ISerializable
	{
		public WARepository m_repo;
		/// <summary>
		/// -1 marks no active search; Clear resets to it and zeroes the hit count.
		/// </summary>
		int m_SearchListingID = -1;
		List<SortColumn2> m_SearchListingSortCols = new List<SortColumn2>();
		SearchResultListing m_SearchListingObject;
		SearchListingSettings m_SearchListingParamsObject;
		int m_SearchListingHitCount;
		bool m_SearchListingHasDigSig;
		string[] m_SearchListingColumnNames;
		RankedSearchResults m_SearchListingRankedResults;

		public ActiveSearchListing(WARepository repo)
		{
			this.m_repo = repo;
		}

		/// <summary>
		/// Restores every field that GetObjectData writes; m_repo is not among them.
		/// </summary>
		protected ActiveSearchListing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			this.m_SearchListingObject = (SearchResultListing)info.GetValue("SearchListingObject", typeof(SearchResultListing));
			this.m_SearchListingParamsObject = (SearchListingSettings)info.GetValue("SearchListingParamsObject", typeof(SearchListingSettings));
			this.m_SearchListingID = (int)info.GetValue("SearchListingID", typeof(int));
			this.m_SearchListingSortCols = (List<SortColumn2>)info.GetValue("SearchListingSortCols", typeof(List<SortColumn2>));
			this.m_SearchListingHitCount = (int)info.GetValue("SearchListingHitCount", typeof(int));
			this.m_SearchListingHasDigSig = (bool)info.GetValue("SearchListingHasDigSig", typeof(bool));
			this.m_SearchListingColumnNames = (string[])info.GetValue("SearchListingColumnNames", typeof(string[]));
			this.m_SearchListingRankedResults = (RankedSearchResults)info.GetValue("SearchListingRankedResults", typeof(RankedSearchResults));
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("SearchListingObject", this.m_SearchListingObject);
			info.AddValue("SearchListingParamsObject", this.m_SearchListingParamsObject);
			info.AddValue("SearchListingID", this.m_SearchListingID);
			info.AddValue("SearchListingSortCols", this.m_SearchListingSortCols);
			info.AddValue("SearchListingHitCount", this.m_SearchListingHitCount);
			info.AddValue("SearchListingHasDigSig", this.m_SearchListingHasDigSig);
			info.AddValue("SearchListingColumnNames", this.m_SearchListingColumnNames);
			info.AddValue("SearchListingRankedResults", this.m_SearchListingRankedResults);
		}

		public ActiveSearchListingObject CurrentListingObject
		{
			get
			{
				using (new Web.Util.LockWrapper(m_repo.ActiveSearchListingLock))
				{
					return new ActiveSearchListingObject(m_SearchListingObject, m_SearchListingParamsObject, m_SearchListingID, m_SearchListingSortCols, m_SearchListingHitCount, m_SearchListingHasDigSig, m_SearchListingRankedResults);
				}
			}
		}

		public SearchResultListing SearchListingObject
		{
			set
			{
				// The replaced listing is disposed through DisposeListingObject, which skips it if
				// its session is no longer authenticated.
				DisposeListingObject(m_SearchListingObject);
				m_SearchListingObject = value;
			}
		}

		public SearchListingSettings SearchListingParamsObject
		{
			set
			{
				m_SearchListingParamsObject = value;
			}
		}

		public int SearchListingID
		{
			set
			{
				m_SearchListingID = value;
			}
		}

		public int SearchListingHitCount
		{
			set
			{
				m_SearchListingHitCount = value;
			}
		}

		public List<SortColumn2> ActiveSearchListingSortColumns
		{
			set
			{
				m_SearchListingSortCols = value;
			}
		}

		public bool SearchListingHasDigSig
		{
			set
			{
				m_SearchListingHasDigSig = value;
			}
		}

		public string[] SearchListingColumnNames
		{
			set
			{
				m_SearchListingColumnNames = value;
			}
		}

		public RankedSearchResults SearchListingRankedResults
		{
			set
			{
				m_SearchListingRankedResults = value;
			}
		}

		/// <summary>
		/// Disposes and nulls the result listing, and resets the id to -1 and the hit count to 0;
		/// settings, sort columns, signature flag, column names and ranked results are kept.
		/// </summary>
		public void Clear()
		{
			using (new Web.Util.LockWrapper(m_repo.ActiveSearchListingLock))
			{
				DisposeListingObject(m_SearchListingObject);
				this.m_SearchListingObject = null;
				SearchListingID = -1;
				SearchListingHitCount = 0;
			}
		}
	}
}
