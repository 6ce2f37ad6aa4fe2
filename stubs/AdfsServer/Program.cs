// Stand-in for the ADFS sign-in server and the cloud service that trades its SAML response for a session key, on 127.0.0.1.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Xml;

namespace AdfsServer
{
    /// <summary>
    /// Usage: AdfsServer.exe -port N -user NAME. GET /adfs/ls/?wtrealm=R signs in NAME (the Windows
    /// account integrated sign-in would give) for a realm starting with "urn:obnevio" and answers the
    /// auto-post page with SAMLResponse and RelayState for /signin; other realms get 400. POST /signin
    /// takes a SAMLResponse this server issued, once, and answers {"SessionKey":...}; anything else
    /// gets a text/plain refusal.
    /// </summary>
    class Program
    {
        static readonly ConcurrentDictionary<string, string> s_issued = new ConcurrentDictionary<string, string>();

        static void Main(string[] args)
        {
            string port = args[Array.IndexOf(args, "-port") + 1];
            string user = args[Array.IndexOf(args, "-user") + 1];
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int status = 200;
                string contentType = "text/html", body;
                string path = context.Request.Url.AbsolutePath;
                if (path.StartsWith("/adfs/ls"))
                {
                    string realm = context.Request.QueryString["wtrealm"] ?? "";
                    if (!realm.StartsWith("urn:obnevio"))
                    {
                        status = 400;
                        body = "<html><body>MSIS7012: unknown relying party '" + HttpUtility.HtmlEncode(realm) + "'</body></html>";
                    }
                    else
                    {
                        string id = "_" + Guid.NewGuid().ToString("N");
                        string relayState = context.Request.QueryString["wctx"] ?? Guid.NewGuid().ToString("N");
                        s_issued[id] = relayState;
                        string response = "<samlp:Response xmlns:samlp=\"urn:oasis:names:tc:SAML:2.0:protocol\" xmlns:saml=\"urn:oasis:names:tc:SAML:2.0:assertion\" ID=\"" + id + "\" IssueInstant=\"" + DateTime.UtcNow.ToString("o") + "\">"
                            + "<saml:Assertion><saml:Subject><saml:NameID>" + HttpUtility.HtmlEncode(user) + "</saml:NameID></saml:Subject>"
                            + "<saml:Conditions><saml:AudienceRestriction><saml:Audience>" + HttpUtility.HtmlEncode(realm) + "</saml:Audience></saml:AudienceRestriction></saml:Conditions></saml:Assertion></samlp:Response>";
                        body = "<html><body onload=\"document.forms[0].submit()\"><form method=\"POST\" name=\"hiddenform\" action=\"http://127.0.0.1:" + port + "/signin\">"
                            + "<input type=\"hidden\" name=\"SAMLResponse\" value=\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(response)) + "\" />"
                            + "<input type=\"hidden\" name=\"RelayState\" value=\"" + HttpUtility.HtmlAttributeEncode(relayState) + "\" /></form></body></html>";
                    }
                }
                else if (path == "/signin" && context.Request.HttpMethod == "POST")
                {
                    var form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
                    string relayState, nameId = null;
                    try
                    {
                        var doc = new XmlDocument();
                        doc.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(form["SAMLResponse"] ?? "")));
                        string id = doc.DocumentElement.GetAttribute("ID");
                        if (s_issued.TryRemove(id, out relayState) && relayState == form["RelayState"])
                            nameId = doc.GetElementsByTagName("NameID", "urn:oasis:names:tc:SAML:2.0:assertion")[0].InnerText;
                    }
                    catch (Exception) { }
                    if (nameId == null)
                    {
                        status = 403;
                        contentType = "text/plain";
                        body = "The SAML response was not accepted.";
                    }
                    else
                    {
                        contentType = "application/json";
                        body = "{\"SessionKey\":\"" + Guid.NewGuid().ToString("N") + "\",\"UserName\":\"" + HttpUtility.JavaScriptStringEncode(nameId) + "\"}";
                    }
                }
                else
                {
                    status = 404;
                    contentType = "text/plain";
                    body = "not found";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = contentType;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
