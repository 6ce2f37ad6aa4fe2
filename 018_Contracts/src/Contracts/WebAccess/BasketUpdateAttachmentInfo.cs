namespace Contracts.WebAccess
{
	/// <summary>
	/// Contains information about basket data to be saved
	/// when switching out of the basket browsing mode
	/// in web scanning
	/// </summary>
	public class BasketUpdateAttachmentInfo
	{
		public int entryId;
		public string pageRange;
		public bool isEdoc;
		public int version;
		public string repoName;

		/// <summary>
		/// Builds the basket data kept for one attachment when leaving basket browsing mode.
		/// </summary>
		public BasketUpdateAttachmentInfo(int entryId, string pageRange, bool isEdoc, int version, string repoName)
		{
			this.entryId = entryId;
			this.pageRange = pageRange;
			this.isEdoc = isEdoc;
			this.version = version;
			this.repoName = repoName;
		}

		/// <summary>
		/// Parameterless constructor so the object can be created empty and filled field by field.
		/// </summary>
		public BasketUpdateAttachmentInfo()
		{
		}
	}
}
