using System.Collections.Generic;
using Obnevio.WebAccess.Common.Util;

namespace Contracts.WebAccess
{
    /// <summary>
    /// Language and locale settings of the session.
    /// </summary>
    interface IUserSettingsServiceW
    {
        bool SetLanguage(string language, string repoName);
        void ResetLanguage(string repoName);
        void SetLocaleInfo(string repoName, BrowserLocaleInfo localeInfo);
        Dictionary<string, string> GetSupportedLanguages();
    }
}
