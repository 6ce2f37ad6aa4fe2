// Stand-in for the repository client SDK: the watermarks a session must put on what it prints or exports.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Obnevio.RepositoryAccess
{
    public class WatermarkCollection : ReadOnlyCollection<string>
    {
        internal WatermarkCollection(IEnumerable<string> watermarks) : base(watermarks.ToList())
        {
        }
    }
}
