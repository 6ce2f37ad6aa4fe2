/*
 * Parses an HTTP Basic authorization header into a username and password. It returns false instead
 * of throwing when the header is malformed.
 */
namespace Obnevio.LicenseManager.LMO
{
  using System;
  using System.Text;

  public class BasicAuthCredentials
  {
    public string Username { get; }

    public string Password { get; }

    public static bool TryParseBasicAuthCredentials(string authHeader, out BasicAuthCredentials creds)
    {
      // This is assigned before the try, so creds is never null after the call. On failure it is
      // the private parameterless instance, whose Username and Password are null.
      creds = new BasicAuthCredentials();
      try
      {
        string[] headerParts = authHeader.Split(' ');
        // Extra spaces are rejected: "Basic  abc" splits into "Basic", "" and "abc", which is
        // three parts.
        if (headerParts.Length != 2)
        {
          return false;
        }

        if (0 != string.Compare("Basic", headerParts[0], StringComparison.InvariantCultureIgnoreCase))
        {
          return false;
        }

        // Only the first ':' separates the username from the password; "user:pa:ss" yields password "pa:ss".
        // Bad Base64 or a null header is caught below.
        string[] authParts = Encoding.UTF8.GetString(Convert.FromBase64String(headerParts[1])).Split(new[] { ':' }, 2);
        // Decoded text with no ':' at all gives one part and fails here.
        if(authParts.Length != 2)
        {
          return false;
        }
        creds = new BasicAuthCredentials(authParts[0], authParts[1]);
        return true;
      }
      catch (Exception)
      {
        return false;
      }
    }

    public BasicAuthCredentials(string username, string password)
    {
      this.Username = username;
      this.Password = password;
    }

    private BasicAuthCredentials()
    {
    }
  }
}
