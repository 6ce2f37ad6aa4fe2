/*
 * Builds the URLs that connect a WOPI client with this host: the server base URL, the WOPISrc of a
 * file, and the client action URL a browser opens. Base URLs come either from the request, or a
 * same-host referrer, or from the CloudUrlPattern app setting filled in with the repository name.
 * File ids come from the FileIdGenerator, and tokens and their expiry come from the connection.
 */
using System;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.Integration.Wopi
{
  class WopiUrl
  {
    internal static string GetWopiServerBaseUrl(HttpRequest request, string repositoryName)
    {
      string cloudUrlPattern = ConfigurationManager.AppSettings["CloudUrlPattern"];
      if (string.IsNullOrEmpty(cloudUrlPattern))
      {
        Uri uri = null;
        try
        {
          // Reading UrlReferrer can throw on a malformed header, so any failure falls back to the
          // request URL, as does a referrer that names another host.
          uri = request.UrlReferrer;
        }
        catch { }
        // Only the host is compared, so a same-host referrer with another scheme or port supplies
        // its own scheme and authority.
        if (uri == null || !string.Equals(uri.Host, request.Url.Host, StringComparison.OrdinalIgnoreCase))
        {
          uri = request.Url;
        }

        return string.Format("{0}://{1}", uri.Scheme, uri.Authority);
      }

      // Turns "${n}" placeholders into string.Format's "{n}"; a pattern ending "/${0}/" with
      // repository "sales" becomes ".../sales" once the trailing slash is trimmed. Only index 0
      // has an argument, so "${1}" or any other literal brace makes string.Format throw
      // FormatException.
      Regex regex = new Regex(@"\$\{(\d+)\}");
      cloudUrlPattern = regex.Replace(cloudUrlPattern, m => string.Format("{{{0}}}", m.Groups[1].Value));

      string url = string.Format(cloudUrlPattern, repositoryName).TrimEnd('/');

      return url;
    }

    public static string GetWopiServerBaseUrlAndPath(HttpRequest request, string repositoryName)
    {
      // ApplicationPath is the virtual root, which starts with '/', and is appended right after
      // the authority.
      return string.Format("{0}{1}", GetWopiServerBaseUrl(request, repositoryName), request.ApplicationPath);
    }

    internal static string GetWopiServerUrl(HttpContext context, WopiUtilBase wopiUtil, string repository, int docId, int version)
    {
      // The token is appended as Connection.GetAccessToken returns it, without URL encoding.
      return string.Format("{0}?access_token={1}", GetWopiSrc(context, wopiUtil, repository, docId, version), wopiUtil.Connection.GetAccessToken(repository));
    }

    internal static string GetWopiSrc(HttpContext context, WopiUtilBase wopiUtil, string repository, int docId, int version)
    {
      HttpRequest request = context.Request;

      string wopiServerBaseUrlAndPath = GetWopiServerBaseUrlAndPath(request, repository);

      return string.Format("{0}/wopi/files/{1}",
                                      wopiServerBaseUrlAndPath,
                                      wopiUtil.FileIdGenerator.GetWopiUniqueFileId(context, repository, docId, version));
    }

    public static string GetWopiClientUrl(HttpContext context, WopiUtilBase wopiUtil, string repository, int docId, int version, string extension, WopiAction wopiAction, WopiSessionContext wopiSessionContext, string ietfLanguageTag)
    {
      HttpRequest request = context.Request;

      // When discovery gives no action URL, the method returns string.Empty rather than a partial
      // link.
      string action = WopiDiscovery.GetActionUrl(extension, wopiAction, ietfLanguageTag);
      if (string.IsNullOrEmpty(action))
      {
        return string.Empty;
      }

      Uri actionUri = new Uri(action);

      string wopiSrc = GetWopiSrc(context, wopiUtil, repository, docId, version);

      string accessTokenString = wopiUtil.Connection.GetAccessToken(repository);
      long accessTokenTtl = wopiUtil.Connection.GetAccessTokenExpiration(repository, accessTokenString);

      string encodeWopiSrc = HttpUtility.UrlEncode(wopiSrc);
      string encodedAccessTokenString = HttpUtility.UrlEncode(accessTokenString);

      // The placeholders run {0}, {2}, {1}, {3}, so sc sits right after WOPISrc and is left out
      // when no session context is given; its JSON is not URL-encoded here, unlike WOPISrc and the
      // token.
      string fragment;

      // sc is the session context, which allows a user to open a file with read-only mode: passing sc=ReadOnly
      fragment = string.Format("WOPISrc={0}{2}&access_token={1}&access_token_ttl={3}",
                                  encodeWopiSrc, encodedAccessTokenString, wopiSessionContext == null ? "" : string.Format("&sc={0}", WopiSessionContext.Seserialize(wopiSessionContext)), accessTokenTtl);

      // "&" is used when the discovery URL already has a query, and "?" otherwise.
      return actionUri.AbsoluteUri + (string.IsNullOrEmpty(actionUri.Query) ? "?" : "&") + fragment;
    }

    public static string GetWopiClientUrl(HttpContext context, WopiUtilBase wopiUtil, string repository, string fileToken)
    {
      HttpRequest request = context.Request;

      WopiPhysicalFileInfo wopiOutputFileInfo = wopiUtil.PhysicalFile.GetFileInfo(fileToken);
      string extension = wopiOutputFileInfo.Extension;

      // Read-write files always open with the View action, with no language tag or session
      // context; the extension comes from the physical file's info.
      string action = WopiDiscovery.GetActionUrl(extension, WopiAction.View, null);
      if (string.IsNullOrEmpty(action))
      {
        return string.Empty;
      }

      Uri actionUri = new Uri(action);

      string wopiServerBaseUrlAndPath = GetWopiServerBaseUrlAndPath(request, repository);
      string wopiSrc = string.Format("{0}/wopi/files/{1}", wopiServerBaseUrlAndPath, wopiUtil.FileIdGenerator.GetWopiUniqueFileId(context, repository, wopiOutputFileInfo));

      string accessTokenString = wopiUtil.Connection.GetAccessToken(repository);
      long accessTokenTtl = wopiUtil.Connection.GetAccessTokenExpiration(repository, accessTokenString);

      string encodeWopiSrc = HttpUtility.UrlEncode(wopiSrc);
      string encodedAccessTokenString = HttpUtility.UrlEncode(accessTokenString);

      string fragment = string.Format("WOPISrc={0}&access_token={1}&access_token_ttl={2}",
                                      encodeWopiSrc, encodedAccessTokenString, accessTokenTtl);

      return actionUri.AbsoluteUri + (string.IsNullOrEmpty(actionUri.Query) ? "?" : "&") + fragment;
    }
  }
}
