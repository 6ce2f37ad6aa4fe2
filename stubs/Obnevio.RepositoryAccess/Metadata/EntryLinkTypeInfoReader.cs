// Stand-in for the repository client SDK: reads the link types one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class EntryLinkTypeInfoReader : ObnevioObjectReader<EntryLinkTypeInfo>
    {
        internal EntryLinkTypeInfoReader(IEnumerable<EntryLinkTypeInfo> linkTypes) : base(linkTypes)
        {
        }

        /// <summary>Ends the reading; the listing is read whole, so nothing stays open.</summary>
        public void Close()
        {
            Dispose();
        }
    }
}
