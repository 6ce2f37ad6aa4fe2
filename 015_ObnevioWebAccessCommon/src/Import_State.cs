namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the current state of an import operation.
	/// </summary>
	public enum Import_State
	{
		/// <summary>
		/// The operation is still in progress.
		/// </summary>
		IN_PROGRESS,
		/// <summary>
		/// The operation has completed successfully.
		/// </summary>
		COMPLETE,
		/// <summary>
		/// The operation has failed.
		/// </summary>
		FAILED,
		/// <summary>
		/// The operation was canceled.
		/// </summary>
		CANCELED,
		/// <summary>
		/// The state is unknown.
		/// </summary>
		UNKNOWN
	}
}
