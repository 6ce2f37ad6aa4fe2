/*
 * Data holder that pairs an entry's links with the link definitions they use.
 */
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public class AllLinkInfo
    {
        public EntryLinkInfo[] links;
        public LinkDefinition[] appliedLinkDefinitions;
    }
}
