namespace Obnevio.WebAccess.Common.Search
{
    /// <summary>
    /// Has no members.
    /// </summary>
    public class SearchResultDatum
	{

	}
}
