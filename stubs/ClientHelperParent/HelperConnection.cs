// Stand-in for the desktop client's side of ClientHelper: starts the helper and talks to it over its named pipe.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using Obnevio.Client.ClientHelper;

namespace ClientHelperParent
{
    public class HelperConnection : IDisposable
    {
        public Process Process { get; }
        public NamedPipeClientStream Pipe { get; }
        readonly StreamString m_stream;

        /// <summary>Starts the helper with this process as its parent, adding the given environment variables to its own.</summary>
        public HelperConnection(string helperExe, IDictionary<string, string> environment = null)
        {
            string pipeName = "ClientHelper-" + Guid.NewGuid().ToString("N");
            var start = new ProcessStartInfo("mono", "\"" + helperExe + "\" -pipename " + pipeName
                + " -parentpid " + Process.GetCurrentProcess().Id + " -consolelevel 0 -logdir \"" + Path.Combine(Path.GetTempPath(), "ClientHelperLogs") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            foreach (var variable in environment ?? new Dictionary<string, string>())
                start.EnvironmentVariables[variable.Key] = variable.Value;
            Process = Process.Start(start);
            Process.OutputDataReceived += (s, e) => { };
            Process.BeginOutputReadLine();
            Pipe = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut);
            Pipe.Connect(20000);
            m_stream = new StreamString(Pipe);
        }

        /// <summary>Sends one command with its options and reads the reply.</summary>
        public Dictionary<string, string> Send(string command, IDictionary<string, string> options = null)
        {
            options = options ?? new Dictionary<string, string>();
            m_stream.WriteString(command);
            m_stream.WriteString(options.Count.ToString());
            foreach (var kv in options)
            {
                m_stream.WriteString(kv.Key);
                m_stream.WriteString(kv.Value);
            }
            var reply = new Dictionary<string, string>();
            int count = int.Parse(m_stream.ReadString());
            for (int i = 0; i < count; i++)
            {
                string key = m_stream.ReadString();
                reply[key] = m_stream.ReadString();
            }
            return reply;
        }

        /// <summary>Polls GetStatus until the operation is done or reports an error.</summary>
        public Dictionary<string, string> Wait(string operationId, int timeoutSeconds = 120)
        {
            DateTime end = DateTime.Now.AddSeconds(timeoutSeconds);
            while (true)
            {
                var status = Send("GetStatus", new Dictionary<string, string> { { "OperationID", operationId } });
                string state;
                if (status.ContainsKey("ErrorMessage") || (status.TryGetValue("State", out state) && state == "Done"))
                    return status;
                if (DateTime.Now > end)
                    throw new TimeoutException("Operation " + operationId + " still running");
                Thread.Sleep(200);
            }
        }

        public void Dispose()
        {
            Pipe.Dispose();
            if (!Process.WaitForExit(30000))
                Process.Kill();
            Process.Dispose();
        }
    }
}
