using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Obnevio.Tests.Support
{
    /// <summary>
    /// Starts a local server process for the tests of one class and stops it afterwards.
    /// </summary>
    public class ServerProcess : IDisposable
    {
        private readonly Process m_process;
        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port;

        /// <summary>
        /// Starts the server on a free port, or on the given one where a setting names it.
        /// </summary>
        public ServerProcess(string fileName, Func<int, string> arguments, int port = 0)
        {
            Port = port != 0 ? port : FreePort();
            m_process = Process.Start(new ProcessStartInfo(fileName, arguments(Port))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            m_process.OutputDataReceived += (s, e) => { };
            m_process.ErrorDataReceived += (s, e) => { };
            m_process.BeginOutputReadLine();
            m_process.BeginErrorReadLine();
            WaitForPort(Port);
        }

        /// <summary>
        /// A program of the build in its own output folder, so that it runs with the libraries it
        /// was built with (the test folder holds those of every part at once).
        /// </summary>
        public static string Program(string projectFolder, string fileName, [System.Runtime.CompilerServices.CallerFilePath] string thisFile = "")
        {
            string root = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(thisFile), "..", ".."));
            return System.IO.Path.Combine(root, projectFolder, "bin", "Debug", fileName);
        }

        private static readonly System.Collections.Generic.HashSet<int> s_given = new System.Collections.Generic.HashSet<int>();

        /// <summary>A port free now and not given before in this run: servers started side by side must not get the same one.</summary>
        public static int FreePort()
        {
            lock (s_given)
            {
                while (true)
                {
                    var listener = new TcpListener(IPAddress.Loopback, 0);
                    listener.Start();
                    int port = ((IPEndPoint)listener.LocalEndpoint).Port;
                    listener.Stop();
                    if (s_given.Add(port)) return port;
                }
            }
        }

        public static void WaitForPort(int port)
        {
            for (int i = 0; i < 200; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("Nothing listens on port " + port);
        }

        public void Dispose()
        {
            if (!m_process.HasExited) m_process.Kill();
            m_process.Dispose();
        }
    }
}
