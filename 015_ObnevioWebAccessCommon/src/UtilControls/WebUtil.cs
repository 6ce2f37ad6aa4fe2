/*
 * ASP.NET Web Forms controls that render localized text, locale-specific stylesheet links and
 * script tags. Localizer and LocalizedButton take their strings from StringTable. Script and
 * ScriptIncluder put a "v<assembly file version>/" prefix on local script paths, or switch to a
 * configured CDN path instead. LocalizedCssIncluder and ScriptIncluder add a repo query parameter
 * in cloud mode. Script builds its version prefix from ScriptIncluder.JavaScriptVersion.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using Obnevio.WebAccess.Common.Util;
using Obnevio.WebAccess.Common.UtilControls;
using Obnevio.WebAccess.Resources;
using System.Web.Script.Serialization;
using System.Globalization;

namespace Obnevio.WebAccess.Common.UtilControls
{
	public class LocalizedButton : HtmlButton
	{
		/// <summary>
		/// Has a setter only: setting the key in markup stores the looked-up text in InnerText.
		/// </summary>
		public string LabelKey { set { InnerText = StringTable.GetString(value); } }
	}
	public class LocalizedCssIncluder : Control
	{
		/// <summary>
		/// A format string whose {0} receives the two-letter language, e.g. "css/{0}/site.css" with
		/// culture "de-DE" gives "css/de/site.css".
		/// </summary>
		public string CssPath { get; set; }
		public string RepoName { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
			try
			{
				String lang = System.Globalization.CultureInfo.CurrentUICulture.IetfLanguageTag;
				if (String.IsNullOrEmpty(lang))
					return;
				// Drops the region, so "fr-CA" becomes "fr".
				if (lang.Length > 2)
					lang = lang.Substring(0, 2);
				// English gets no extra stylesheet.
				if (lang == "en")
					return;
				String loc = String.Format(CssPath, lang);
				// The link is written only when the formatted path exists as a file on the server.
				if (System.IO.File.Exists(HttpContext.Current.Server.MapPath(loc)))
				{
					string repoParam = "";
					if (OperationMode.Mode == Mode.Cloud
					&& !string.IsNullOrEmpty(RepoName))
					{
						repoParam = string.Format("?repo={0}", RepoName);
					}
					writer.Write("<link type='text/css' rel='stylesheet' href='{0}{1}' />", loc, repoParam);
				}
			}
			catch (Exception ex)
			{
				// Errors are logged and swallowed, so the page renders without the stylesheet.
				Logger.LogCriticalException(ex);
			}
		}
	}

	public class Localizer : Control
	{
		public string Key { get; set; }
		public string Arguments { get; set; }
		/// <summary>
		/// Replaceable lookup; the constructor sets it to StringTable.GetString.
		/// </summary>
		public Func<string, string> LookupFunction { get; set; }

		public Localizer()
		{
			LookupFunction = StringTable.GetString;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (String.IsNullOrEmpty(Key)) return;
			string s = LookupFunction(Key);
			if (!String.IsNullOrEmpty(Arguments))
			{
				// The looked-up string is used as the format pattern, and the text is HTML-encoded
				// only after formatting.
				s = String.Format(s, MakeArgumentArray(Arguments));
			}
			writer.WriteEncodedText(s);
		}

		private Object[] MakeArgumentArray(string arguments)
		{
			// A leading '[' marks a JSON string array, so "[\"a\",\"b\"]" yields two format
			// arguments; any other text becomes the single argument.
			if (arguments[0] == '[')
			{
				Object[] argArray = new JavaScriptSerializer().Deserialize<String[]>(arguments);
				return argArray;
			}
			return new Object[] { arguments };
		}
	}

	public class Script : Control
	{
		/// <summary>
		/// Built once, from ScriptIncluder.JavaScriptVersion.
		/// </summary>
		private static String version = "v" + ScriptIncluder.JavaScriptVersion + "/";
		public String type { get; set; }
		public String src { get; set; }
		public bool useCdn { get; set; }
		public string basePath { get; set; }

		private string GetPrefixPath(string srcPath, string basePath)
		{
			var redirectPath = version;
			string cdnPath = CDNUtil.GetCDNPath();
			if (useCdn && !string.IsNullOrEmpty(cdnPath))
			{
				redirectPath = cdnPath + "/";
				return redirectPath + srcPath.ToLowerInvariant();
			}
			return (basePath ?? string.Empty) + redirectPath + srcPath;
		}

		protected override void Render(HtmlTextWriter writer)
		{
			string srcPath = this.src;
			// A non-empty ProfileAngular query value swaps in the debug build. Any exception keeps
			// the original path.
			if (srcPath == "js-src/angularjs/angular-1.8.2.js")
			{
				try
				{
					string angularDebugInut = "";
					if (Context != null && Context.Request != null)
					{
						angularDebugInut = Context.Request.QueryString["ProfileAngular"];
					}
					if (!string.IsNullOrEmpty(angularDebugInut))
					{
						srcPath = "js-src/angularjs/angular-1.8.2.debug.js";
					}
				}
				catch
				{
				}

			}
			var typePart = "";
			var srcPart = "";
			if (!string.IsNullOrEmpty(type))
			{
				typePart = string.Format(" type=\"{0}\"", type);
			}
			if (!string.IsNullOrEmpty(srcPath))
			{
				srcPart = string.Format(" src=\"{0}\"", GetPrefixPath(srcPath, basePath));
			}
			writer.Write("<script{0}{1}></script>", typePart, srcPart);
		}
	}

	public class ScriptIncluder : Control
	{
		/// <summary>
		/// The file version of the executing assembly, used as a cache-busting path segment.
		/// </summary>
		public static readonly String JavaScriptVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location).FileVersion;
		private static String version = "v" + JavaScriptVersion + "/";
		public String CompFile { get; set; }
		public String ScriptDirectory { get; set; }
		public String BasePath { get; set; }
		public string RepoName { get; set; }

		protected override void Render(HtmlTextWriter writer)
		{
			RenderImpl(writer);
		}

		/// <summary>
		/// Any exception yields an empty parameter.
		/// </summary>
		private string GetRepoParam()
		{
			try
			{
				if (OperationMode.Mode == Mode.Cloud
				&& !string.IsNullOrEmpty(RepoName))
				{
					return string.Format("?repo={0}", RepoName);
				}

			}
			catch (Exception)
			{
			}
			return "";
		}

		private void RenderImpl(HtmlTextWriter writer)
		{
			if (string.IsNullOrEmpty(CompFile))
			{
				return;
			}
			string _cdnPath = CDNUtil.GetCDNPath();
			bool _useCdn = !string.IsNullOrEmpty(_cdnPath);
			// disablecdn in the query string forces local paths even when a CDN is configured.
			if (StringUtil.GetBooleanValue(Context.Request.QueryString["disablecdn"], false))
			{
				_useCdn = false;
			}
			var basePathPart = string.IsNullOrEmpty(BasePath) ? string.Empty : BasePath;
			var defaultScript = string.Format("<script type='text/javascript' src='{0}{3}js-src/comp/{1}.js{2}'></script>",
				basePathPart, CompFile, GetRepoParam(), version);
			if (_useCdn)
			{
				// The CDN URL lowercases CompFile and carries neither the version prefix nor the
				// repo parameter.
				var url = string.Format("{0}/js-src/comp/{1}.js", _cdnPath, CompFile.ToLowerInvariant());
				string script = string.Format("<script type='text/javascript' src='{0}'></script>", url);
				writer.WriteLine(script);
			}
			else
			{
				writer.WriteLine(defaultScript);
			}
		}
	}
}
