/*
 * Exception whose message is the localized INVALID_CONNECTION string; it carries the repository
 * name given to the constructor in a property that callers can also change later.
 */
using System;
using System.Text;
using Obnevio.WebAccess.Resources;

namespace Obnevio.WebAccess.Common
{
    public class ConnectionException : Exception
    {
        private string m_reposName;
        
        public ConnectionException(string reposName)
            : base(StringTable.GetString("INVALID_CONNECTION"))
        {
            m_reposName = reposName;
        }

        public String RepositoryName
        {
            get
            {
                return m_reposName;
            }
            set
            {
                m_reposName = value;
            }
        }

    }
}
