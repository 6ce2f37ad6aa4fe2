namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the progress of a Delete operation.
	/// </summary>
	public enum DeleteState
	{
		/// <summary>
		/// The operation hasn't started.
		/// </summary>
		NOT_STARTED,
		/// <summary>
		/// The operation is in progress.
		/// </summary>
		DELETING,
		/// <summary>
		/// The operation was aborted.
		/// </summary>
		ABORTED,
		/// <summary>
		/// The operation failed.
		/// </summary>
		FAILED,
		/// <summary>
		/// The operation completed successfully.
		/// </summary>
		FINISHED,
		/// <summary>
		/// The newer services' name for a finished operation.
		/// </summary>
		COMPLETE = FINISHED,
		/// <summary>
		/// The newer services' name for an aborted operation.
		/// </summary>
		CANCELED = ABORTED
	}
}
