using System;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// The parts of a document that an e-mail attachment carries (EmailAttachmentInfo tests each
	/// flag): its electronic file, its page images, its page text, or none of them.
	/// </summary>
	[Flags]
	public enum AttachmentParts
	{
		None = 0,
		Edoc = 1,
		Image = 2,
		Text = 4,
	}
}
