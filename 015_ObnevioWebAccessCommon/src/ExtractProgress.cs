namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Holds the progress of a text extract operation.
	/// </summary>
	public struct ExtractProgress
	{
		/// <summary>
		/// Despite its name, this field holds the extract state.
		/// </summary>
		public ExtractState importState;
		/// <summary>
		/// Position of the current document within the list being processed.
		/// </summary>
		public int curDocIndex;
		public int curDocId;
		public int curItemCompletion;
		public int totalDocNum;
		public string errMessage;
	}
}
