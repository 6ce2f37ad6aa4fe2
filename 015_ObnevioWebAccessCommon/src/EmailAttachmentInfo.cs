/*
 * Holds one document chosen as an email attachment: its repository and entry, which content parts
 * to include, and its page and version selections. Each instance also gets an ID from a shared
 * counter.
 */
using System;
using System.Threading;

namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Information required for an individual email attachment.
	///</summary>
	public partial class EmailAttachmentInfo : IEquatable<EmailAttachmentInfo>
	{
		public int attachmentID
		{
			get { return _attachmentID; }
		}

		public readonly String repositoryName;

		public readonly int documentID;

		public readonly Boolean attachEDoc, attachImage, attachText;

		public int[] imagePages;

		public int pageCount;

		public String documentName;

		public Boolean openBrowser;

		public String iconPath;

		public String pageRange = null;

		public int versions = 1;

		public int pagesSelected = 1;

		/// <summary>
		/// Interlocked.Increment on the static counter gives every instance a distinct ID, even
		/// across threads; the first instance gets 1.
		/// </summary>
		private int _attachmentID = Interlocked.Increment( ref AttachmentCounter );

		private static int AttachmentCounter;

		/// <summary>
		/// Initialize a new EmailAttachmentInfo
		///</summary>
		///<param name="repoName">Repository name</param>
		///<param name="docId">Entry ID</param>
		///<param name="parts">Derived content parts.</param>
		public EmailAttachmentInfo( String repoName, int docId, AttachmentParts parts )
		{
			repositoryName = repoName;
			documentID = docId;
			// Each flag tests only its own bit, so Edoc | Text sets attachEDoc and attachText and
			// leaves attachImage false.
			attachEDoc = ( parts & AttachmentParts.Edoc ) == AttachmentParts.Edoc;
			attachImage = ( parts & AttachmentParts.Image ) == AttachmentParts.Image;
			attachText = ( parts & AttachmentParts.Text ) == AttachmentParts.Text;
		}

		public bool Equals( EmailAttachmentInfo other )
		{
			// The image and text flags and the page fields are not compared.
			return repositoryName == other.repositoryName && documentID == other.documentID && attachEDoc == other.attachEDoc && versions == other.versions;
		}
	}
}
