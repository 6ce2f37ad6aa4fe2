namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the state of an export operation.
	/// </summary>
	public enum ExportState
	{
		/// <summary>
		/// The operation hasn't started yet.
		/// </summary>
		NOT_STARTED,
		/// <summary>
		/// The document is being exported.
		/// </summary>
		EXPORTING,
		/// <summary>
		/// The document has been exported.
		/// </summary>
		EXPORTED,
		/// <summary>
		/// The exported document is being downloaded.
		/// </summary>
		DOWNLOADING,
		/// <summary>
		/// The operation has completed.
		/// </summary>
		FINISHED,
		/// <summary>
		/// The operation failed.
		/// </summary>
		FAILED,
		/// <summary>
		/// Waiting for the user to give an audit reason.
		/// </summary>
		WAITING_FOR_AUDIT_REASON,
		/// <summary>
		/// Waiting for the user to choose watermark settings.
		/// </summary>
		WAITING_FOR_WATERMARK_SELECTION,
		/// <summary>
		/// The job is made but its worker has not looked at it yet.
		/// </summary>
		STARTING,
		/// <summary>
		/// Done, but only some of the entries could be exported.
		/// </summary>
		PARTIALLY_EXPORTED
	}
}
