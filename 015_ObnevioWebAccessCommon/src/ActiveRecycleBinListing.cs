/*
 * Holds one recycle bin listing per owner and guards access to it with a numeric id. Each time a
 * different listing is stored, the old one is disposed and a process-wide counter issues a new id.
 * Callers must present that id to get the listing back. Clear takes the repository's lock,
 * disposes the listing and invalidates the id.
 */
using System;
using Obnevio.RepositoryAccess;
using System.Threading;
using System.Web;

namespace Obnevio.WebAccess.Common
{
	[Serializable]
	public class ActiveRecycleBinListing : ActiveListingBase, System.Runtime.Serialization.ISerializable
	{
		public WARepository m_repo;
		RecycleBinListing m_RecycleBinListingObject;
		/// <summary>
		/// Static and incremented with Interlocked, so ids are unique across all instances in the
		/// process; the first id issued is 1.
		/// </summary>
		static int listingIdCounter;
		int currentListingId = int.MinValue;

		public ActiveRecycleBinListing(WARepository repo)
		{
			this.m_repo = repo;
		}

		protected ActiveRecycleBinListing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			this.m_RecycleBinListingObject = (RecycleBinListing)info.GetValue("RecycleBinListingObject", typeof(RecycleBinListing));
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("RecycleBinListingObject", this.m_RecycleBinListingObject);
		}

		public RecycleBinListing GetCurrentRecycleBinListingObject(int listingId)
		{
			// A stale or unknown id, or any id after Clear, gets null.
			if (listingId == currentListingId)
				return m_RecycleBinListingObject;
			else
				return null;
		}

		public int SetRecycleBinListingObject(RecycleBinListing listing)
		{
			// Storing the same listing again keeps its id and does not dispose it.
			if (m_RecycleBinListingObject != listing)
			{
				DisposeObject(m_RecycleBinListingObject);
				m_RecycleBinListingObject = listing;
				currentListingId = Interlocked.Increment(ref listingIdCounter);
			}
			return currentListingId;
		}

		public void Clear()
		{
			using (new Web.Util.LockWrapper(m_repo.ActiveRecycleBinListingLock))
			{
				DisposeObject(m_RecycleBinListingObject);
				m_RecycleBinListingObject = null;
				currentListingId = int.MinValue;
			}
		}
	}
}
