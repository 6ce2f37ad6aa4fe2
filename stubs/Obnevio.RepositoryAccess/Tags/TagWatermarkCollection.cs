// Stand-in for the repository client SDK: the tag watermarks of a document.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public partial class TagWatermarkCollection : ReadOnlyCollection<TagWatermark>
    {
        internal TagWatermarkCollection(IEnumerable<TagWatermark> watermarks) : base(watermarks.ToList())
        {
        }
    }
}
