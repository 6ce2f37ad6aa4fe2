// Stand-in for the repository client SDK: static queries of disposition (retention) schedules.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public static class DispositionSchedule
    {
        public static DispositionScheduleInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new DispositionScheduleInfoReader(s.Store.Read(data => data.RmSchedules.OrderBy(r => r.Name).Select(r => (IDispositionScheduleInfo)new DispositionScheduleInfo(r, s)).ToList()));
        }

        public static DispositionScheduleInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new DispositionScheduleInfo(RecordRules.Find(data.RmSchedules, r => r.Id == id, "Disposition schedule " + id), s));
        }

        public static DispositionScheduleInfo GetInfo(string name, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new DispositionScheduleInfo(RecordRules.Find(data.RmSchedules, r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase), "Disposition schedule " + name), s));
        }

        /// <summary>Creates the schedule; with uniqueName a taken name gets " (2)", " (3)" and so on.</summary>
        public static DispositionScheduleInfo Create(DispositionScheduleInfo info, bool uniqueName, ISession session)
        {
            Session s = Entries.Of(session);
            if (uniqueName)
                info.Name = s.Store.Read(data => RecordsNames.Free(data.RmSchedules.Select(r => r.Name), info.Name));
            return GetInfo(info.Save(s), s);
        }
    }
}
