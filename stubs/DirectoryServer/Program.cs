// Stand-in for the Windows domain's directory (Active Directory): answers user and group lookups over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace DirectoryServer
{
    /// <summary>
    /// Usage: DirectoryServer.exe -port N -data FILE. FILE is a JSON array of principals, each with
    /// Sid, Name, DisplayName, SamAccountName, UserPrincipalName, DistinguishedName, IsGroup and, for
    /// a group, Members (SIDs). GET /principal?type=T&amp;value=V finds the principal whose attribute T
    /// (Sid, Name, SamAccountName, UserPrincipalName, DistinguishedName) is V; GET /members?sid=S
    /// lists a group's direct members; GET /principals?group=true|false lists every group or every
    /// user. Unknown ones answer 404.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            string port = args[Array.IndexOf(args, "-port") + 1];
            string dataFile = args[Array.IndexOf(args, "-data") + 1];
            var serializer = new JavaScriptSerializer();
            var principals = serializer.Deserialize<List<Dictionary<string, object>>>(File.ReadAllText(dataFile));

            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                object answer = null;
                var query = context.Request.QueryString;
                if (context.Request.Url.AbsolutePath == "/principal")
                {
                    string type = query["type"] == "Sid" || query["type"] == "Name" || query["type"] == "SamAccountName" || query["type"] == "UserPrincipalName" || query["type"] == "DistinguishedName" ? query["type"] : null;
                    answer = principals.FirstOrDefault(p => type != null && string.Equals(Get(p, type) as string, query["value"], StringComparison.OrdinalIgnoreCase));
                }
                else if (context.Request.Url.AbsolutePath == "/principals")
                {
                    answer = principals.Where(p => true.Equals(Get(p, "IsGroup")) == (query["group"] == "true")).ToArray();
                }
                else if (context.Request.Url.AbsolutePath == "/members")
                {
                    var group = principals.FirstOrDefault(p => (string)Get(p, "Sid") == query["sid"] && true.Equals(Get(p, "IsGroup")));
                    if (group != null)
                    {
                        var memberSids = ((System.Collections.ArrayList)Get(group, "Members") ?? new System.Collections.ArrayList()).Cast<string>().ToList();
                        answer = principals.Where(p => memberSids.Contains((string)Get(p, "Sid"))).ToArray();
                    }
                }
                byte[] body = Encoding.UTF8.GetBytes(answer == null ? "not found" : serializer.Serialize(answer));
                context.Response.StatusCode = answer == null ? 404 : 200;
                context.Response.ContentType = answer == null ? "text/plain" : "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static object Get(Dictionary<string, object> principal, string key)
        {
            object value;
            return principal.TryGetValue(key, out value) ? value : null;
        }
    }
}
