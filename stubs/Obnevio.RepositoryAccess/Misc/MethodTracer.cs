// Stand-in for the repository client SDK: tracing of SDK calls to a log file.
using System;
using System.IO;

namespace Obnevio.RepositoryAccess
{
    public static partial class MethodTracer
    {
        static string s_path;

        public static void InitializeMethodTracer(string logPath)
        {
            s_path = logPath;
        }

        internal static void Trace(string message)
        {
            if (s_path == null)
                return;
            try { File.AppendAllText(s_path, DateTime.Now.ToString("o") + " " + message + Environment.NewLine); }
            catch (IOException) { }
        }
    }
}
