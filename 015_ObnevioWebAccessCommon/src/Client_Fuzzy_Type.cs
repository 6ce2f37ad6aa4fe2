namespace Obnevio.WebAccess.Common
{
	/// <summary>
	/// Specifies the kind of fuzzy matching used by a search.
	/// </summary>
	public enum Client_Fuzzy_Type
	{
		/// <summary>
		/// No fuzzy matching.
		/// </summary>
		FUZZY_TYPE_NONE_FUZZY,
		/// <summary>
		/// Fuzzy matching by a number of letters.
		/// </summary>
		FUZZY_TYPE_BY_LETTER_NUM,
		/// <summary>
		/// Fuzzy matching by a percentage.
		/// </summary>
		FUZZY_TYPE_BY_PERCENTAGE
	}
}
