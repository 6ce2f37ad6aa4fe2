// Stand-in for the repository server's database: the records the document viewer adds (page annotations, WOPI access tokens, stamps).
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public int NextAnnotationId = 1;
        public List<AnnotationRecord> Annotations = new List<AnnotationRecord>();
        public List<WopiTokenRecord> WopiTokens = new List<WopiTokenRecord>();
        public int NextStampId = 1;
        public List<StampRecord> Stamps = new List<StampRecord>();
    }
}
