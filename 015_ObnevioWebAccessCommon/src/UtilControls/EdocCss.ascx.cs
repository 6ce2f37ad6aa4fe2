using System;
using System.Collections.Concurrent;
using System.Web;
using System.Web.UI;
using System.IO;
using System.Text;
using Obnevio.WebAccess.Common.Util;
namespace Obnevio.WebAccess.Common.UtilControls
{
    public class EdocCss : System.Web.UI.Control
    {
        private const string iconPath = "assets/images/icons/edocs/";

        /// <summary>
        /// Name of the repository. If provided, then the css will have the repo name appended and the cache will be segregated per repo
        /// </summary>
        public string RepoName { get; set; }

        public string GetCss()
        {
            // Normalising the name in place also changes RepoName as seen by BuildUrl and by later
            // callers.
            if (RepoName == null)
                RepoName = ""; //Some callers can have null. We need a dictionary key, so we force to empty string

            RepoName = RepoName.ToLowerInvariant();
            // With disablecdn set, the whole shared cache is cleared for every repository, and the
            // CSS built for this request goes back into the shared cache.
            var disableCDN = StringUtil.GetBooleanValue(Context.Request.QueryString["disablecdn"], false);
            if (disableCDN)
                cachedCss.Clear();

            String css;
            if (cachedCss.TryGetValue(RepoName, out css))
                return css;

            css = BuildCss(iconPath, disableCDN);
            cachedCss[RepoName] = css;
            return css;
        }

        private string BuildUrl(string edocFile, bool disableCDN)
        {
            string cdnPath = CDNUtil.GetCDNPath();
            if (!string.IsNullOrEmpty(cdnPath) && !disableCDN)
            {
                // CDN URLs are lower-cased and carry no repo parameter, so every repository gets
                // the same icon URLs.
                return string.Format("{0}/{1}{2}", cdnPath, iconPath.ToLowerInvariant(), edocFile.ToLowerInvariant());
            }
            else
            {
                string repoParam = "";

                // Only cloud mode with a non-empty repository adds "?repo=name", for example
                // "assets/images/icons/edocs/pdf.png?repo=sales".
                if (OperationMode.Mode == Mode.Cloud && !string.IsNullOrEmpty(RepoName))
                    repoParam = string.Format("?repo={0}", RepoName);

                return string.Format("{0}{1}{2}", iconPath, edocFile, repoParam);
            }
        }

        private string BuildCss(String path, bool disableCDN)
        {
            StringBuilder sb = new StringBuilder();

            foreach (var edocFile in Directory.EnumerateFiles(Context.Server.MapPath("~/" + path)))
            {
                var fileNoExt = Path.GetFileNameWithoutExtension(edocFile);
                // A file "pdf.png" gives the rule ".Edoc.pdf", so the class name follows the file
                // name with its extension removed.
                var cssClassName = ".Edoc." + fileNoExt;
                sb.AppendFormat("{0} {{ background-image: url(\"{1}\"); }}\r\n", cssClassName, BuildUrl(Path.GetFileName(edocFile), disableCDN));
            }

            return sb.ToString();
        }

        protected override void Render(HtmlTextWriter output)
        {
            output.Write("<style type='text/css'>{0}</style>", GetCss());
        }

        /// <summary>
        /// Static, so it is shared across all requests and controls until the process ends or
        /// disablecdn clears it.
        /// </summary>
        static ConcurrentDictionary<string, string> cachedCss = new ConcurrentDictionary<string, string>();
    }
}
