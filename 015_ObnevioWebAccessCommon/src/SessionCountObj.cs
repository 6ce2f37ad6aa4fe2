/*
 * Exposes an integer kept in the wrapped session under the key count.
 */
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common
{
    public class SessionCountObj
    {
        private System.Web.SessionState.HttpSessionState m_session;

        public SessionCountObj(System.Web.SessionState.HttpSessionState session)
        {
            m_session = session;
        }
        
        public int count
        {
            get
            {
                // Reading an absent count stores 1 and returns it, so the first read also sets up
                // the session value.
                if (m_session["count"] == null)
                {
                    m_session["count"] = 1;
                    return 1;
                }
                
                return (int)m_session["count"];
            }
            // Writes straight to the session; the object keeps no copy.
            set { m_session["count"] = value; }
        }

        public System.Web.SessionState.HttpSessionState GetSession()
        {
            return m_session;
        }
    }
}
