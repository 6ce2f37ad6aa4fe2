/*
 * Keeps a session's current file share listing with its id and sort columns, and hands out
 * snapshots of them. The state is stored through write-only setters. CurrentListingObject and
 * Clear take the repository's ActiveFileShareListingLock; the setters do not. The class serializes
 * itself by hand through ISerializable, and callers read the state from the
 * ActiveFileShareListingObject copy.
 */
using Obnevio.WebAccess.Common.FileShare.DataObjects;
using System;
using System.Collections.Generic;
using Web.Util;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Snapshot returned by CurrentListingObject; its fields point at the same list instances the
	/// owner holds, so later changes made inside those lists show through.
	/// </summary>
	public class ActiveFileShareListingObject
	{
		public List<FileShareInfo> FileShareListingObject;
		public int FileShareListingID;
		public List<SortColumn2> FileShareListingSortCols;

		public ActiveFileShareListingObject(List<FileShareInfo> fileShareListingObject, int fileShareListingId, List<SortColumn2> fileShareListingSortCols)
		{
			FileShareListingObject = fileShareListingObject;
			FileShareListingID = fileShareListingId;
			FileShareListingSortCols = fileShareListingSortCols;
		}
	}
	[Serializable]
	public class ActiveFileShareListing : ActiveListingBase, System.Runtime.Serialization.ISerializable
	{
		public WARepository m_repo;
		/// <summary>
		/// -1 means no listing is active; Clear restores it.
		/// </summary>
		private int m_FileShareListingID = -1;
		private List<SortColumn2> m_FileShareListingSortCols = new List<SortColumn2>();
		private List<FileShareInfo> m_FileShareListingObject;

		public ActiveFileShareListing(WARepository repo)
		{
			m_repo = repo;
		}

		/// <summary>
		/// Restores only the listing, the id and the sort columns; the repository reference is not
		/// serialized, so m_repo stays null here.
		/// </summary>
		protected ActiveFileShareListing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			m_FileShareListingObject = (List<FileShareInfo>)info.GetValue("FileShareListingObject", typeof(List<FileShareInfo>));
			m_FileShareListingID = (int)info.GetValue("FileShareListingID", typeof(int));
			m_FileShareListingSortCols = (List<SortColumn2>)info.GetValue("FileShareListingSortCols", typeof(List<SortColumn2>));
		}

		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			info.AddValue("FileShareListingObject", m_FileShareListingObject);
			info.AddValue("FileShareListingID", m_FileShareListingID);
			info.AddValue("FileShareListingSortCols", m_FileShareListingSortCols);
		}

		public ActiveFileShareListingObject CurrentListingObject
		{
			get
			{
				using (new LockWrapper(m_repo.ActiveFileShareListingLock))
				{
					return new ActiveFileShareListingObject(m_FileShareListingObject, m_FileShareListingID, m_FileShareListingSortCols);
				}
			}
		}

		/// <summary>
		/// Negative ids count as 0, so -1 gives 1 and 5 gives 6; the instance's own state is not
		/// used.
		/// </summary>
		public int GetNextActiveListingId(int lastActiveListingId)
		{
			return Math.Max(lastActiveListingId, 0) + 1;
		}

		public List<FileShareInfo> FileShareListingObject
		{
			set
			{
				m_FileShareListingObject = value;
			}
		}

		public int FileShareListingID
		{
			set
			{
				m_FileShareListingID = value;
			}
		}

		public List<SortColumn2> FileShareListingSortColumns
		{
			set
			{
				m_FileShareListingSortCols = value;
			}
		}

		/// <summary>
		/// The listing is a List, so it is released rather than disposed; the sort columns are left
		/// as they are.
		/// </summary>
		public void Clear()
		{
			using (new LockWrapper(m_repo.ActiveFileShareListingLock))
			{
				FileShareListingObject = null;
				FileShareListingID = -1;
			}
		}
	}
}
