// Stand-in for the repository server's database: a digital signature on a document.
using System;
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal class SignatureRecord
    {
        public int Id;
        public int EntryId;
        public string Thumbprint;
        public string Comments;
        public DateTime Timestamp;
        public byte[] Image;
        /// <summary>Ids of the signatures this one countersigns.</summary>
        public List<int> Targets = new List<int>();
    }
}
