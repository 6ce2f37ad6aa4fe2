namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the type of email attachment.
	/// </summary>
	public enum EmailAttachmentType
	{
		/// <summary>
		/// The attachment is file(s).
		/// </summary>
		FILES,
		/// <summary>
		/// The attachment is a zip file.
		/// </summary>
		ZIP,
		/// <summary>
		/// The attachment is a link.
		/// </summary>
		LINKS,
		/// <summary>Each document's files attached one by one (the newer basket's name for FILES).</summary>
		SEPARATE_PDFS = FILES,
		/// <summary>All files in one zip file (the newer basket's name for ZIP).</summary>
		COMBINED_PDF_ZIPPED = ZIP,
		/// <summary>A link to each document in the message (the newer basket's name for LINKS).</summary>
		COMBINED_PDF_LINK = LINKS,
		/// <summary>The repository path of each document in the message.</summary>
		PATH
	}
}
