// Stand-in for Windows Installer's managed API: the install session, its properties by name and its log.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Deployment.WindowsInstaller
{
    /// <summary>
    /// The installer's side of a custom action call: the host creates it with the properties the
    /// action reads, and reads back the properties the action set and the lines it logged.
    /// </summary>
    public class Session
    {
        private readonly Dictionary<string, string> m_properties = new Dictionary<string, string>(StringComparer.Ordinal);
        private readonly TextWriter m_log;

        /// <param name="log">Where the session's log lines go (the installer's log file).</param>
        public Session(TextWriter log)
        {
            m_log = log;
        }

        /// <summary>
        /// A property by name. As in Windows Installer, names are case-sensitive and a property
        /// that is not set reads as an empty string; setting it to null or "" removes it.
        /// </summary>
        public string this[string property]
        {
            get
            {
                string value;
                return m_properties.TryGetValue(property, out value) ? value : "";
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                    m_properties.Remove(property);
                else
                    m_properties[property] = value;
            }
        }

        /// <summary>The installer's property table, for the host to read back.</summary>
        public IEnumerable<KeyValuePair<string, string>> Properties
        {
            get { return m_properties; }
        }

        public void Log(string msg)
        {
            m_log.WriteLine(msg);
        }

        public void Log(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }
}
