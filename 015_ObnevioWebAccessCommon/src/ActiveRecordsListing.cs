/*
 * Tracks the records search a session is showing: the search object, its result listing, settings,
 * subview, sort columns, hit count, column names and a current search id. The setters for the
 * search and the listing dispose the previous object only when a different instance replaces it.
 * CurrentListingObject and Clear run under the repository's ActiveRecordsListingLock; the setters
 * do not. The snapshot leaves out the column names, which only serialization writes, and the
 * current search id, which has its own getter.
 */
using System;
using System.Collections.Generic;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Snapshot built by CurrentListingObject; it shares references with the owner rather than
	/// copying them.
	/// </summary>
	public class ActiveRecordsListingObject
	{
		public Search RecordsListingSearchObject;
		public SearchResultListing RecordsListingObject;
		public SearchListingSettings RecordsListingSettings;
		public string RecordsListingSubview;
		public List<SortColumn2> RecordsListingSortCols;
		public int RecordsListingHitCount;
		public string RecordsListingCurrentSearchUuid;

		public ActiveRecordsListingObject(Search activeRecordsListingSearchObject, SearchResultListing activeRecordsListing, SearchListingSettings activeRecordsListingSettings,
			string activeRecordsListingSubview, List<SortColumn2> activeRecordsListingSortCols, int activeRecordsListingHitCount)
		{
			RecordsListingSearchObject = activeRecordsListingSearchObject;
			RecordsListingObject = activeRecordsListing;
			RecordsListingSettings = activeRecordsListingSettings;
			RecordsListingSubview = activeRecordsListingSubview;
			RecordsListingSortCols = activeRecordsListingSortCols;
			RecordsListingHitCount = activeRecordsListingHitCount;
		}
	}

	[Serializable]
	public class ActiveRecordsListing : ActiveListingBase, System.Runtime.Serialization.ISerializable
	{
		public WARepository m_repo;
		/// <summary>
		/// Starts empty and is reset to empty by Clear.
		/// </summary>
		string m_RecordsListingSubview = "";
		List<SortColumn2> m_RecordsListingSortCols = new List<SortColumn2>();
		Search m_RecordsListingSearchObject;
		SearchResultListing m_RecordsListingObject;
		SearchListingSettings m_RecordsListingParamsObject;
		int m_RecordsListingHitCount;
		string[] m_RecordsListingColumnNames;
		/// <summary>
		/// Empty until set; Clear keeps it and serialization includes it.
		/// </summary>
		string m_RecordsListingCurrentSearchUuid = "";

		public ActiveRecordsListing(WARepository repo)
		{
			this.m_repo = repo;
		}

		/// <summary>
		/// Restores all fields except m_repo, which GetObjectData does not write.
		/// </summary>
		protected ActiveRecordsListing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			this.m_RecordsListingSearchObject = (Search)info.GetValue("RecordsListingSearchObject", typeof(Search));
			this.m_RecordsListingObject = (SearchResultListing)info.GetValue("RecordsListingObject", typeof(SearchResultListing));
			this.m_RecordsListingParamsObject = (SearchListingSettings)info.GetValue("RecordsListingParamsObject", typeof(SearchListingSettings));
			this.m_RecordsListingSubview = (string)info.GetValue("RecordsListingSubview", typeof(string));
			this.m_RecordsListingSortCols = (List<SortColumn2>)info.GetValue("RecordsListingSortCols", typeof(List<SortColumn2>));
			this.m_RecordsListingHitCount = (int)info.GetValue("RecordsListingHitCount", typeof(int));
			this.m_RecordsListingColumnNames = (string[])info.GetValue("RecordsListingColumnNames", typeof(string[]));
			this.m_RecordsListingCurrentSearchUuid = (string)info.GetValue("RecordsListingCurrentSearchUuid", typeof(string));
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("RecordsListingSearchObject", this.m_RecordsListingSearchObject);
			info.AddValue("RecordsListingObject", this.m_RecordsListingObject);
			info.AddValue("RecordsListingParamsObject", this.m_RecordsListingParamsObject);
			info.AddValue("RecordsListingSubview", this.m_RecordsListingSubview);
			info.AddValue("RecordsListingSortCols", this.m_RecordsListingSortCols);
			info.AddValue("RecordsListingHitCount", this.m_RecordsListingHitCount);
			info.AddValue("RecordsListingColumnNames", this.m_RecordsListingColumnNames);
			info.AddValue("RecordsListingCurrentSearchUuid", this.m_RecordsListingCurrentSearchUuid);
		}

		public ActiveRecordsListingObject CurrentListingObject
		{
			get
			{
				using (Web.Util.LockWrapper listingLock = new Web.Util.LockWrapper(m_repo.ActiveRecordsListingLock))
				{
					return new ActiveRecordsListingObject(m_RecordsListingSearchObject, m_RecordsListingObject, m_RecordsListingParamsObject, m_RecordsListingSubview, m_RecordsListingSortCols, m_RecordsListingHitCount);
				}
			}
		}

		public SearchResultListing RecordsListingObject
		{
			set
			{
				// The reference check stops a reassignment of the same listing from disposing the
				// very object that is then stored.
				if (!ReferenceEquals(m_RecordsListingObject, value))
					DisposeListingObject(m_RecordsListingObject);
				m_RecordsListingObject = value;
			}
		}

		public Search RecordsListingSearchObject
		{
			set
			{
				// Same guard for the search object, which is disposed through the IDisposable
				// helper when it is replaced.
				if (!ReferenceEquals(m_RecordsListingSearchObject, value))
					DisposeObject(m_RecordsListingSearchObject);
				m_RecordsListingSearchObject = value;
			}
		}

		public SearchListingSettings RecordsListingParamsObject
		{
			set
			{
				m_RecordsListingParamsObject = value;
			}
		}

		public string RecordsListingSubview
		{
			set
			{
				m_RecordsListingSubview = value;
			}
		}

		public int RecordsListingHitCount
		{
			set
			{
				m_RecordsListingHitCount = value;
			}
		}

		public List<SortColumn2> RecordsListingSortColumns
		{
			set
			{
				m_RecordsListingSortCols = value;
			}
		}

		public string[] RecordsListingColumnNames
		{
			set
			{
				m_RecordsListingColumnNames = value;
			}
		}

		public string RecordsListingCurrentSearchUuid
		{
			get
			{
				return m_RecordsListingCurrentSearchUuid;
			}
			set
			{
				m_RecordsListingCurrentSearchUuid = value;
			}
		}

		/// <summary>
		/// Only the result listing is disposed and nulled; subview goes back to empty and hit count
		/// to 0, while the search object, settings, sort columns, column names and search id stay
		/// in place.
		/// </summary>
		public void Clear()
		{
			using (Web.Util.LockWrapper listingLock = new Web.Util.LockWrapper(m_repo.ActiveRecordsListingLock))
			{
				DisposeListingObject(m_RecordsListingObject);
				m_RecordsListingObject = null;
				RecordsListingSubview = "";
				RecordsListingHitCount = 0;
			}
		}

  }
}
