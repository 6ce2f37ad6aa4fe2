namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the current state of a Digital Signature Validation operation.
	/// </summary>
	public enum DigSigValidationState
	{
		/// <summary>
		/// The operation is still in progress.
		/// </summary>
		IN_PROGRESS,
		/// <summary>
		/// The operation has been completed.
		/// </summary>
		COMPLETE,
		/// <summary>
		/// The operation has failed.
		/// </summary>
		FAILED,
        /// <summary>
        /// The operation has been canceled.
        /// </summary>
        CANCELED,
        /// <summary>
        /// Undetermined state
        /// </summary>
        UNKNOWN
	}
}
