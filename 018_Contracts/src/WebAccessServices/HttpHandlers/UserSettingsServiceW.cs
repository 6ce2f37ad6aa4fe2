/*
 * Web methods that keep a user's interface language and browser locale in step across the cached
 * session info, response cookies and, where a repository name is given, that repository's stored
 * user settings. Each method traces the call, looks up the cached session info by session id,
 * updates it, and adds the matching cookies to the response. Repository settings updates run in
 * their own try block, and any failure there is ignored so the session and cookie changes still go
 * through. Any other exception is passed through ErrorHandler.Standardize and rethrown. The last
 * method builds the language picker list from the configured installed languages.
 */
using Obnevio.WebAccess.Common;
using Obnevio.WebAccess.Common.UserSettings;
using Obnevio.WebAccess.Common.Util;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using System.Web.SessionState;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// 
    /// </summary>
    public class UserSettingsServiceW : BaseWAIHttpHandler, IReadOnlySessionState, IRequiresSessionState, Contracts.WebAccess.IUserSettingsServiceW
    {
        /// <summary>
        /// 
        /// </summary>
        /// <param name="language"></param>
        /// <param name="repoName"></param>
        [WAWebMethod]
        public bool SetLanguage(string language, string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WebAccessSessionInfo sessionInfo = WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID);

                bool retVal;

                // An unlicensed language is replaced with en-US and the method then returns false,
                // so the caller learns the requested language was not applied while the session
                // still gets a usable culture.
                if (License.GetLicense().HasLanguage(language))
                {
                    retVal = true;
                }
                else
                {
                    language = "en-US";

                    retVal = false;
                }

                Culture.SetThreadCurrentUICulture(language);

                // Reads the name back from the thread so the session, settings and cookie all
                // store the culture actually applied rather than the raw request string.
                language = Thread.CurrentThread.CurrentUICulture.Name;

                // With no repository name, only the session and cookie are changed.
                if (!String.IsNullOrEmpty(repoName))
                {
                    // SetLanguage does not require repoName by not considered mandatory
                    try
                    {
                        WAUserSettings settings = ConnectionManager.GetSettingsHelper(WASession, repoName);
                        settings.Language = language;
                        settings.Update();
                    }
                    catch
                    {
                        // Error setting user language for the repository
                        // Ignore
                    }
                }
                // Both session fields get the same value, so a later read of either sees the new
                // language.
                sessionInfo.SessionLanguage = language;
                sessionInfo.LastLanguage = language;
                HttpCookie languageCookie = HttpCookieFactory.GetCookie(context.Request, "LastLanguage", language, false);
                // The language cookie lasts 30 days, longer than the 7-day offset cookies written
                // by SetLocaleInfo.
                languageCookie.Expires = System.DateTime.Now.AddDays(30);

                context.Response.Cookies.Add(languageCookie);

                return retVal;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="repoName"></param>
        [WAWebMethod]
        public void ResetLanguage(string repoName)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WebAccessSessionInfo sessionInfo = WebAccessSessionInfo.GetCachedSessionInfo(context.Session.SessionID);

                // Sending the LastLanguage cookie back with an expiry in the past makes the
                // browser delete it.
                HttpCookie languageCookie = HttpCookieFactory.GetCookie(context.Request, "LastLanguage", null, false);
                languageCookie.Expires = DateTime.Now.AddDays(-10);
                context.Response.Cookies.Add(languageCookie);

                // The culture now comes from the request's browser languages, and the session
                // fields below read it back from the thread.
                Culture.SetBrowserDefaultUICulture(context.Request);

                try
                {
                    // repoName is not checked here, so a null or unknown name only fails inside
                    // this block, where the error is ignored.
                    WAUserSettings settings = ConnectionManager.GetSettingsHelper(WASession, repoName);
                    // A null language in the repository settings clears the user's stored choice.
                    settings.Language = null;
                    settings.Update();
                }
                catch
                {
                    // Error setting user langauge for the repository
                    // Ignore
                }
                sessionInfo.SessionLanguage = Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
                sessionInfo.LastLanguage = Thread.CurrentThread.CurrentUICulture.IetfLanguageTag;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="repoName"></param>
        /// <param name="localeInfo"></param>
        [WAWebMethod]
        public void SetLocaleInfo(string repoName, BrowserLocaleInfo localeInfo)
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WebAccessSessionInfo sessionInfo = WebAccessSessionInfo.GetCachedSessionInfo(HttpContext.Current.Session.SessionID);

                // A null localeInfo fails here and reaches the caller as a standardized error.
                sessionInfo.UTCOffset = localeInfo.utcOffset;
                sessionInfo.DSTOffset = localeInfo.dstOffset;
                // Marks the session's offsets as set from the browser.
                sessionInfo.InitializedOffset = true;

                // Update the offsets in a cookie
                HttpCookie utcOffsetCookie = HttpCookieFactory.GetCookie(context.Request, "_UTCOffset", localeInfo.utcOffset.ToString(), false);
                utcOffsetCookie.Expires = DateTime.Now.AddDays(7);
                context.Response.Cookies.Add(utcOffsetCookie);

                HttpCookie dstOffsetCookie = HttpCookieFactory.GetCookie(context.Request, "_DSTOffset", localeInfo.dstOffset.ToString(), false);
                dstOffsetCookie.Expires = DateTime.Now.AddDays(7);
                context.Response.Cookies.Add(dstOffsetCookie);
                                
                if (!String.IsNullOrEmpty(repoName))
                {
                    // Only with a repository name is the connection manager told about the new
                    // offsets for that repository.
                    ConnectionManager.GetConnectionManager(context.Session).NotifyTimeZoneChange(localeInfo.utcOffset, localeInfo.dstOffset, repoName, context.Session);
                }
                // An empty or missing separator leaves the session's current value as it is.
                if (!(String.IsNullOrEmpty(localeInfo.thousandsSeparator)))
                {
                    sessionInfo.BrowserNumberSeparators.ThousandsSeparator = localeInfo.thousandsSeparator;
                }
                if (!(String.IsNullOrEmpty(localeInfo.decimalSeparator)))
                {
                    sessionInfo.BrowserNumberSeparators.DecimalSeparator = localeInfo.decimalSeparator;
                }

            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        [WAWebMethod]
        public Dictionary<string, string> GetSupportedLanguages()
        {
            CallTracer.GetCallTracer().TraceMethod();

            try
            {
                WAConfiguration configuration = WAConfigHelper.GetConfiguration();
                var languages = new Dictionary<string, string>();
                // Each entry maps a language id to a URL-encoded display name.
                foreach (KeyValuePair<string, string> language in configuration.InstalledLanguages)
                {
                    string id = language.Key;
                    // The display name becomes the key of the result, so two languages with the
                    // same decoded name make Add throw, and the error is standardized below.
                    string displayName = System.Web.HttpContext.Current.Server.UrlDecode(language.Value);
                    // The script tags are mapped to region cultures: zh-Hans is returned as zh-CN
                    // and zh-Hant as zh-HK, while every other id, pt-BR included, is returned as
                    // it is.
                    if (id.Equals("zh-Hans"))
                    {
                        languages.Add(displayName, "zh-CN");
                    }
                    else if (id.Equals("zh-Hant"))
                    {
                        languages.Add(displayName, "zh-HK");
                    }
                    else if (id.Equals("pt-BR"))
                    {
                        languages.Add(displayName, "pt-BR");
                    }
                    else
                    {
                        languages.Add(displayName, id);
                    }
                }
                // The result maps display name to culture id, the reverse of the configuration's
                // id-to-name order.
                return languages;
            }
            catch (Exception e)
            {
                throw ErrorHandler.Standardize(e);
            }
        }
    }
}
