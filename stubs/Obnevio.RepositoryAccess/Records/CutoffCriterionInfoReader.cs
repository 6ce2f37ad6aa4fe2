// Stand-in for the repository client SDK: reads the CutoffCriterion objects of the repository one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Records
{
    public class CutoffCriterionInfoReader : RecordsInfoReader<ICutoffCriterionInfo>
    {
        internal CutoffCriterionInfoReader(IEnumerable<ICutoffCriterionInfo> items) : base(items)
        {
        }
    }
}
