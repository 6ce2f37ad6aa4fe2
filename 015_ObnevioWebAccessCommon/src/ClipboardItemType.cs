namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Represents a clipboard item type.
	/// </summary>
	public enum ClipboardItemType
	{
		/// <summary>
		/// The item is an entry.
		/// </summary>
		ENTRIES,
		/// <summary>Entries of the repository (the name the clipboard's paste code uses).</summary>
		REPOSITORY = ENTRIES,
		/// <summary>
		/// The item is a page.
		/// </summary>
		PAGES,
		/// <summary>
		/// The item is an annotation.
		/// </summary>
		ANNOTATIONS,
		/// <summary>
		/// The item is a version
		/// </summary>
		VERSIONS,
		/// <summary>
		/// The item is not specified.
		/// </summary>
		NONE
	}
}
