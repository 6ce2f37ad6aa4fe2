// Stand-in for the repository client SDK: reads templates one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class TemplateInfoReader : ObnevioObjectReader<TemplateInfo>
    {
        internal TemplateInfoReader(IEnumerable<TemplateInfo> items) : base(items)
        {
        }
    }
}
