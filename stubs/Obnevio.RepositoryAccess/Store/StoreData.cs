// Stand-in for the repository server's database: every record of one repository, kept in repository.json.
using System.Collections.Generic;

namespace Obnevio.RepositoryAccess.Store
{
    internal partial class StoreData
    {
        public int NextId = 2;
        public int NextFieldId = 1;
        public int NextTemplateId = 1;
        public int NextTagId = 1;
        public int NextAccountId = 1000;
        public int NextRecycleId = 1;
        public string Uuid;
        public List<AccountRecord> Accounts = new List<AccountRecord>();
        public SortedDictionary<int, EntryRecord> Entries = new SortedDictionary<int, EntryRecord>();
        public List<FieldRecord> Fields = new List<FieldRecord>();
        public List<TemplateRecord> Templates = new List<TemplateRecord>();
        public List<TagRecord> Tags = new List<TagRecord>();
        public List<RecycledRecord> RecycleBin = new List<RecycledRecord>();
        public Dictionary<string, SessionRecord> Sessions = new Dictionary<string, SessionRecord>();
        public Dictionary<string, SearchRecord> Searches = new Dictionary<string, SearchRecord>();
        /// <summary>User areas (such as starred entries) keyed by "account sid|area id".</summary>
        public Dictionary<string, List<int>> UserAreas = new Dictionary<string, List<int>>();
    }
}
