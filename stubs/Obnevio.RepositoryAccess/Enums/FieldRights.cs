// Stand-in for the repository client SDK: rights on a template field (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum FieldRights
    {
        None = 0,
        Read = 1,
        Modify = 2,
        Add = 4,
        All = Read | Modify | Add,
        AssignPermanent = Add,
        AssignTemporary = Modify,
    }
}
