// Stand-in for the repository client SDK: static queries of calendar cycles.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public static class CalendarCycle
    {
        public static CalendarCycleInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new CalendarCycleInfoReader(s.Store.Read(data => data.RmCycles.OrderBy(r => r.Code).Select(r => (ICalendarCycleInfo)new CalendarCycleInfo(r, s)).ToList()));
        }

        public static CalendarCycleInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new CalendarCycleInfo(RecordRules.Find(data.RmCycles, r => r.Id == id, "Calendar cycle " + id), s));
        }

        public static CalendarCycleInfo GetInfo(string code, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new CalendarCycleInfo(RecordRules.Find(data.RmCycles, r => string.Equals(r.Code, code, StringComparison.OrdinalIgnoreCase), "Calendar cycle " + code), s));
        }

        public static CalendarCycleInfo Create(CalendarCycleInfo info, ISession session)
        {
            Session s = Entries.Of(session);
            return GetInfo(info.Save(s), s);
        }
    }
}
