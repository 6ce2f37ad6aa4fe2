/*
 * Serializable holder for a next document id, a status message and a more-documents flag.
 */
using System;

namespace Obnevio.WebAccess.Common
{
	[Serializable]
	public class VersionAllStatus
	{
		public int NextDocId;
		public string StatusMsg;
		public bool HasMoreDocuments;
	}
}
