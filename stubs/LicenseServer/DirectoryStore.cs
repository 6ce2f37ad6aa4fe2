// Stand-in for the licence/directory server: its realm, users, groups and sessions, seeded from a JSON file and kept in memory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace LicenseServer
{
    public class DirectoryStore
    {
        public const int ObnevioUserFlag = 0x1;

        private int m_NextID = 1;

        public string Realm { get; private set; }
        public List<Trustee> Users { get; } = new List<Trustee>();
        public List<Trustee> Groups { get; } = new List<Trustee>();
        public Dictionary<string, Session> Sessions { get; } = new Dictionary<string, Session>();

        public static DirectoryStore Load(string path)
        {
            JObject data = JObject.Parse(File.ReadAllText(path));
            var store = new DirectoryStore { Realm = (string)data["Realm"] };
            foreach (JObject user in data["Users"] ?? new JArray())
            {
                store.AddUser((string)user["Name"], (string)user["Password"], (string)user["DisplayName"], (int?)user["Flags"] ?? 0);
            }
            foreach (JObject group in data["Groups"] ?? new JArray())
            {
                Trustee added = store.Add(store.Groups, (string)group["Name"], null, null, 0);
                added.Members.AddRange((group["Members"] ?? new JArray()).Select(m => (string)m));
            }
            return store;
        }

        /// <summary>
        /// Users of this directory are always its own (built-in) accounts.
        /// </summary>
        public Trustee AddUser(string name, string password, string displayName, int flags)
        {
            return Add(Users, name, password, displayName, flags | ObnevioUserFlag);
        }

        private Trustee Add(List<Trustee> list, string name, string password, string displayName, int flags)
        {
            int id = m_NextID++;
            var trustee = new Trustee { ID = id, SIDString = "S-1-9-21-" + id, Name = name, Password = password, DisplayName = displayName, Flags = flags };
            list.Add(trustee);
            return trustee;
        }

        public Trustee FindUser(string name)
        {
            return Users.FirstOrDefault(u => string.Equals(u.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public Trustee FindBySid(string sid)
        {
            return Users.Concat(Groups).FirstOrDefault(t => t.SIDString == sid);
        }

        public Session FindSession(string key)
        {
            Session session;
            return key != null && Sessions.TryGetValue(key, out session) && !session.Cancelled ? session : null;
        }
    }
}
