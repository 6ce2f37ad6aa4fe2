/*
 * Writes one stylesheet link tag for a named bundle when the control renders, and chooses between
 * a CDN copy and a local copy. Render hands off to RenderImpl, which gets a CDN base path from
 * CDNUtil and lets the disablecdn query value turn the CDN off. Only the local URL carries the
 * version folder and, through GetRepoParam, a repo query.
 */
using System;
using System.Web;
using System.Web.UI;
using Obnevio.WebAccess.Common.Util;
using Web.Util;

namespace Obnevio.WebAccess.Common.UtilControls
{
    public class CssIncluder : Control
    {
        public static readonly string JavaScriptVersion = ScriptIncluder.JavaScriptVersion;
        private static string version = "v" + JavaScriptVersion + "/";

        public string CompFile { get; set; }
        public string BasePath { get; set; }
        public string RepoName { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            RenderImpl(writer);
        }

        /// <summary>
        /// Any exception while checking the mode or the name is swallowed, so a failure only drops
        /// the repo parameter from the URL.
        /// </summary>
        private string GetRepoParam()
        {
            try
            {
                // The repository parameter is added only in cloud mode, and only on local URLs.
                if (OperationMode.Mode == Mode.Cloud && !string.IsNullOrEmpty(this.RepoName))
                {
                    return string.Format("?repo={0}", this.RepoName);
                }
            }
            catch (Exception)
            { }
            return "";
        }

        private void RenderImpl(HtmlTextWriter writer)
        {
            string cdnPath = CDNUtil.GetCDNPath();
            bool useCdn = !string.IsNullOrEmpty(cdnPath);

            if (StringUtil.GetBooleanValue(Context.Request.QueryString["disablecdn"], false))
            {
                useCdn = false;
            }

            // With BasePath "/app/", version "vN/", CompFile "Main" and repo "R" in cloud mode,
            // this gives "/app/vN/assets/Main.min.css?repo=R".
            string fallbackCssUrl = string.Format("{0}{1}assets/{2}.min.css{3}", string.IsNullOrEmpty(BasePath) ? string.Empty : BasePath, version, CompFile, this.GetRepoParam());
            
            if (useCdn)
            {
                string link = string.Format("{0}/assets/{1}.min.css", cdnPath, CompFile.ToLowerInvariant());
                string cdnCssSrc = string.Format("<link type='text/css' rel='stylesheet' href='{0}' />", link);

                writer.WriteLine(cdnCssSrc);
            }
            else
            { 
                writer.WriteLine(string.Format("<link type='text/css' rel='stylesheet' href='{0}' />", fallbackCssUrl));
            }
        }
    }
}
