/*
 * Connects the web app to a WOPI client. It reads the client's settings from configuration,
 * serializes its app and URL table as JSON, builds client URLs for documents and uploaded files,
 * and builds host DocView URLs. WopiHostUrl and WopiPhysicalFile implement the WOPI library's
 * interfaces, one for host page links and one for reading uploaded files by token. WopiHelper's
 * URL methods take the session's ConnectionManager and repository and wrap them in a WopiUtil
 * before calling WopiUrl.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Script.Serialization;
using Obnevio.Integration.Wopi;
using Obnevio.RepositoryAccess;
using Obnevio.WebAccess.Common.Util;
using Web.Util.Cloud;

namespace Obnevio.WebAccess.Common.Wopi
{
    internal class WopiHostUrl : IWopiHostUrl
    {
        public string GetHostEditUrl(HttpContext context, string repositoryName, int docId, string extension)
        {
            return 
            WopiHelper.GetWABaseUrlAndPath(context.Request, repositoryName) + 
            string.Format("/DocView.aspx?db={0}&docid={1}#?openmode=OFFICE_EDIT", repositoryName, docId);
        }

        /// <summary>
        /// The version parameter is added only for a positive version: repository R, doc 42 and
        /// version 3 give ".../DocView.aspx?db=R&amp;docid=42&amp;version=3#?openmode=OFFICE",
        /// while version 0 leaves out "&amp;version=3".
        /// </summary>
        public string GetHostViewUrl(HttpContext context, string repositoryName, int docId, int version, string extension)
        {
            return 
            WopiHelper.GetWABaseUrlAndPath(context.Request, repositoryName) + 
            string.Format("/DocView.aspx?db={0}&docid={1}" + (version > 0 ? string.Format("&version={0}", version) : "") + "#?openmode=OFFICE",
                repositoryName, docId);
        }
    }

    internal class WopiPhysicalFile : IWopiPhysicalFile
    {
        public WopiPhysicalFileInfo GetFileInfo(string fileToken)
        {
            Token token = Token.Parse(fileToken);
            WopiPhysicalFileInfo fileInfo = new WopiPhysicalFileInfo();
            fileInfo.Name = UploadManager.GetFileName(token);
            // Leading and trailing dots are trimmed, so ".docx" becomes "docx".
            fileInfo.Extension = UploadManager.GetFileExt(token).Trim('.');
            fileInfo.Size = UploadManager.GetFileSize(token);
            fileInfo.LastModified = UploadManager.GetLastModifiedDate(token);
            // The stream is opened only when the delegate is called, not when the info is built.
            fileInfo.GetReadStream = delegate()
            {
                return UploadManager.OpenFileReadStream(token);
            };
            fileInfo.Token = fileToken;
            return fileInfo;
        }
    }

    public class WopiHelper
    {
        public static bool IsSupported(string extension)
        {
            // An extension counts as supported when a view action URL is configured for it.
            return !string.IsNullOrEmpty(GetActionUrl(extension, WopiAction.View));
        }

        public static string GetActionUrl(string extension, WopiAction action)
        {
            return WAConfigHelper.GetConfiguration().OfficeWebAppsSettings.GetActionUrl(extension, action);
        }

        public static Dictionary<string, WopiInfo> GetWopiInfos()
        {
            return WAConfigHelper.GetConfiguration().OfficeWebAppsSettings.GetWopiInfos();
        }

        /// <summary>
        /// Copies a WopiInfo with its URL keys turned into strings, since JavaScriptSerializer
        /// needs string dictionary keys.
        /// </summary>
        class WopiInfoForSerialize
        {
            public string AppName;
            public Dictionary<string, string> Urls = new Dictionary<string, string>();

            public WopiInfoForSerialize(WopiInfo wopiInfo)
            {
                AppName = wopiInfo.AppName;

                Urls = wopiInfo.Urls.ToDictionary(p => p.Key.ToString(), p => p.Value);
            }
        }

        public static string GetWopiInfosJson()
        {
            try
            {
                var wopiInfos = GetWopiInfos();
                // Returns the JSON literal "null" here and on any error, so the result is always
                // valid JSON.
                if (wopiInfos == null) return "null";
                var wopiInfosForSerialize = wopiInfos.ToDictionary(p => p.Key, p => new WopiInfoForSerialize(p.Value));
                return new JavaScriptSerializer().Serialize(wopiInfosForSerialize);
            }
            catch (Exception ex)
            {
                Logger.LogCriticalException(ex);
                return "null";
            }
        }

        public static string GetWopiClientBaseUrl()
        {
            return WAConfigHelper.GetConfiguration().OfficeWebAppsSettings.BaseUrl;
        }

        internal static string GetWABaseUrl(HttpRequest request, string repositoryName)
        { 
            string cloudUrlPattern = ConfigurationManager.AppSettings["CloudUrlPattern"];
            // Without a cloud URL pattern, the base is the scheme and authority of the referring
            // page, or of this request when there is no referrer or reading it throws.
            if (string.IsNullOrEmpty(cloudUrlPattern))
            {
                Uri parent = null;
                try
                {
                    parent = request.UrlReferrer;
                }
                catch (Exception)
                { }
                if (parent == null)
                {
                    parent = request.Url;
                }
                return String.Format("{0}://{1}", parent.Scheme, parent.Authority);
            }

            // modify the pattern to support format string directly
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"\$\{(\d+)\}");
            cloudUrlPattern = reg.Replace(cloudUrlPattern, "{$1}");
            String wabaseUrl = String.Format(cloudUrlPattern, repositoryName).TrimEnd(new char[] { '/' });
            return wabaseUrl;
        }

        internal static string GetWABaseUrlAndPath(HttpRequest request, string repositoryName)
        {
            return WopiUrl.GetWopiServerBaseUrlAndPath(request, repositoryName);
        }

        public static bool IsEnabled()
        {
            // In cloud mode the account's feature flags are loaded before Enabled is read.
            if (OperationMode.Mode == Mode.Cloud)
            { 
                var claims = ClaimsReader.GetCurrentClaims();
                var flags = FeatureFlagsManager.GetFeatureFlags(claims.AccountId);      // this will enable the flags
            }
                return WAConfigHelper.GetConfiguration().OfficeWebAppsSettings.Enabled;
        }

        public static void Initialize()
        {
            CallTracer.GetCallTracer().TraceMethod(null);
            // Errors are logged and not rethrown, so initialization continues even if the flags or
            // configuration cannot be read.
            try
            {
                WopiHelper.IsEnabled();
            }
            catch (Exception ex)
            {
                Logger.LogImportantException(ex);
            }
        }

        public static string GetWopiClientUrl(HttpContext context, String repository, int docId, int version, 
            string extension, WopiAction wopiAction, bool readOnly)
        {
            ConnectionManager connMgr = ConnectionManager.GetConnectionManager(context.Session);
            WARepository waRepository = connMgr.GetRepositoryByName(repository);
            // A repository that is not logged in raises ConnectionException, and a logged-in one
            // with an unsupported extension gets an empty string instead of a URL.
            if (ConnectionManager.IsLoggedIn(waRepository))
            {
                if (!IsSupported(extension))
                {
                    return string.Empty;
                }
                // The current UI culture's IETF tag, such as "en-US", is passed along with the
                // read-only flag in the session context.
                return WopiUrl.GetWopiClientUrl(context, new WopiUtil(connMgr, waRepository),
                    repository, docId, version, extension, wopiAction, new WopiSessionContext {  ReadOnly = readOnly }, System.Threading.Thread.CurrentThread.CurrentUICulture.IetfLanguageTag);
            }
            else
            {
                throw new ConnectionException(repository);
            }
        }

        public static bool HasWopiLock(WARepository repo, DocumentInfo document)
        {
            int id = document.Id;
            // No connection manager is given here, so the WopiUtil is built from the repository
            // alone.
            return WopiFileApi.HasWopiLock(new WopiUtil(null, repo), document);
        }

        //cloud only
        public static string GetHostEditUrl(HttpContext context, string repositoryName, int docId, string extension)
        {
            // Returns an empty string outside cloud mode.
            if (OperationMode.Mode != Mode.Cloud) return string.Empty;

            WopiHostUrl urlProvider = new WopiHostUrl();
            return urlProvider.GetHostEditUrl(context, repositoryName, docId, extension);
        }

        public static string GetWopiClientUrl(HttpContext context, String repositoryName, string fileToken)
        {
            // Unlike the document overload, this one checks neither login nor extension support
            // before asking WopiUrl for the URL.
            ConnectionManager connMgr = ConnectionManager.GetConnectionManager(context.Session);
            WARepository waRepository = connMgr.GetRepositoryByName(repositoryName);
            string workerUrl = WopiUrl.GetWopiClientUrl(context, new WopiUtil(connMgr, waRepository), repositoryName, fileToken);
            return workerUrl;
        }
    }
}
