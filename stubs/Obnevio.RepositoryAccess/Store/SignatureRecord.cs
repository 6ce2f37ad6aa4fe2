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
        public string ImageMimeType;
        /// <summary>The signed value of the document's manifest, and how it was signed ("RSA-SHA1").</summary>
        public byte[] Value;
        public string Method;
        /// <summary>The document version signed; 0 for the document itself.</summary>
        public int Version;
        public string SignerSid;
        /// <summary>Ids of the signatures this one countersigns.</summary>
        public List<int> Targets = new List<int>();
    }
}
