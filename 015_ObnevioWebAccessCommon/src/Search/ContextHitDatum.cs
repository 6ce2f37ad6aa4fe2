/*
 * Holds one context-hit row: HTML line, header, hit type, annotation, page and location.
 */
namespace Obnevio.WebAccess.Common.Searches
{
	public class ContextHitDatum 
	{
		public string context;
        public string contextHeader;
        public int type;
        public int annotid;
        public int pagenum;
		public ContextHitLocation hitdata;
	}
}
