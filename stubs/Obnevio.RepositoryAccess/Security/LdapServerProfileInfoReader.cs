// Stand-in for the repository client SDK: reads the directory server profiles one after another.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess
{
    public class LdapServerProfileInfoReader : IEnumerable<LdapServerProfileInfo>, IDisposable
    {
        private readonly List<LdapServerProfileInfo> m_profiles;

        internal LdapServerProfileInfoReader(List<LdapServerProfileInfo> profiles)
        {
            m_profiles = profiles;
        }

        public IEnumerator<LdapServerProfileInfo> GetEnumerator()
        {
            return m_profiles.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
        }
    }
}
