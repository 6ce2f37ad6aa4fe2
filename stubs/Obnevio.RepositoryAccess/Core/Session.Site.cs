// Stand-in for the repository client SDK: the time zone a session gives dates in; whether its connection is encrypted; the server's version.
using System;

namespace Obnevio.RepositoryAccess
{
    public partial class Session
    {
        TimeZoneInfo m_timeZone;

        /// <summary>The session's time zone; this machine's until it is set.</summary>
        public TimeZoneInfo TimeZone
        {
            get { return m_timeZone ?? TimeZoneInfo.Local; }
            set { m_timeZone = value; }
        }

        /// <summary>False: the stand-in's sessions read the store on this machine, over no network connection.</summary>
        public bool IsSecure
        {
            get { return false; }
        }

        /// <summary>The version of the server the session is connected to.</summary>
        public string ServerVersion
        {
            get { return new Server(this).Version; }
        }
    }
}
