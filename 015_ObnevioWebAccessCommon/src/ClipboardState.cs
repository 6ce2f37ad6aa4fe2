namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the current state of a clipboard action.
	/// </summary>
	public enum ClipboardState
	{
		/// <summary>
		/// The action has not started.
		/// </summary>
		NOT_STARTED,
		/// <summary>
		/// The action is in progress.
		/// </summary>
		IN_PROGRESS,
		/// <summary>
		/// The action was aborted.
		/// </summary>
		ABORTED,
		/// <summary>
		/// The action failed.
		/// </summary>
		FAILED,
		/// <summary>
		/// The action completed successfully.
		/// </summary>
		FINISHED
	}
}
