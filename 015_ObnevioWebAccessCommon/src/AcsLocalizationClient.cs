/*
 * Fetches a user's effective language, locale and time zone from a globalization HTTP endpoint and
 * returns them in an AcsLocalizationSettings whose fields start at built-in defaults. GetSettings
 * sends the session key and the caller's default language as headers. It copies only non-empty
 * values from the JSON reply over those defaults, then logs the outcome with the elapsed time. A
 * failed call leaves the defaults in place, so callers still get a usable object.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Web;
using System.IO;
using System.Net;
using System.Web.Script.Serialization;
using Obnevio.WebAccess.Common.Util;

namespace Obnevio.WebAccess.Common
{
    /// <summary>
    /// Class for interfacing with AcsLocalizationService, used to get the correct locale setting for the user
    /// </summary>
    public class AcsLocalizationClient
    {
        public static AcsLocalizationSettings GetSettings(string sessionKey, string defaultLanguage)
        {
            AcsLocalizationSettings settings = new AcsLocalizationSettings();

            // A null or empty session key skips the request and the log entry, and the defaults
            // are returned.
            if (string.IsNullOrEmpty(sessionKey))
            {
                return settings;
            }
            // response values
            Stopwatch sw = Stopwatch.StartNew();
            string url = "http://acs.service.consul/acs/globalization/setting";
            HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;
            request.Headers.Add("X-Lf-Acs-SessionKey", sessionKey);
            request.Headers.Add("Accept-Language", defaultLanguage);
            // The timeout is in milliseconds, so GetResponse gives up after 500 ms and the catch
            // below returns the defaults.
            request.Timeout = 500;
            request.UserAgent = "WebAccess";
            // Holds a summary for the one log line written at the end, whichever branch runs.
            string response = "";
            try
            {
                using (HttpWebResponse webResponse = request.GetResponse() as HttpWebResponse)
                {
                    if (webResponse.StatusCode == HttpStatusCode.OK)
                    {
                        JavaScriptSerializer jsonSerializer = new JavaScriptSerializer();
                        string respBody = new StreamReader(webResponse.GetResponseStream()).ReadToEnd().ToString();
                        Dictionary<string, string> jsonResponseObj = 
                            jsonSerializer.Deserialize<Dictionary<string, string>>(respBody);
                        // TryGetValue sets the out value to null when a key is missing, so the
                        // IsNullOrEmpty checks below keep the default for that field.
                        string lang, locale, timezone = "";
                        jsonResponseObj.TryGetValue("EffectiveLanguage", out lang);
                        jsonResponseObj.TryGetValue("EffectiveLocale", out locale);
                        jsonResponseObj.TryGetValue("EffectiveTimeZone", out timezone);

                        // For a reply of {"EffectiveLanguage":"fr-FR"}, only Language changes to
                        // fr-FR; Locale stays en-US and Timezone stays America/Los_Angeles.
                        if (!string.IsNullOrEmpty(lang))
                        {
                            settings.Language = lang;
                        }
                        if (!string.IsNullOrEmpty(locale))
                        {
                            settings.Locale = locale;
                        }
                        if (!string.IsNullOrEmpty(timezone))
                        {
                            settings.Timezone = timezone;
                        }

                        response = "Language=" + settings.Language + ", Locale=" + settings.Locale + ", Timezone=" + settings.Timezone;
                    }
                    else
                    {
                        // A non-OK status keeps the defaults; only the status code is recorded for
                        // the log.
                        response = string.Format("StatusCode {0}", webResponse.StatusCode);
                    }
                }
            }
            catch (Exception e)
            {
                // Timeouts, network errors and bodies the serializer cannot parse end up here; the
                // exception is logged and the defaults are returned.
                response = "Error '" + e.Message + "'";
                Logger.LogImportantException(e);
            }
            // Written at Important level on every path past the session-key check, with the time
            // since the stopwatch started.
            Logger.LogMessage(Logger.LogLevel.Important, "AcsLocalizationClient: {0} returned {1} in {2}ms", url, response, sw.ElapsedMilliseconds);
            return settings;
        }
    }

    /// <summary>
    /// Holder for the three settings; a new instance starts with the defaults in the fields below,
    /// which GetSettings overwrites one at a time.
    /// </summary>
    public class AcsLocalizationSettings
    {
        public string Language {
            get 
            {
                return _language;
            }
            set {
                _language = value;
            }
        }
        public string Locale {
            get
            {
                return _locale;
            }
            set
            {
                _locale = value;
            }
        }
        public string Timezone
        {
            get
            {
                return _timezone;
            }
            set
            {
                _timezone = value;
            }
        }
        /// <summary>
        /// Fallbacks used when the service is not called, fails, or omits a value.
        /// </summary>
        private string _language="en-US";
        private string _locale="en-US";
        private string _timezone="America/Los_Angeles";

    }

}
