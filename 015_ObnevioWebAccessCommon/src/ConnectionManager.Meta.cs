using System;
using System.Web.SessionState;
using Obnevio.RepositoryAccess;

namespace Obnevio.WebAccess.Common
{
    public partial class ConnectionManager
    {
        /// <summary>
        /// The browser's time zone changed (offsets from UTC in minutes, standard and daylight):
        /// the signed-in repository's session converts its dates with it from now on.
        /// </summary>
        public void NotifyTimeZoneChange(int utcOffset, int dstOffset, string repositoryName, HttpSessionState session)
        {
            WARepository repo = GetRepositoryHelper(session, repositoryName);
            string id = "UTC" + (utcOffset < 0 ? "-" : "+") + TimeSpan.FromMinutes(Math.Abs(utcOffset)).ToString(@"hh\:mm");
            ((Session)repo.Session).TimeZone = TimeZoneInfo.CreateCustomTimeZone(id, TimeSpan.FromMinutes(utcOffset), id, id);
        }
    }
}
