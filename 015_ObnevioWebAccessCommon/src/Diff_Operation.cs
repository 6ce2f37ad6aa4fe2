namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the kind of a difference operation.
	/// </summary>
	public enum Diff_Operation
	{
		/// <summary>
		/// Text was inserted.
		/// </summary>
		INSERT,
		/// <summary>
		/// Text was deleted.
		/// </summary>
		DELETE,
		/// <summary>
		/// Text is unchanged.
		/// </summary>
		EQUAL
	}
}
