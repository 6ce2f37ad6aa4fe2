// Stand-in for the repository client SDK: WOPI access tokens for a document, issued by the repository for its own WOPI endpoint.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Entry
    {
        /// <summary>
        /// A token letting the session's user open the document (version 0: current) through the
        /// repository's WOPI endpoint for ttl milliseconds; the user's id comes back in userId.
        /// Needs read access to the document.
        /// </summary>
        public static string GetWopiAccessToken(int documentId, int version, long ttl, ISession session, out int userId)
        {
            Session s = Entries.Of(session);
            string token = Guid.NewGuid().ToString("N");
            userId = s.Store.Write(data =>
            {
                EntryRecord e = Entries.GetVisible(data, s, documentId);
                Entries.Demand(data, s, e, EntryRights.Rea);
                AccountRecord account = s.GetAccount(data);
                data.WopiTokens.RemoveAll(t => t.Expires < DateTime.UtcNow);
                data.WopiTokens.Add(new WopiTokenRecord { Token = token, EntryId = documentId, Version = version, UserSid = account.Sid, Expires = DateTime.UtcNow.AddMilliseconds(ttl) });
                return account.Id;
            });
            return token;
        }
    }
}
