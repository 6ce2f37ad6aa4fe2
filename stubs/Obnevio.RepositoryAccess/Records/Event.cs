// Stand-in for the repository client SDK: static queries of records management events.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public static class Event
    {
        public static EventInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new EventInfoReader(s.Store.Read(data => data.RmEvents.OrderBy(r => r.Name).Select(r => (IEventInfo)new EventInfo(r, s)).ToList()));
        }

        public static EventInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new EventInfo(RecordRules.Find(data.RmEvents, r => r.Id == id, "Event " + id), s));
        }

        public static EventInfo GetInfo(string name, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new EventInfo(RecordRules.Find(data.RmEvents, r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase), "Event " + name), s));
        }

        /// <summary>Creates the event; with uniqueName a taken name gets " (2)", " (3)" and so on.</summary>
        public static EventInfo Create(EventInfo info, bool uniqueName, ISession session)
        {
            Session s = Entries.Of(session);
            if (uniqueName)
                info.Name = s.Store.Read(data => RecordsNames.Free(data.RmEvents.Select(r => r.Name), info.Name));
            return GetInfo(info.Save(s) , s);
        }
    }
}
