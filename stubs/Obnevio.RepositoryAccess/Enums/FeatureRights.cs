// Stand-in for the repository client SDK: feature rights of a session (flags).
using System;

namespace Obnevio.RepositoryAccess
{
    [Flags]
    public enum FeatureRights
    {
        None = 0,
        Move = 1,
        Delete = 2,
        Scan = 4,
        Import = 8,
        Search = 16,
        Print = 32,
        Export = 64,
        Edit = 128,
        Process = 256,
        EditProperties = 512,
        Migrate = 1024,
        Watermark = 2048,
        EnterpriseWeb = 4096,
        LFUseWebAnnotate = 8192,
    }
}
