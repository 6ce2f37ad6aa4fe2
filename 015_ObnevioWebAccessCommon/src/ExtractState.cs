namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// represents the state of extract
	/// </summary>
    public enum ExtractState
	{
		/// <summary>
		/// In progress
		/// </summary>
		IN_PROGRESS,
		/// <summary>
		/// complete
		/// </summary>
		COMPLETE,
		/// <summary>
		/// failed
		/// </summary>
		FAILED,
		/// <summary>
		/// cancelled
		/// </summary>
		CANCELED,
        /// <summary>
        /// unknown
        /// </summary>
        UNKNOWN
	}
}
