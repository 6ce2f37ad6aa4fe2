using System.Globalization;
using System.Web.SessionState;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// The locale (formats of dates and numbers) of a repository connection.
    /// </summary>
    public static class ConnectionLocale
    {
        /// <summary>Sets the locale of the session's signed-in connection to a repository.</summary>
        public static void UpdateLocale(string repositoryName, string locale, ConnectionManager connectionManager, HttpSessionState session)
        {
            WARepository repo = ConnectionManager.GetRepositoryHelper(session, repositoryName);
            ((Obnevio.RepositoryAccess.Session)repo.Session).Locale = CultureInfo.GetCultureInfo(locale);
        }
    }
}
