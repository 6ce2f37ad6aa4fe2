using System.Collections.Generic;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Calls of the desktop web tools agent.
    /// </summary>
    interface IWebtoolsAgentService
    {
        Dictionary<string, string> ValidateSecurityToken(string repoName, string securityToken, string webtoolsAgentVersion);
        Dictionary<string, object> GetAvailableExtensions(string webtoolsAgentVersion);
    }
}
