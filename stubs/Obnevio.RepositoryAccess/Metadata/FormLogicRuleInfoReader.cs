// Stand-in for the repository client SDK: reads form logic rules one after another.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class FormLogicRuleInfoReader : ObnevioObjectReader<FormLogicRuleInfo>
    {
        internal FormLogicRuleInfoReader(IEnumerable<FormLogicRuleInfo> items) : base(items)
        {
        }
    }
}
