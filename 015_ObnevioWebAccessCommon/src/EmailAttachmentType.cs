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
		LINKS
	}
}
