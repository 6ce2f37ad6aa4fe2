// Stand-in for the repository client SDK: a document's check-out (persistent lock): its token and when it was taken.
using System;

namespace Obnevio.RepositoryAccess
{
    public class PersistentLockInfo
    {
        internal PersistentLockInfo(string token, DateTime creationTimestampUtc, string ownerSid)
        {
            OwnerSid = ownerSid;
            Token = token;
            CreationTimestampUtc = creationTimestampUtc;
        }

        public string Token { get; private set; }
        public DateTime CreationTimestampUtc { get; private set; }
        /// <summary>The SID of the user who checked the document out.</summary>
        public string OwnerSid { get; private set; }
    }
}
