namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Represents a clipboard command.
	/// </summary>
	public enum ClipboardCommand
	{
		/// <summary>
		/// The command is CUT.
		/// </summary>
		CUT,
		/// <summary>
		/// The command is COPY.
		/// </summary>
		COPY,
		/// <summary>
		/// The command is PASTE.
		/// </summary>
		PASTE,
        /// <summary>
        /// The command is PASTE_SHORTCUT.
        /// </summary>
        PASTE_SHORTCUT,
        /// <summary>
        /// The command is PASTE_FOLDERS_ONLY.
        /// </summary>
        PASTE_FOLDERS_ONLY,
		/// <summary>
		/// No command is specified.
		/// </summary>
		NONE
	}
}
