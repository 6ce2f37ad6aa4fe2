using Contracts.WebAccess;
using Obnevio.WebAccess.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Script.Serialization;

namespace WebAccessServices.HttpHandlers
{
    /// <summary>
    /// Provide webtools agent related services
    /// </summary>
    class WebtoolsAgentService : BaseWAIHttpHandler, IWebtoolsAgentService
    {
        /// <summary>
        /// Validate if a SecurityToken is a valid Webtools Agent security token
        /// </summary>
        /// <param name="securityToken"></param>
        /// <returns>Returns a dictionary with a "success" flag and an "error" message</returns>
        [WAWebMethod]
        public Dictionary<string, string> ValidateSecurityToken(string repoName, string securityToken, string webtoolsAgentVersion)
        {
            // The token is only passed to the log through GetSafeSecurityToken. A null agent
            // version is logged as "<unknown>" rather than left blank.
            CallTracer.GetCallTracer().TraceMethod(null);
            Logger.LogMessage(Logger.LogLevel.Debug, "Validating security token '{0}', Webtools Agent Version '{1}'", WebtoolsHelpers.GetSafeSecurityToken(securityToken), webtoolsAgentVersion ?? "<unknown>");
            
            // Both keys are set before the try block, so callers always receive "success" and
            // "error", even when validation throws.
            Dictionary<string, string> result = new Dictionary<string, string>();
            // Unless the check below passes, the result stays as "0" (failure).
            result["success"] = "0";
            result["error"] = "";
            try
            {
                // A null or empty token is rejected before it reaches
                // WebtoolsHelpers.ValidateSecurityToken.
                if (!string.IsNullOrEmpty(securityToken) && WebtoolsHelpers.ValidateSecurityToken(securityToken))
                {
                    // the security token is valid
                    result["success"] = "1";
                }
                else
                {
                    // An invalid token is an expected outcome, so it is logged at Info level and
                    // leaves "error" empty.
                    Logger.LogMessage(Logger.LogLevel.Informational, "Invalid security token '{0}'", WebtoolsHelpers.GetSafeSecurityToken(securityToken));
                }
            }
            catch (Exception ex)
            {
                // On an exception, "success" stays "0" and "error" carries the full exception
                // text, including the stack trace.
                Logger.LogInformationalException(ex);
                result["error"] = ex.ToString();
            }

            return result;
        }

        /// <summary>
        /// Returns the version number of currently supported plugins for each client OS type.
        /// </summary>
        /// <returns>
        /// Returns a dictionary of product version for each client OS type.
        /// e.g. { "Win64": {"ProductVersion": "x.x.x.x", "InstallerSize": "x", "InstallerLocation": "Webtools/LfWebtools.exe"} }
        /// </returns>
        [WAWebMethod]
        public Dictionary<string, object> GetAvailableExtensions(string webtoolsAgentVersion)
        {
            // A failure anywhere in this method returns null instead of a dictionary, so callers
            // must handle null.
            CallTracer.GetCallTracer().TraceMethod(null);

            try
            {
                //key: client OS type (i.e. "Win64")
                //value: dictionary of ProductVersion (webtools version) and InstallerLocation (relative path to the webtools installer relative 
                //to the server's root directory) used to update agent if needed.
                Dictionary<string, object> result = new Dictionary<string, object>();
                // MapPath resolves the Webtools folder from the application root.
                var webtoolsDir = context.Server.MapPath("~/Webtools");
                var json = new JavaScriptSerializer();
                //key: client OS type
                //value: name of text documents that contains webtools version
                var filesToSearch = new Dictionary<string, string>();
                filesToSearch["Win64"] = "WebtoolsBuildNum.txt";
                // Each key is an OS type and its value is the name of the file holding that OS's
                // version. An OS is listed only when its version file exists.
                foreach (var os in filesToSearch.Keys)
                {
                    //path to file containing the plugin version.
                    var filePath = Path.Combine(webtoolsDir, filesToSearch[os]);
                    if (File.Exists(filePath))
                    {
                        var item = new Dictionary<string, object>();
                        // The version text is trimmed, so a trailing newline in the file does not
                        // reach the client.
                        item["ProductVersion"] = File.ReadAllText(filePath).Trim();
                        // Every OS entry points to the same installer path. The path is relative
                        // to the site root, e.g. "Webtools/LfWebtools.exe".
                        var installer = "Webtools/LfWebtools.exe";
                        item["InstallerLocation"] = installer;
                        // FileInfo.Length throws if the installer is missing. That exception makes
                        // the whole method return null.
                        var fileInfo = new FileInfo(HttpContext.Current.Server.MapPath($"~/{installer}"));
                        // The size is sent as a string in bytes, e.g. "1048576".
                        item["InstallerSize"] = fileInfo.Length.ToString();
                        result[os] = item;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Logger.LogInformationalException(ex);
                return null;
            }
        }
    }

}
