// Stand-in for the repository client SDK: static freeze (legal hold) operations.
using System;
using System.Collections.Generic;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public static class Freeze
    {
        /// <summary>The freezes on the entry or on a folder above it.</summary>
        public static FreezeCollection GetFreezes(int entryId, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new FreezeCollection(RecordRules.FreezesOn(data, entryId)
                .Select(f => (IFreezeInfo)new FreezeInfo(f, s, RecordRules.OriginOf(data, f, entryId))).ToList()));
        }

        /// <summary>The freezes on the entry or above it, with the frozen entries of each freeze by freeze id.</summary>
        public static FreezeCollection GetFreezes(int entryId, ISession session, out Dictionary<int, List<FrozenEntry>> frozenEntries)
        {
            FreezeCollection freezes = GetFreezes(entryId, session);
            frozenEntries = freezes.Cast<FreezeInfo>().ToDictionary(f => f.FreezeId, f => f.FrozenEntries.Where(e => e.EntryId == f.OriginEntryId).ToList());
            return freezes;
        }

        public static FreezeInfo GetInfo(int freezeId, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data =>
            {
                RmFreezeRecord f = RecordRules.Find(data.RmFreezes, r => r.Id == freezeId, "Freeze " + freezeId);
                return new FreezeInfo(f, s, f.Entries.Keys.FirstOrDefault());
            });
        }

        public static IEnumerable<IFreezeInfo> EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => data.RmFreezes.Select(f => (IFreezeInfo)new FreezeInfo(f, s, f.Entries.Keys.FirstOrDefault())).ToList());
        }

        /// <summary>Puts a new freeze on the entry.</summary>
        public static IFreezeInfo Create(int entryId, string reason, ISession session)
        {
            Session s = Entries.Of(session);
            int id = s.Store.Write(data => Write(data, s, 0, reason, DateTime.MaxValue, new Dictionary<int, DateTime> { { entryId, DateTime.Now } }));
            s.Store.Audit(s.UserName, "FreezeEntry", entryId, reason);
            return GetFreezes(entryId, s).First(f => f.FreezeId == id);
        }

        public static void FreezeMultiEntries(int[] entryIds, int freezeId, ISession session)
        {
            Change(session, freezeId, entries => { foreach (int id in entryIds) if (!entries.ContainsKey(id)) entries[id] = DateTime.Now; });
        }

        public static void UnfreezeMultiEntries(int[] entryIds, int freezeId, ISession session)
        {
            Change(session, freezeId, entries => { foreach (int id in entryIds) entries.Remove(id); });
        }

        public static void Unfreeze(int entryId, int freezeId, ISession session)
        {
            UnfreezeMultiEntries(new[] { entryId }, freezeId, session);
        }

        /// <summary>Lifts the freeze from all its entries.</summary>
        public static void Delete(int freezeId, ISession session)
        {
            Change(session, freezeId, entries => entries.Clear());
        }

        /// <summary>Changes the freeze's reason and expected end.</summary>
        public static void Update(int freezeId, FreezeInfo info, ISession session)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                RmFreezeRecord f = RecordRules.Find(data.RmFreezes, r => r.Id == freezeId, "Freeze " + freezeId);
                return Write(data, s, freezeId, info.Reason, info.ExpectedEndDate, f.Entries);
            });
        }

        private static void Change(ISession session, int freezeId, Action<Dictionary<int, DateTime>> change)
        {
            Session s = Entries.Of(session);
            s.Store.Write(data =>
            {
                RmFreezeRecord f = RecordRules.Find(data.RmFreezes, r => r.Id == freezeId, "Freeze " + freezeId);
                var entries = new Dictionary<int, DateTime>(f.Entries);
                change(entries);
                return Write(data, s, freezeId, f.Reason, f.ExpectedEnd, entries);
            });
        }

        /// <summary>Creates (id 0) or changes a freeze; one left without entries is removed.</summary>
        internal static int Write(StoreData data, Session session, int freezeId, string reason, DateTime expectedEnd, Dictionary<int, DateTime> entries)
        {
            if ((Security.PrivilegesOf(data, session.GetSids(data)) & (int)(Privileges.RecordsManagement | Privileges.Administrator)) == 0)
                throw new AccessDeniedException("The records management privilege is needed.");
            if (string.IsNullOrWhiteSpace(reason))
                throw new ObnevioRepositoryException("A freeze needs a reason.", 9048);
            foreach (int id in entries.Keys)
                Entries.GetVisible(data, session, id);
            RmFreezeRecord f = freezeId > 0 ? RecordRules.Find(data.RmFreezes, r => r.Id == freezeId, "Freeze " + freezeId) : null;
            if (entries.Count == 0)
            {
                if (f != null)
                    data.RmFreezes.Remove(f);
                return freezeId;
            }
            if (f == null)
                data.RmFreezes.Add(f = new RmFreezeRecord { Id = RecordRules.NextId(data.RmFreezes, r => r.Id) });
            f.Reason = reason;
            f.ExpectedEnd = expectedEnd;
            f.Entries = new Dictionary<int, DateTime>(entries);
            return f.Id;
        }
    }
}
