// Stand-in for the repository client SDK: tracing of SDK calls, turned off again (called by WebAccessHelper).
namespace Obnevio.RepositoryAccess
{
    public static partial class MethodTracer
    {
        public static void ShutdownMethodTracer()
        {
            s_path = null;
        }
    }
}
