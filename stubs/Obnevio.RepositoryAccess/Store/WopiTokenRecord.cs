// Stand-in for the repository server's WOPI access tokens: which user may open which document (version) through the repository's WOPI endpoint, until when.
using System;

namespace Obnevio.RepositoryAccess.Store
{
    internal class WopiTokenRecord
    {
        public string Token;
        public int EntryId;
        public int Version;
        public string UserSid;
        public DateTime Expires;
    }
}
