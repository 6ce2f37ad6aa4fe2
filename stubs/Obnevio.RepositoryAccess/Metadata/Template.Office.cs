// Stand-in for the repository client SDK: the templates, with or without those the session may not see (the store shows every template).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public static partial class Template
    {
        public static IEnumerable<TemplateInfo> EnumAll(bool includeHidden, ISession session)
        {
            return EnumAll(session);
        }
    }
}
