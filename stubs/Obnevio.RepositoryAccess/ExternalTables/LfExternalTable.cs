// Stand-in for the repository client SDK: listing and finding the external tables registered with the repository.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static class LfExternalTable
    {
        public static LfExternalTableInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new LfExternalTableInfoReader(s.Store.Read(data => data.ExternalTables.Select(r => (ILfExternalTableInfo)new LfExternalTableInfo(r, s)).ToList()));
        }

        public static LfExternalTableInfo GetInfo(int id, ISession session)
        {
            return Find(session, r => r.Id == id, id.ToString());
        }

        public static LfExternalTableInfo GetInfo(string name, ISession session)
        {
            return Find(session, r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase), name);
        }

        private static LfExternalTableInfo Find(ISession session, Func<ExternalTableRecord, bool> match, string what)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                ExternalTableRecord r = data.ExternalTables.FirstOrDefault(match);
                if (r == null)
                    throw new ObjectNotFoundException("External table " + what + " not found.");
                return new LfExternalTableInfo(r, s);
            });
        }
    }
}
