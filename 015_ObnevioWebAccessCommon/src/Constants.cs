using System;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.WebAccess.Common
{
	// Uses shared between more than one Web Access client.
	#region Enumerations

	/// <summary>
	/// Item types that may appear in this control.
	/// </summary>
	public enum TrusteeListItemType
	{
		/// <summary>
		/// The numeric values are part of the contract with callers, so new members go at the end
		/// and existing ones keep their numbers.
		/// </summary>
		LF_TRUSTEE = 0,
		DOMAIN_TRUSTEE = 1,
		LDAP_TRUSTEE = 2
	}

	/// <summary>
	/// UndoCommand enumeration. It indicates the command that needs undo after the current command has been executed.
	/// </summary>
	public enum UndoCommand
	{
		COPY = 0,
		DELETE = 1,
		MOVE = 2,
		RENAME = 3,
		CREATE = 4
	}

	/// <summary>
	/// Undo item type enumeration. It indicates type of the items being processed.
	/// </summary>
	public enum UndoItemType
	{
		ENTRIES = 0,
		PAGES = 1,
		ANNOTATIONS = 2
	}

	/// <summary>
	/// Version Difference type enumeration.
	/// </summary>
	public enum Version_Diff_Type
	{
		NONE = 0,
		PAGE = 1,
		IMAGE = 2,
		TEXT = 3,
		ANN = 4,
		ELECT = 5,
		ALTELECT = 6,
		METADATA = 7
	}

	/// <summary>
	/// These values are single bits so they can be OR-ed together; for example, PAGES | METADATA is
	/// 0x11.
	/// </summary>
	[Flags]
	public enum VersioningChangeFlags
	{
		NONE = 0,
		PAGES = 0x00000001,
		EDOC = 0x00000002,
		TEXT = 0x00000004,
		ANNOTATIONS = 0x00000008,
		METADATA = 0x00000010
	}

	/// <summary>
	/// UNKNOWN is the highest value, so any new state added before it would renumber it.
	/// </summary>
	public enum PdfImportState
	{
		IN_PROGRESS = 0,
		COMPLETE = 1,
		FAILED = 2,
		CANCELED = 3,
		NEED_PASSWORD = 4,
		UNKNOWN = 5
	}

	public enum Metadata_State
	{
		NOT_STARTED = 0,
		PROCESSING = 1,
		FAILED = 2,
		FINISHED = 3
	}

	public enum MigrateState
	{
		NOT_STARTED = 0,
		ABORTED = 1,
		FAILED = 2,
		FINISHED = 3,
        /// <summary>
        /// MIGRATING was given 4 rather than taking a slot before FINISHED, so the values 0 to 3
        /// keep their meaning.
        /// </summary>
        MIGRATING = 4
	}

    public enum RecycleState
    {
        NOT_STARTED = 0,
        ABORTED = 1,
        FAILED = 2,
        FINISHED = 3,
        IN_PROGRESS = 4
    }

    public enum WA_Document_Format
    {
        /// <summary>
        /// These values double as identifiers, so existing numbers must stay as they are even when
        /// a format is no longer produced.
        /// </summary>
        DOCUMENT_FORMAT_TIFF = 0,						// keeping this for backwards compatibility
        DOCUMENT_FORMAT_PNG = 1,
        DOCUMENT_FORMAT_TWO_COLOR_PNG = 2,
        DOCUMENT_FORMAT_PDF = 3,
        DOCUMENT_FORMAT_TEXT = 4,
        DOCUMENT_FORMAT_DIB = 5,
        DOCUMENT_FORMAT_JPEG = 6,
        DOCUMENT_FORMAT_TIFFG4 = 7,
        DOCUMENT_FORMAT_TIFFLZW = 8,
        DOCUMENT_FORMAT_TIFFJPEG = 9,
        DOCUMENT_FORMAT_GIF = 10,
        DOCUMENT_FORMAT_ELECTRONICFILE = 11,	// This was just exporting the native format as the page.
        DOCUMENT_FORMAT_RAW = 12,
        DOCUMENT_FORMAT_BMP = 13,
        DOCUMENT_FORMAT_PCX = 14,
        DOCUMENT_FORMAT_JPEGXR = 15
    }

    /// <summary>
    /// ForceLogin and ValidateConnection can be combined, and None (zero) means neither of them is
    /// set.
    /// </summary>
    [Flags]
    public enum LoginOptions
    {
        None = 0,
        ForceLogin = 0x1,
        ValidateConnection = 0x2
    }

    public delegate void PdfImport_AlertMessageHandler(string alertMsg);


    #endregion Enumerations

    #region CommonAttributes

    public enum SecurityMode
    {
        Public = 0,
        Private = 1,
    }

    public enum ListType
    {
        /// <summary>
        /// No values are given, so Deny is 0 and Allow is 1; reordering the members would swap
        /// their meaning.
        /// </summary>
        Deny,
        Allow,
    }

    public enum TrusteeType
    {
        ObnevioTrustee = 0,
        WindowsTrustee = 1,
    }

    #endregion

    /// <summary>
    /// Global data structures
    /// </summary>
    #region Structs
    public struct MetadataLoadParameters
    {
        public string Repository;
        public int[]  Entries;
        public int[]  Versions;
        /// <summary>
        /// Flags is a plain int; it presumably carries MetadataSectionFlags bits, which the struct
        /// itself does not enforce.
        /// </summary>
        public int Flags;
        public int Cached;
        public bool CheckValue;
        public bool RefreshEntryReference;
        /// <summary>The token of an earlier load to cancel first (empty for none).</summary>
        public string CancelHandle;
    }

    #region Metadata Flags
    [Flags]
    public enum MetadataSectionFlags
    {
        Fields = 0x00000001,
        Tags = 0x00000002,
        Links = 0x00000004,
        LinkGroup = 0x00000008,
        VersionControl = 0x00000010,
        DigitalSignatures = 0x00000020,
        /// <summary>
        /// If a new section flag is added, All must be updated as well, or callers that ask for All
        /// will not receive that section.
        /// </summary>
        All = Fields | Tags | Links | LinkGroup | VersionControl | DigitalSignatures,
    }
    #endregion
    #endregion Structs

    #region Delegates

    /// <summary>
    /// Delegate for object threading
    /// </summary>
    /// <param name="parameters"></param>
    /// <returns></returns>
    public delegate object STAThreadStart(object[] parameters);

    #endregion
}
