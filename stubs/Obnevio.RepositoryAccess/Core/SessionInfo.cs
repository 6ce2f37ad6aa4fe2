// Stand-in for the repository client SDK: one session of the repository as the administrator's session list shows it.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class SessionInfo
    {
        internal SessionInfo(SessionRecord r)
        {
            SessionId = IdOf(r.Token);
            UserName = r.UserName ?? "";
            LastActivityUtc = DateTime.SpecifyKind(r.LastUsed, DateTimeKind.Utc);
            ClientHostName = "";
            ApplicationName = "";
            Tasks = new List<LongOperation>();
        }

        public int SessionId { get; private set; }
        public string UserName { get; private set; }
        public DateTime LastActivityUtc { get; private set; }
        /// <summary>Every session of the store holds a full licence.</summary>
        public bool IsReadOnly { get { return false; } }
        public string ClientHostName { get; private set; }
        public string ApplicationName { get; private set; }
        /// <summary>The session's long operations; the store does their work at once, so none are running.</summary>
        public IEnumerable<LongOperation> Tasks { get; private set; }

        /// <summary>A session's number, made from its token (the store keeps sessions by token).</summary>
        internal static int IdOf(string token)
        {
            using (SHA1 sha = SHA1.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(token ?? ""));
                return BitConverter.ToInt32(hash, 0) & int.MaxValue;
            }
        }
    }
}
