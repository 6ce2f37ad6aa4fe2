// Stand-in for the repository client SDK: the journal of a business process instance, read entry by entry.
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public class Journal
    {
        readonly BusinessProcessEntityInfo m_instance;

        public Journal(BusinessProcessEntityInfo instance)
        {
            m_instance = instance;
        }

        public JournalReader Read()
        {
            long id = m_instance.Id;
            List<JournalEntry> entries = m_instance.Session.Store.Read(data =>
            {
                BusinessProcessInstanceRecord r = data.BusinessProcessInstances.FirstOrDefault(i => i.Id == id);
                if (r == null)
                    throw new ObjectNotFoundException("Business process instance " + id + " not found.");
                return r.Journal.Select(j => new JournalEntry(j)).ToList();
            });
            return new JournalReader(entries);
        }
    }
}
