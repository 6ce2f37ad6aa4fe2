/*
 * Holds a page of context-hit rows with start, count, total and search handle.
 */
namespace Obnevio.WebAccess.Common.Searches
{
	public class ContextHitListingDatum
	{
		public int start; 
		public int count;
		public int total;
		public string searchhandle; 
		public ContextHitDatum[] result;
	}
}
