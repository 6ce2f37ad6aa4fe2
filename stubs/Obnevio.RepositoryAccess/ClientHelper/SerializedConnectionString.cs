// Stand-in for the repository client SDK: the serialized connection string that hands a session to a helper process.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.ClientHelper
{
    /// <summary>"Repository=NAME;Server=NAME;Session=TOKEN": the session token is the store's own.</summary>
    public partial class SerializedConnectionString
    {
        public SerializedConnectionString(string repository, string server, string sessionToken)
        {
            Repository = repository;
            Server = server;
            SessionToken = sessionToken;
        }

        public string Repository { get; private set; }

        public string Server { get; private set; }

        public string SessionToken { get; private set; }

        public static SerializedConnectionString Parse(string value)
        {
            var parts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in (value ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0)
                    parts[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
            string repository, token, server;
            if (!parts.TryGetValue("Repository", out repository) || !parts.TryGetValue("Session", out token))
                throw new ArgumentException("Invalid serialized connection string");
            parts.TryGetValue("Server", out server);
            return new SerializedConnectionString(repository, server ?? "localhost", token);
        }

        public override string ToString()
        {
            return string.Format("Repository={0};Server={1};Session={2}", Repository, Server, SessionToken);
        }
    }
}
