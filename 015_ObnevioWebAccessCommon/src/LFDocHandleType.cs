namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies how a document is referred to.
	/// </summary>
	public enum LFDocHandleType
	{
		/// <summary>
		/// The document is referred to by name.
		/// </summary>
		BY_NAME,
		/// <summary>
		/// The document is referred to by ID.
		/// </summary>
		BY_ID
	}
}
