/*
 * Wraps a SearchAttributesItem by passing it unchanged to AsynchronousBaseClassResult.
 */
namespace Obnevio.WebAccess.Common
{
    public class SearchAttributesResult : AsynchronousBaseClassResult
    {
        public SearchAttributesResult(SearchAttributesItem searchAttributesItem) : base(searchAttributesItem)
        {
        }


    }
}
