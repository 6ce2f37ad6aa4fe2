// Stand-in for the licence/directory server: answers the /lflicmgr routes that the client library calls, refusing every licence request, and a browser's sign-in at its root.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LicenseServer
{
    public class LicenseServer
    {
        // Error codes of the license manager (LMErrorCodes).
        private const int ErrUnknown = 0;
        private const int ErrDatabaseNotFound = 2;
        private const int ErrAlreadyExists = 3;
        private const int ErrProductNotLicensed = 4;
        private const int ErrGroupNotFound = 13;
        private const int ErrInvalidUsernamePassword = 16;
        private const int ErrInvalidSession = 17;
        private const int ErrInvalidPassword = 23;
        private const int ErrActivationFailed = 24;

        // LicenseDatabase.Flags: no master license was ever activated here.
        private const int InvalidMasterLicense = 1;
        private const int DefaultInactivityMinutes = 60;

        private readonly DirectoryStore m_Store;
        private readonly HttpListener m_Listener = new HttpListener();

        private class Fault : Exception
        {
            public HttpStatusCode Status { get; }
            public int Code { get; }

            public Fault(HttpStatusCode status, int code, string message) : base(message)
            {
                Status = status;
                Code = code;
            }
        }

        public LicenseServer(DirectoryStore store, int port)
        {
            m_Store = store;
            m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>
        /// Serves one request at a time until the process is stopped.
        /// </summary>
        public void Run()
        {
            m_Listener.Start();
            while (true)
            {
                HttpListenerContext context = m_Listener.GetContext();
                try
                {
                    if (context.Request.Url.AbsolutePath == "/" && context.Request.QueryString["wa"] == "wsignin1.0")
                        PassiveSignIn(context.Request, context.Response);
                    else
                        Write(context.Response, HttpStatusCode.OK, Handle(context.Request));
                }
                catch (Fault fault)
                {
                    Write(context.Response, fault.Status, new JObject { ["ErrorCode"] = fault.Code, ["Message"] = fault.Message });
                }
                catch (Exception ex) when (ex is JsonException || ex is System.Xml.XmlException || ex is FormatException)
                {
                    Write(context.Response, HttpStatusCode.BadRequest, new JObject { ["ErrorCode"] = ErrUnknown, ["Message"] = ex.Message });
                }
            }
        }

        private object Handle(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath.ToLowerInvariant();
            if (path.StartsWith("/lflicmgr/license/"))
            {
                throw new Fault(HttpStatusCode.Forbidden, path.Contains("activate") ? ErrActivationFailed : ErrProductNotLicensed,
                    "This server grants no licence.");
            }

            switch (path)
            {
                case "/lflicmgr/licensemanager/testconnection":
                    return true;
                case "/lflicmgr/licdb/lookupdefault":
                    return Database();
                case "/lflicmgr/licdb/lookupbyrealmname":
                    CheckRealm(request.QueryString["licensedatabase"]);
                    return Database();
                case "/lflicmgr/licdb/lookupconfiguration":
                    CheckRealm(request.QueryString["realmname"]);
                    return Database();
                case "/lflicmgr/licdb/listall":
                    return new[] { Database() };
                case "/lflicmgr/sts/issuetoken":
                case "/authapi/sts/issuetoken":
                    return IssueToken(request, ReadBody<JObject>(request));
                case "/lflicmgr/licensemanager/getsessiontoken":
                    return new JObject { ["Token"] = SessionOfAssertion(ReadBody<string>(request)).Key, ["ApiVersion"] = "2.0" };
                case "/lflicmgr/licensemanager/getsecuritytokenstring":
                    return SessionOf(ReadBody<string>(request)).Assertion;
                case "/lflicmgr/sts/renewtoken":
                    return RenewToken(request, ReadBody<string>(request));
                case "/lflicmgr/sts/canceltoken":
                    SessionOfAssertion(ReadBody<string>(request)).Cancelled = true;
                    return Sts.CancelResponse();
            }

            // Every other route works on the realm's directory for a signed-in session.
            CheckRealm(request.QueryString["licensedatabase"]);
            SessionOf(request.QueryString["sessiontoken"]);
            switch (path)
            {
                case "/lflicmgr/trustee/listallusersex":
                    int posFlag = int.Parse(request.QueryString["posflag"] ?? "0");
                    int negFlag = int.Parse(request.QueryString["negflag"] ?? "0");
                    return m_Store.Users.Where(u => (u.Flags & posFlag) == posFlag && (u.Flags & negFlag) == 0).Select(UserJson);
                case "/lflicmgr/trustee/listall":
                    int type = int.Parse(request.QueryString["type"] ?? "0");
                    return type == DirectoryStore.ObnevioUserFlag ? m_Store.Users.Select(UserJson) : m_Store.Groups.Select(GroupJson);
                case "/lflicmgr/trustee/lookupgroupmembers":
                    Trustee group = m_Store.Groups.FirstOrDefault(g => g.SIDString == request.QueryString["sid"]);
                    if (group == null)
                        throw new Fault(HttpStatusCode.NotFound, ErrGroupNotFound, "No such group.");
                    return group.Members.Select(m => m_Store.FindUser(m) ?? m_Store.Groups.FirstOrDefault(g => g.Name == m))
                        .Where(t => t != null).ToDictionary(t => t.SIDString, t => t.Name);
                case "/lflicmgr/trustee/register":
                    return Register(ReadBody<JObject>(request));
            }
            throw new Fault((HttpStatusCode)501, ErrUnknown, "The stand-in does not serve " + request.Url.AbsolutePath + ".");
        }

        private JObject Database()
        {
            return new JObject { ["Name"] = m_Store.Realm, ["RealmName"] = m_Store.Realm, ["Flags"] = InvalidMasterLicense };
        }

        private void CheckRealm(string realm)
        {
            if (realm != null && !string.Equals(realm, m_Store.Realm, StringComparison.OrdinalIgnoreCase))
                throw new Fault(HttpStatusCode.NotFound, ErrDatabaseNotFound, "No license database named " + realm + ".");
        }

        private Session SessionOf(string sessionKey)
        {
            Session session = m_Store.FindSession(sessionKey);
            if (session == null || session.NotOnOrAfter < DateTime.UtcNow)
                throw new Fault(HttpStatusCode.Unauthorized, ErrInvalidSession, "The session is not valid.");
            return session;
        }

        /// <summary>
        /// Only assertions this server issued name a session.
        /// </summary>
        private Session SessionOfAssertion(string xml)
        {
            string id, sessionKey;
            Session session = Sts.ReadAssertion(xml, out id, out sessionKey) ? m_Store.FindSession(sessionKey) : null;
            if (session == null || !session.AssertionIDs.Contains(id))
                throw new Fault(HttpStatusCode.Unauthorized, ErrInvalidSession, "The token is not valid.");
            return session;
        }

        private string IssueToken(HttpListenerRequest request, JObject args)
        {
            Dictionary<string, string> context = Sts.ReadContext((string)args["XMLBody"]);
            string realm, username, password, timeout;
            context.TryGetValue("RealmName", out realm);
            CheckRealm(realm ?? "");
            context.TryGetValue("Username", out username);
            context.TryGetValue("Password", out password);
            Session session = SignIn(username, password);
            if (context.TryGetValue("RenewalInactivityTimeout", out timeout))
                session.InactivityMinutes = int.Parse(timeout);
            return Sts.Response(Sts.IssueAssertion(session, request.Url.Authority, m_Store.Realm));
        }

        /// <summary>A new session of the directory's user with that password.</summary>
        private Session SignIn(string username, string password)
        {
            Trustee user = username == null ? null : m_Store.FindUser(username);
            if (user == null || user.Password != password)
                throw new Fault(HttpStatusCode.Unauthorized, ErrInvalidUsernamePassword, "The user name or password is not valid.");
            var session = new Session { Key = Guid.NewGuid().ToString("N"), User = user, InactivityMinutes = DefaultInactivityMinutes };
            m_Store.Sessions[session.Key] = session;
            return session;
        }

        /// <summary>
        /// The browser's (passive WS-Federation) sign-in at the server's root, asked with
        /// wa=wsignin1.0 and the relying party's wtrealm (wreply, wctx): a form for user name and
        /// password, which posts back here; with the right ones, a form that the browser posts to
        /// wreply (else wtrealm) with the token response (wresult), wctx and the session key.
        /// </summary>
        private void PassiveSignIn(HttpListenerRequest request, HttpListenerResponse response)
        {
            string replyTo = request.QueryString["wreply"] ?? request.QueryString["wtrealm"];
            if (string.IsNullOrEmpty(replyTo))
                throw new Fault(HttpStatusCode.BadRequest, ErrUnknown, "A sign-in names its relying party (wtrealm).");
            string html = "<form method=\"post\"><input name=\"username\" /><input name=\"password\" type=\"password\" /><input type=\"submit\" /></form>";
            HttpStatusCode status = HttpStatusCode.OK;
            if (request.HttpMethod == "POST")
            {
                var form = new Dictionary<string, string>();
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    foreach (string pair in reader.ReadToEnd().Split('&'))
                        form[WebUtility.UrlDecode(pair.Split('=')[0])] = WebUtility.UrlDecode(pair.Substring(pair.IndexOf('=') + 1));
                try
                {
                    Session session = SignIn(form.ContainsKey("username") ? form["username"] : null, form.ContainsKey("password") ? form["password"] : null);
                    html = "<form method=\"post\" action=\"" + WebUtility.HtmlEncode(replyTo) + "\">" +
                        Hidden("wa", "wsignin1.0") + Hidden("wresult", Sts.Response(Sts.IssueAssertion(session, request.Url.Authority, m_Store.Realm))) +
                        Hidden("wctx", request.QueryString["wctx"]) + Hidden("SessionKey", session.Key) +
                        "</form><script>document.forms[0].submit();</script>";
                }
                catch (Fault fault)
                {
                    status = fault.Status;
                    html = "<p>" + WebUtility.HtmlEncode(fault.Message) + "</p>" + html;
                }
            }
            byte[] data = Encoding.UTF8.GetBytes("<!DOCTYPE html><html><body>" + html + "</body></html>");
            response.StatusCode = (int)status;
            response.ContentType = "text/html; charset=utf-8";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }

        private static string Hidden(string name, string value)
        {
            return "<input type=\"hidden\" name=\"" + name + "\" value=\"" + WebUtility.HtmlEncode(value ?? "") + "\" />";
        }

        private string RenewToken(HttpListenerRequest request, string xmlRST)
        {
            Session session = SessionOfAssertion(xmlRST);
            return Sts.Response(Sts.IssueAssertion(session, request.Url.Authority, m_Store.Realm));
        }

        /// <summary>
        /// Creates a user of this directory from a User2 packet; its password comes base64 encoded.
        /// </summary>
        private JObject Register(JObject packet)
        {
            string name = (string)packet["Name"];
            string password = (string)packet["Password"];
            if (string.IsNullOrEmpty(name))
                throw new Fault(HttpStatusCode.BadRequest, ErrUnknown, "A user needs a name.");
            if (string.IsNullOrEmpty(password))
                throw new Fault(HttpStatusCode.BadRequest, ErrInvalidPassword, "A user needs a password.");
            if (m_Store.FindUser(name) != null)
                throw new Fault(HttpStatusCode.Conflict, ErrAlreadyExists, "A user named " + name + " exists.");
            Trustee user = m_Store.AddUser(name, Encoding.UTF8.GetString(Convert.FromBase64String(password)), (string)packet["DisplayName"], (int?)packet["Flags"] ?? 0);
            return UserJson(user);
        }

        private static JObject UserJson(Trustee user)
        {
            return new JObject
            {
                ["ID"] = user.ID, ["SIDString"] = user.SIDString, ["Name"] = user.Name, ["DisplayName"] = user.DisplayName,
                ["Flags"] = user.Flags, ["ContainerID"] = 1, ["Licenses"] = new JArray()
            };
        }

        private static JObject GroupJson(Trustee group)
        {
            return new JObject { ["ID"] = group.ID, ["SIDString"] = group.SIDString, ["Name"] = group.Name, ["Flags"] = group.Flags, ["ContainerID"] = 1 };
        }

        private static T ReadBody<T>(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                return JsonConvert.DeserializeObject<T>(reader.ReadToEnd());
            }
        }

        private static void Write(HttpListenerResponse response, HttpStatusCode status, object body)
        {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            response.StatusCode = (int)status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = data.Length;
            response.OutputStream.Write(data, 0, data.Length);
            response.Close();
        }
    }
}
