/*
 * Sets WOPI error and conflict status codes on the current response. Each helper only sets the
 * status and, in the two 409 cases, one header, leaving the body and the end of the response to
 * the caller.
 */
using System.Web;

namespace Obnevio.Integration.Wopi
{
  public class WopiResponseHandler
  {
    internal static void GenerateLockMismatchedResponse(HttpContext context, string currentLockToken)
    {
      HttpResponse response = context.Response;

      // The X-WOPI-Lock header is sent even when no lock is held, with an empty value for a null
      // or empty token.
      response.AddHeader("X-WOPI-Lock", string.IsNullOrEmpty(currentLockToken) ? string.Empty : currentLockToken);

      response.StatusCode = 409;
    }

    internal static void GenerateNotImplementedResponse(HttpContext context)
    {
      HttpResponse response = context.Response;
      response.StatusCode = 501;
    }

    internal static void GenerateNotFoundResponse(HttpContext context)
    {
      HttpResponse response = context.Response;
      response.StatusCode = 404;
    }

    internal static void GenerateTargetFileAlreadyExistsResponse(HttpContext context, string validTarget)
    {
      HttpResponse response = context.Response;
      // Names the target the client may use instead, alongside the 409 conflict.
      response.Headers.Add("X-WOPI-ValidRelativeTarget", validTarget);
      response.StatusCode = 409;
    }

    internal static void GenerateBadRequestResponse(HttpContext context)
    {
      HttpResponse response = context.Response;
      response.StatusCode = 400;
    }

    internal static void GenerateMaxExpectedSizeResponse(HttpContext context)
    {
      HttpResponse response = context.Response;
      response.StatusCode = 412;
    }

    internal static void GenerateUnauthorizedResponse(HttpContext context)
    {
      HttpResponse response = context.Response;
      response.StatusCode = 401;
    }
  }
}
