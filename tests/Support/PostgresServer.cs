using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace Obnevio.Tests.Support
{
    /// <summary>
    /// A throw-away PostgreSQL cluster on 127.0.0.1 (Debian's postgresql package) with trust
    /// authentication and the current account as its superuser; run as the postgres account when root.
    /// </summary>
    public class PostgresServer : IDisposable
    {
        private readonly string m_folder;
        public int Port { get; }

        public PostgresServer()
        {
            Port = ServerProcess.FreePort();
            m_folder = Path.Combine(Path.GetTempPath(), "pg-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_folder);
            Run("chmod", "777 " + m_folder);
            Run(Tool("initdb"), $"-D {m_folder}/data -A trust -U {Environment.UserName}");
            Run(Tool("pg_ctl"), $"-D {m_folder}/data -l {m_folder}/log -w start -o \"-p {Port} -k {m_folder} -c listen_addresses=127.0.0.1\"");
        }

        /// <summary>Runs SQL as the superuser with psql and returns its output.</summary>
        public string Sql(string sql, string database = "postgres")
        {
            return Run("psql", $"-h 127.0.0.1 -p {Port} -U {Environment.UserName} -d {database} -tAc \"{sql}\"", asServer: false);
        }

        private static string Tool(string name)
        {
            return Directory.GetDirectories("/usr/lib/postgresql").OrderBy(d => d).Last() + "/bin/" + name;
        }

        private static string Run(string file, string arguments, bool asServer = true)
        {
            if (asServer && Environment.UserName == "root" && file != "chmod")
            {
                arguments = "-u postgres -- " + file + " " + arguments;
                file = "runuser";
            }
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0) throw new InvalidOperationException(file + " " + arguments + ": " + error);
                return output.Trim();
            }
        }

        public void Dispose()
        {
            try { Run(Tool("pg_ctl"), $"-D {m_folder}/data -m immediate stop"); } catch (InvalidOperationException) { }
            Directory.Delete(m_folder, true);
        }
    }
}
