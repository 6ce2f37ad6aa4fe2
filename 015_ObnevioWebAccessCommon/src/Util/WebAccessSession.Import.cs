using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class WebAccessSession
    {
        private readonly Dictionary<string, List<string>> m_cachedPasswords = new Dictionary<string, List<string>>();

        /// <summary>Keeps a password the user gave for a file of the repository (a briefcase), for later imports of the session.</summary>
        public void CachePassword(WARepository repo, string password)
        {
            lock (m_cachedPasswords)
            {
                List<string> passwords;
                if (!m_cachedPasswords.TryGetValue(repo.Name, out passwords))
                {
                    m_cachedPasswords[repo.Name] = passwords = new List<string>();
                }
                if (!passwords.Contains(password))
                {
                    passwords.Add(password);
                }
            }
        }

        /// <summary>The passwords the user gave in this session for files of the repository.</summary>
        public List<string> GetCachedPasswords(WARepository repo)
        {
            lock (m_cachedPasswords)
            {
                List<string> passwords;
                return m_cachedPasswords.TryGetValue(repo.Name, out passwords) ? new List<string>(passwords) : new List<string>();
            }
        }
    }
}
