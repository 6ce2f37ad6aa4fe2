/*
 * Holds a page of ContextHitDatum rows with start, count, total and handle.
 */
namespace Obnevio.WebAccess.Common.Searches
{
	public class SearchResultListingDatum
	{
		public int start;
		public int count;
		public int total;
		public string searchhandle;
		public ContextHitDatum[] result;
	}
}
