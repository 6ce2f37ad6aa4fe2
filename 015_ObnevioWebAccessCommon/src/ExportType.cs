namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies document export types.
	/// </summary>
	public enum ExportType
	{
		/// <summary>
		/// Export in briefcase format.
		/// </summary>
		BRIEFCASE,
		/// <summary>
		/// Export in image format.
		/// </summary>
		IMAGE,
		/// <summary>
		/// Export in text format.
		/// </summary>
		TEXT,
		/// <summary>
		/// Export the document's electronic file.
		/// </summary>
		ELECTRONICFILE,
		/// <summary>
		/// Export in PDF format.
		/// </summary>
		PDF,
		/// <summary>
		/// Export in MSG format.
		/// </summary>
		MSG,
		/// <summary>
		/// Export the document's electronic file in a zip file.
		/// </summary>
		ELECTRONICFILE_ZIP,
		/// <summary>
		/// Not used. Export an image in a zip file.
		/// </summary>
		IMAGE_ZIP,
		/// <summary>
		/// Not used. Export a text in a zip file.
		/// </summary>
		TEXT_ZIP,
		/// <summary>
		/// Export a folder's contents in a zip file.
		/// </summary>
		FOLDER_CONTENTS
	}
}
