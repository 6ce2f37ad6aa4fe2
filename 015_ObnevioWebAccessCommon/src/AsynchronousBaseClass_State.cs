namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the current state of asynchronous operations
	/// </summary>
	public enum AsynchronousBaseClass_State
	{
		/// <summary>
		/// The operation has not started yet.
		/// </summary>
		NOT_STARTED,
		/// <summary>
		/// The operation is in progress.
		/// </summary>
		PROCESSING,
		/// <summary>
		/// The operation failed.
		/// </summary>
		FAILED,
		/// <summary>
		/// The operation finished.
		/// </summary>
		FINISHED,
		/// <summary>
		/// The operation was canceled.
		/// </summary>
		CANCELLED
	}
}
