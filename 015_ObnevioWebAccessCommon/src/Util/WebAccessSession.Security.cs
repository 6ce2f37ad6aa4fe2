using System.Collections.Generic;

namespace Obnevio.WebAccess.Common.Util
{
    public partial class WebAccessSession
    {
        /// <summary>The web app sessions alive in this process.</summary>
        internal static IEnumerable<WebAccessSession> AllSessions
        {
            get { return s_sessions.Values; }
        }
    }
}
