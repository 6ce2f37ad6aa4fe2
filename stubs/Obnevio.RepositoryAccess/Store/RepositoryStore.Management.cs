// Stand-in for the repository server: writing repository-wide options into the store's settings.json.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace Obnevio.RepositoryAccess.Store
{
    internal sealed partial class RepositoryStore
    {
        /// <summary>Sets the given options (read again first, so other processes' changes stay).</summary>
        public void WriteSettings(IDictionary<string, string> values)
        {
            lock (m_sync)
            {
                bool own = m_depth == 0;
                if (own) AcquireFileLock();
                try
                {
                    LoadSettings();
                    Dictionary<string, string> settings = new Dictionary<string, string>(Settings);
                    foreach (KeyValuePair<string, string> pair in values)
                        settings[pair.Key] = pair.Value;
                    File.WriteAllText(SettingsPath, JsonConvert.SerializeObject(settings, Formatting.Indented), Encoding.UTF8);
                    Settings = settings;
                }
                finally { if (own) ReleaseFileLock(); }
            }
        }
    }
}
