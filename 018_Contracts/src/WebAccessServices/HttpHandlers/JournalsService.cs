using System.Web.Services;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Resources;
using Obnevio.WebAccess.WebStorage;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Web service for entry properties page.  
    /// </summary>
    public class JournalsService : BaseWAIHttpHandler, System.Web.SessionState.IReadOnlySessionState, Contracts.WebAccess.IJournalsService
    {
    }
}
