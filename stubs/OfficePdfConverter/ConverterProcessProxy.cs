// Stand-in for the office document converter's client proxy: each ConvertToPdf operation is one run of the converter program.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace OfficePdfConverter
{
    internal class ConverterProcessProxy : IOfficePdfConverterService
    {
        private readonly ConcurrentDictionary<string, Process> m_operations = new ConcurrentDictionary<string, Process>();
        private readonly Semaphore m_slots;

        public ConverterProcessProxy(string helperPath, int operationLimit)
        {
            HelperPath = helperPath;
            m_slots = new Semaphore(Math.Max(1, operationLimit), Math.Max(1, operationLimit));
        }

        public string HelperPath { get; private set; }

        public Dictionary<string, string> BeginOperation(string name, Dictionary<string, string> options)
        {
            var ret = new Dictionary<string, string>();
            string input, output;
            if (name != "ConvertToPdf")
                ret["ErrorMessage"] = string.Format("Unrecognized operation type '{0}'", name);
            else if (!options.TryGetValue("InputPath", out input) || !options.TryGetValue("OutputPath", out output))
                ret["ErrorMessage"] = "InputPath and OutputPath must be given";
            else
            {
                string args = Quote(input) + " " + Quote(output);
                // On Mono the program is run through the mono launcher.
                bool mono = Type.GetType("Mono.Runtime") != null;
                var psi = new ProcessStartInfo(mono ? "mono" : HelperPath, mono ? Quote(HelperPath) + " " + args : args)
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                    RedirectStandardOutput = true,
                };
                m_slots.WaitOne();
                Process p;
                try
                {
                    p = Process.Start(psi);
                }
                catch
                {
                    m_slots.Release();
                    throw;
                }
                p.EnableRaisingEvents = true;
                p.Exited += (s, e) => m_slots.Release();
                string id = Guid.NewGuid().ToString();
                m_operations[id] = p;
                ret["OperationID"] = id;
            }
            return ret;
        }

        public Dictionary<string, string> GetOperationStatus(string operationId)
        {
            var ret = new Dictionary<string, string>();
            Process p;
            if (!m_operations.TryGetValue(operationId, out p))
            {
                ret["ErrorMessage"] = "Unknown operation ID";
                return ret;
            }
            ret["MessageType"] = "State";
            if (!p.WaitForExit(0))
            {
                ret["State"] = "Running";
                return ret;
            }
            p.WaitForExit();
            if (p.ExitCode == 0)
                ret["State"] = "Done";
            else
            {
                string error = p.StandardError.ReadToEnd().Trim();
                ret["ErrorMessage"] = error.Length > 0 ? error : "OfficePdfConverter.exe failed with exit code " + p.ExitCode;
                ret["ExtendedErrorInfo"] = p.StandardOutput.ReadToEnd().Trim();
            }
            m_operations.TryRemove(operationId, out p);
            return ret;
        }

        public void Shutdown()
        {
            foreach (Process p in m_operations.Values)
            {
                try
                {
                    if (!p.HasExited)
                        p.Kill();
                }
                catch (InvalidOperationException)
                {
                }
            }
            m_operations.Clear();
        }

        private static string Quote(string s)
        {
            return "\"" + s.Replace("\"", "\\\"") + "\"";
        }
    }
}
