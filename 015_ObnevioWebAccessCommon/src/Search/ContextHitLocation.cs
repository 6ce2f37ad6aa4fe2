/*
 * Holds where a text hit's first highlight sits: line offset, word offset and length.
 */
namespace Obnevio.WebAccess.Common.Searches
{
	public class ContextHitLocation
	{
		public int offsetlineonpage;
		public int offsetwordonline;
		public int wordlength;
	}
}
