/*
 * Declares a search-result type with no fields or members.
 */
namespace Obnevio.WebAccess.Common.Searches
{
    public class SearchResultDatum
	{

	}
}
