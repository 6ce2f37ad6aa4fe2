/*
 * Data holder that pairs an entry's applied tags with their tag definitions.
 */
using Obnevio.WebAccess.Common;

namespace Obnevio.WebAccess.Common
{
    public class AllTagEntryInfo
    {
        public EntryTagInfo[] appliedTags;
        public TagDefinition[] appliedTagDefinitions;
    }
}
