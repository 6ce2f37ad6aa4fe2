/*
 * Serializable pair of ids plus a key that gets a fresh Guid for each instance.
 */
using System;

namespace Obnevio.WebAccess.Common
{
	[Serializable]
	public class ActivePrevNextCacheIds
	{
		public int listingId;
		public int listingFolderId;
		public Guid listingKey = Guid.NewGuid();
	}
}
