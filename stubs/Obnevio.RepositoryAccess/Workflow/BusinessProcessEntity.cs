// Stand-in for the repository client SDK: the instances of business processes, by entry or by id.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static class BusinessProcessEntity
    {
        /// <summary>The instances started on an entry.</summary>
        public static IEnumerable<BusinessProcessEntityInfo> EnumByEntry(int entryId, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                Entries.GetVisible(data, s, entryId);
                return data.BusinessProcessInstances.Where(i => i.EntryId == entryId).Select(i => new BusinessProcessEntityInfo(i, s)).ToList();
            });
        }

        public static BusinessProcessEntityInfo GetInfo(long id, ISession session)
        {
            Session s = Entries.Of(session);
            BusinessProcessInstanceRecord record = s.Store.Read(data => data.BusinessProcessInstances.FirstOrDefault(i => i.Id == id));
            if (record == null)
                throw new ObjectNotFoundException("Business process instance " + id + " not found.");
            return new BusinessProcessEntityInfo(record, s);
        }
    }
}
