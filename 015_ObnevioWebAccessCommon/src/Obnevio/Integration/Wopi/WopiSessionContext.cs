/*
 * Carries per-session flags, here only ReadOnly, between the host and the WOPI client. Deserialize
 * reads the X-WOPI-SessionContext header as Base64-encoded UTF-8 JSON, and Seserialize produces
 * the JSON text that GetWopiClientUrl places in the sc parameter.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;

namespace Obnevio.Integration.Wopi
{
  [Serializable]
  public class WopiSessionContext
  {
    public bool ReadOnly;

    public static WopiSessionContext Deserialize(HttpContext context)
    {
      string serializedSessionContext = context.Request.Headers["X-WOPI-SessionContext"];
      if (string.IsNullOrEmpty(serializedSessionContext))
      {
        return null;
      }

      // Invalid Base64 makes Convert.FromBase64String throw FormatException, whereas a missing or
      // empty header returns null.
      serializedSessionContext = System.Text.ASCIIEncoding.UTF8.GetString(Convert.FromBase64String(serializedSessionContext));
      return new JavaScriptSerializer().Deserialize<WopiSessionContext>(serializedSessionContext);
    }

    public static string Seserialize(WopiSessionContext wopiSessionContext)
    {
      return new JavaScriptSerializer().Serialize(wopiSessionContext);
    }
  }
}
