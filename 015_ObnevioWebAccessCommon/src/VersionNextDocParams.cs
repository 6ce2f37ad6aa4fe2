/*
 * Serializable holder for a comment, labels and an apply-to-all flag.
 */
using System;

namespace Obnevio.WebAccess.Common
{
	[Serializable]
	public class VersionNextDocParams
	{
		public string Comment;
		public string[] Labels;
		public bool ApplyAll;
	}
}
