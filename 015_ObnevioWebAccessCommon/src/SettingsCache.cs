using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.WebStorage;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Keeps the session user's settings of one repository once read.
    /// </summary>
    public class SettingsCache
    {
        private readonly WARepository m_repo;
        private readonly IStateServer m_webStorage;
        private WAUserSettings m_userSettings;

        public SettingsCache(WARepository repo, IStateServer webStorage)
        {
            m_repo = repo;
            m_webStorage = webStorage;
        }

        /// <summary>The settings read before, or read now when there are none or useCache is false.</summary>
        public WAUserSettings GetUserSettings(WARepository repo, bool useCache = true)
        {
            lock (this)
            {
                if (m_userSettings == null || !useCache)
                {
                    m_userSettings = new WAUserSettings(repo);
                }
                return m_userSettings;
            }
        }

        public string GetEveryoneAttribute(WARepository repo, string attributeName)
        {
            return GetUserSettings(repo).GetEveryoneAttribute(attributeName);
        }

        /// <summary>Forgets the settings read, so Everyone's changed values are seen on the next read.</summary>
        public void ClearEveryoneAttributes(string repositoryName)
        {
            lock (this)
            {
                m_userSettings = null;
            }
        }
    }
}
