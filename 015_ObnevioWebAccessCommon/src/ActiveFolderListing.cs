/*
 * Holds the folder listing a session is viewing, along with its folder, filter search, id, sort
 * columns, modification time and column metadata, and disposes the disposable parts.
 * ActiveListingBase supplies the disposal helpers that the active listing classes inherit.
 * ActiveFolderListing disposes the old listing or search when a setter replaces it, and again in
 * Clear. Readers take a snapshot through CurrentListingObject under the repository's
 * ActiveFolderListingLock, which Clear also holds; the setters take no lock. Unsubscribe stops
 * folder change notifications for the stored folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.FileShare.DataObjects;
using Obnevio.WebAccess.Common.Util;
using System.Web;
using System.Security.Policy;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Snapshot built by CurrentListingObject; it shares the owner's references, so a listing
	/// disposed by a later setter call or by Clear is also disposed as seen from here.
	/// </summary>
	public class ActiveFolderListingObject
	{
		public EntryListingBase FolderListingObject;
		public FolderInfo Folder;
		public int FolderListingID;
		public List<SortColumn2> FolderListingSortCols;
		public DateTime FolderListingLastModified;
		public string[] FolderListingColumnNames;
		public bool[] FolderListingIsNumeric;
		public bool[] FolderListingIsField;

		public ActiveFolderListingObject(EntryListingBase activeListing, FolderInfo folder, Search filterSearch, int activeListingID, List<SortColumn2> activeListingSortCols, DateTime activeListingLastModified, string[] activeListingColumnNames, bool[] activeListingIsNumeric, bool[] activeListingIsField)
		{
			FolderListingObject = activeListing;
			Folder = folder;
			FolderListingID = activeListingID;
			FolderListingSortCols = activeListingSortCols;
			FolderListingLastModified = activeListingLastModified;
			FolderListingColumnNames = activeListingColumnNames;
			FolderListingIsNumeric = activeListingIsNumeric;
			FolderListingIsField = activeListingIsField;
		}
	}

	/// <summary>
	/// Base for the active listing classes; both helpers catch every exception raised during
	/// cleanup so that none reaches the caller.
	/// </summary>
	public class ActiveListingBase
	{
		public void DisposeListingObject(EntryListingBase theListing)
		{
			if (theListing != null)
			{
				try
				{
					// A listing whose session is no longer authenticated is left undisposed, and a
					// NotConnectedException from either the check or Dispose is ignored.
					if (theListing.Session.IsAuthenticated)
						theListing.Dispose();
				}
				catch (NotConnectedException) { }
				catch (Exception e)
				{
					Logger.LogInformationalException(e);
				}
			}
		}

		/// <summary>
		/// Null is ignored. NotConnectedException is swallowed and other exceptions are logged, so
		/// callers can dispose the old value before assigning a new one without a try block.
		/// </summary>
		public static void DisposeObject(IDisposable theObj)
		{
			if (theObj != null)
			{
				try
				{
					theObj.Dispose();
				}
				catch (NotConnectedException) { }
				catch (Exception e)
				{
					Logger.LogInformationalException(e);
				}
			}
		}
	}

	[Serializable]
	public class ActiveFolderListing : ActiveListingBase, System.Runtime.Serialization.ISerializable
	{
		/// <summary>
		/// -1 marks no active listing; Clear resets to it.
		/// </summary>
		int m_FolderListingID = -1;
		List<SortColumn2> m_FolderListingSortCols = new List<SortColumn2>();
		/// <summary>
		/// Zero ticks, equal to DateTime.MinValue, until a listing's modification time is set.
		/// </summary>
		DateTime m_FolderListingLastModified = new DateTime(0);
		EntryListingBase m_FolderListingObject;
		FolderInfo m_Folder;
		Search m_FilterSearch;
		string[] m_FolderListingColumnNames;
		bool[] m_FolderListingIsNumeric;
		bool[] m_FolderListingIsField;
		public WARepository m_repo;

		public ActiveFolderListing(WARepository repo)
		{
			this.m_repo = repo;
		}

		/// <summary>
		/// Reads back every field that GetObjectData writes; m_repo is not among them.
		/// </summary>
		protected ActiveFolderListing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			this.m_FolderListingObject = (EntryListingBase)info.GetValue("FolderListingObject", typeof(EntryListingBase));
			this.m_Folder = (FolderInfo)info.GetValue("Folder", typeof(FolderInfo));
			this.m_FilterSearch = (Search)info.GetValue("FilterSearch", typeof(Search));
			this.m_FolderListingID = (int)info.GetValue("FolderListingID", typeof(int));
			this.m_FolderListingSortCols = (List<SortColumn2>)info.GetValue("FolderListingSortCols", typeof(List<SortColumn2>));
			this.m_FolderListingLastModified = (DateTime)info.GetValue("FolderListingLastModified", typeof(DateTime));
			this.m_FolderListingColumnNames = (string[])info.GetValue("FolderListingColumnNames", typeof(string[]));
			this.m_FolderListingIsNumeric = (bool[])info.GetValue("FolderListingIsNumeric", typeof(bool[]));
			this.m_FolderListingIsField = (bool[])info.GetValue("FolderListingIsField", typeof(bool[]));
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("FolderListingObject", this.m_FolderListingObject);
			info.AddValue("Folder", this.m_Folder);
			info.AddValue("FilterSearch", this.m_FilterSearch);
			info.AddValue("FolderListingID", this.m_FolderListingID);
			info.AddValue("FolderListingSortCols", this.m_FolderListingSortCols);
			info.AddValue("FolderListingLastModified", this.m_FolderListingLastModified);
			info.AddValue("FolderListingColumnNames", this.m_FolderListingColumnNames);
			info.AddValue("FolderListingIsNumeric", this.m_FolderListingIsNumeric);
			info.AddValue("FolderListingIsField", this.m_FolderListingIsField);
		}

		public ActiveFolderListingObject CurrentListingObject
		{
			get
			{
				using (new LockWrapper(m_repo.ActiveFolderListingLock))
				{
					return new ActiveFolderListingObject(m_FolderListingObject, m_Folder, m_FilterSearch, m_FolderListingID, m_FolderListingSortCols, m_FolderListingLastModified, m_FolderListingColumnNames, m_FolderListingIsNumeric, m_FolderListingIsField);
				}
			}
		}

		/// <summary>
		/// Negatives count as 0, so -1 yields 1 and 7 yields 8.
		/// </summary>
		public int GetNextActiveListingId(int lastActiveListingId)
		{
			return Math.Max(lastActiveListingId, 0) + 1;
		}

		/// <summary>
		/// Disposes the listing being replaced before storing the new one, so the old listing's
		/// resources are released as soon as it is swapped out.
		/// </summary>
		public EntryListingBase FolderListingObject
		{
			set
			{
				DisposeListingObject(m_FolderListingObject);
				m_FolderListingObject = value;
			}
		}

		public FolderInfo Folder
		{
			set
			{
				m_Folder = value;
			}
		}

		/// <summary>
		/// Follows the same replace-and-dispose rule as FolderListingObject, using the general
		/// IDisposable helper.
		/// </summary>
		public Search FilterSearch
		{
			set
			{
				DisposeObject(m_FilterSearch);
				m_FilterSearch = value;
			}
		}

		public int FolderListingID
		{
			set
			{
				m_FolderListingID = value;
			}
		}

		public List<SortColumn2> ActiveListingSortColumns
		{
			set
			{
				m_FolderListingSortCols = value;
			}
		}

		public DateTime FolderListingLastModified
		{
			set
			{
				m_FolderListingLastModified = value;
			}
		}

		public string[] FolderListingColumnNames
		{
			set
			{
				m_FolderListingColumnNames = value;
			}
		}

		public bool[] FolderListingIsNumeric
		{
			set
			{
				m_FolderListingIsNumeric = value;
			}
		}

		public bool[] FolderListingIsField
		{
			set
			{
				m_FolderListingIsField = value;
			}
		}

		/// <summary>
		/// Disposes the listing and filter search before nulling them, and drops the folder; sort
		/// columns, modification time and column metadata are kept.
		/// </summary>
		public void Clear()
		{
			using (new LockWrapper(m_repo.ActiveFolderListingLock))
			{
				DisposeListingObject(m_FolderListingObject);
				DisposeObject(m_FilterSearch);
				this.m_FolderListingObject = null;
				m_FilterSearch = null;
				m_Folder = null;
				FolderListingID = -1;
			}
		}

		/// <summary>
		/// Unsubscribes to changes on http endpoint 
		/// </summary>
		internal void Unsubscribe(WARepository repo)
		{
			// Does nothing when no folder is stored or the repository has no notifier; errors are
			// logged at debug level and swallowed, so a failed unsubscribe never reaches the
			// caller.
			if(m_Folder != null && repo.FolderChangeNotifier != null)
			{
				try
				{
					// Uses the repository passed in rather than m_repo, keyed by that repository's
					// web storage session id.
					repo.FolderChangeNotifier.UnsubscribeToFolderChanges(repo.WebStorage.SessionID, m_Folder);
				}
				catch(Exception e)
				{
					Logger.LogDebugException(e);
				}
			}

		}
	}
}
