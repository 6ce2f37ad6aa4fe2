// Stand-in for the repository client SDK: rights on a template (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum TemplateRights
    {
        None = 0,
        Read = 1,
        Modify = 2,
        Assign = 4,
    }
}
