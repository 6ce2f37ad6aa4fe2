// Stand-in for the repository server's records management: record series, folders and records, their cutoff, retention, transfers, freezes and final disposition.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess.Store
{
    /// <summary>
    /// The rules of records management, worked out on the store's records. A record (document) whose
    /// cutoff criterion is 0 follows its record folder's cutoff (criterion, events, cutoff state); one
    /// whose schedule is 0 follows its record folder's schedule and is disposed of with the folder.
    /// </summary>
    internal static class RecordRules
    {
        public const int HomeLocationId = 1;

        public static int NextId<T>(IEnumerable<T> items, Func<T, int> id)
        {
            return items.Select(id).DefaultIfEmpty(0).Max() + 1;
        }

        public static T Find<T>(IEnumerable<T> items, Func<T, bool> match, string what)
        {
            foreach (T item in items)
                if (match(item))
                    return item;
            throw new ObjectNotFoundException(what + " not found.");
        }

        /// <summary>The locations; location 1, the records' own repository, is always there.</summary>
        public static List<RmLocationRecord> Locations(StoreData d)
        {
            if (!d.RmLocations.Any(l => l.Id == HomeLocationId))
                d.RmLocations.Insert(0, new RmLocationRecord { Id = HomeLocationId, Name = "Unassigned" });
            return d.RmLocations;
        }

        public static RmEntryRecord Props(StoreData d, int entryId)
        {
            RmEntryRecord p;
            return d.RmEntries.TryGetValue(entryId, out p) ? p : null;
        }

        public static RmEntryRecord Require(StoreData d, int entryId, int kind)
        {
            RmEntryRecord p = Props(d, entryId);
            if (p == null && !d.Entries.ContainsKey(entryId))
                throw new ObjectNotFoundException("Entry " + entryId + " not found.");
            if (p == null || p.Kind != kind)
                throw new ObnevioRepositoryException("Entry " + entryId + " is not a " + KindName(kind) + ".", 9030);
            return p;
        }

        public static string KindName(int kind)
        {
            return kind == RmEntryRecord.Series ? "record series" : kind == RmEntryRecord.Folder ? "record folder" : "record";
        }

        /// <summary>The nearest record series or record folder above the entry (kind), or null.</summary>
        public static RmEntryRecord Above(StoreData d, int entryId, int kind)
        {
            EntryRecord e;
            if (!d.Entries.TryGetValue(entryId, out e))
                return null;
            while (e.Id != RepositoryStore.RootFolderId && d.Entries.TryGetValue(e.ParentId, out e))
            {
                RmEntryRecord p = Props(d, e.Id);
                if (p != null && p.Kind == kind)
                    return p;
                if (e.Id == RepositoryStore.RootFolderId)
                    break;
            }
            return null;
        }

        /// <summary>The properties whose cutoff applies to p: a record's folder when it has no criterion of its own.</summary>
        public static RmEntryRecord CutoffHolder(StoreData d, RmEntryRecord p)
        {
            if (p.Kind == RmEntryRecord.Record && p.CutoffCriterionId == 0)
                return Above(d, p.EntryId, RmEntryRecord.Folder) ?? p;
            return p;
        }

        public static int ScheduleId(StoreData d, RmEntryRecord p)
        {
            if (p.Kind == RmEntryRecord.Record && p.DispositionScheduleId == 0)
            {
                RmEntryRecord f = Above(d, p.EntryId, RmEntryRecord.Folder);
                return f != null ? f.DispositionScheduleId : 0;
            }
            return p.DispositionScheduleId;
        }

        public static RmCutoffRecord Criterion(StoreData d, int id)
        {
            return id > 0 ? d.RmCutoffs.FirstOrDefault(c => c.Id == id) : null;
        }

        public static RmScheduleRecord Schedule(StoreData d, int id)
        {
            return id > 0 ? d.RmSchedules.FirstOrDefault(s => s.Id == id) : null;
        }

        /// <summary>The freezes on the entry or on a folder above it.</summary>
        public static List<RmFreezeRecord> FreezesOn(StoreData d, int entryId)
        {
            var ids = new HashSet<int>();
            EntryRecord e;
            int id = entryId;
            while (d.Entries.TryGetValue(id, out e))
            {
                ids.Add(e.Id);
                if (e.Id == RepositoryStore.RootFolderId || e.ParentId == e.Id)
                    break;
                id = e.ParentId;
            }
            return d.RmFreezes.Where(f => f.Entries.Keys.Any(ids.Contains)).ToList();
        }

        /// <summary>The frozen entry of the freeze nearest to entryId (the entry itself or a folder above it).</summary>
        public static int OriginOf(StoreData d, RmFreezeRecord f, int entryId)
        {
            EntryRecord e;
            int id = entryId;
            while (d.Entries.TryGetValue(id, out e))
            {
                if (f.Entries.ContainsKey(e.Id))
                    return e.Id;
                if (e.Id == RepositoryStore.RootFolderId || e.ParentId == e.Id)
                    break;
                id = e.ParentId;
            }
            return f.Entries.Keys.FirstOrDefault();
        }

        public static void DemandNotFrozen(StoreData d, int entryId)
        {
            if (FreezesOn(d, entryId).Count > 0)
                throw new ObnevioRepositoryException("Entry " + entryId + " is frozen.", 9031);
        }

        /// <summary>The date the criterion's events make critical: the first event date when any event will do, else the last once all have happened.</summary>
        public static DateTime CriticalEventDate(StoreData d, RmEntryRecord p)
        {
            RmEntryRecord h = CutoffHolder(d, p);
            RmCutoffRecord c = Criterion(d, h.CutoffCriterionId);
            if (c == null || c.EventIds.Count == 0)
                return default(DateTime);
            var dates = c.EventIds.Where(h.EventDates.ContainsKey).Select(id => h.EventDates[id]).ToList();
            if (dates.Count == 0 || (!c.AnyEvent && dates.Count < c.EventIds.Count))
                return default(DateTime);
            return c.AnyEvent ? dates.Min() : dates.Max();
        }

        /// <summary>The first date of the cycle (end of a listed month, or a listed day of the week) on or after the date.</summary>
        public static DateTime NextCycleDate(StoreData d, int cycleId, DateTime from)
        {
            RmCycleRecord cycle = d.RmCycles.FirstOrDefault(c => c.Id == cycleId);
            if (cycle == null || cycle.Items.Count == 0)
                return default(DateTime);
            from = from.Date;
            for (int i = 0; i < 800; i++)
            {
                DateTime day = from.AddDays(i);
                if (cycle.Type == (int)Records.CalendarCycleType.Weekly
                    ? cycle.Items.Any(item => item.Key == (int)day.DayOfWeek)
                    : day.AddDays(1).Month != day.Month && cycle.Items.Any(item => item.Key == day.Month))
                    return day;
            }
            return default(DateTime);
        }

        /// <summary>When the entry becomes eligible for cutoff, by its criterion; the default date when that is not known yet.</summary>
        public static DateTime CutoffEligibility(StoreData d, RmEntryRecord p, Dictionary<int, DateTime> eventDates = null)
        {
            RmEntryRecord h = CutoffHolder(d, p);
            RmCutoffRecord c = Criterion(d, h.CutoffCriterionId);
            if (c == null)
                return default(DateTime);
            if (eventDates != null)
            {
                h = Copy(h);
                h.EventDates = eventDates;
            }
            DateTime start = h.Kind == RmEntryRecord.Folder ? (h.IsClosed ? h.ClosedDate : default(DateTime)) : h.FilingDate;
            DateTime ced = CriticalEventDate(d, h);
            switch ((Records.RetentionType)c.Type)
            {
                case Records.RetentionType.Time:
                    return start == default(DateTime) ? start : NextCycleDate(d, c.CycleId, start);
                case Records.RetentionType.Event:
                    return ced;
                case Records.RetentionType.TimeAndEvent:
                    return ced == default(DateTime) ? ced : NextCycleDate(d, c.CycleId, ced);
                case Records.RetentionType.Interval:
                    return start == default(DateTime) ? start : start.Date.AddMonths(c.Interval);
                case Records.RetentionType.IntervalAndEvent:
                    return ced == default(DateTime) ? ced : ced.Date.AddMonths(c.Interval);
                default:
                    return default(DateTime);
            }
        }

        public static bool IsCutoff(StoreData d, RmEntryRecord p)
        {
            return CutoffHolder(d, p).IsCutoff;
        }

        public static DateTime CutoffDate(StoreData d, RmEntryRecord p)
        {
            return CutoffHolder(d, p).CutoffDate;
        }

        public static bool IsEligibleForCutoff(StoreData d, RmEntryRecord p)
        {
            DateTime elig = CutoffEligibility(d, p);
            return !IsCutoff(d, p) && elig != default(DateTime) && elig <= DateTime.Now;
        }

        /// <summary>The schedule in force: the alternate one once its trigger event has happened.</summary>
        public static int ActiveScheduleId(StoreData d, RmEntryRecord p)
        {
            RmScheduleRecord s = Schedule(d, ScheduleId(d, p));
            if (s == null)
                return 0;
            if (s.AltScheduleId > 0 && p.TriggerDate != default(DateTime))
                return s.AltScheduleId;
            return s.Id;
        }

        /// <summary>The date retention counts from: the alternate trigger date, else the cutoff date.</summary>
        public static DateTime RetentionStart(StoreData d, RmEntryRecord p, DateTime? cutoffDate = null)
        {
            RmScheduleRecord s = Schedule(d, ScheduleId(d, p));
            if (s != null && s.AltScheduleId > 0 && p.TriggerDate != default(DateTime))
                return p.TriggerDate.Date;
            if (cutoffDate.HasValue)
                return cutoffDate.Value.Date;
            return IsCutoff(d, p) ? CutoffDate(d, p).Date : default(DateTime);
        }

        public static List<RmTransferRecord> Transfers(RmScheduleRecord s)
        {
            return s == null ? new List<RmTransferRecord>() : s.Transfers.OrderBy(t => t.Index).ToList();
        }

        /// <summary>When each transfer of the active schedule is due, counted from the retention start.</summary>
        public static List<KeyValuePair<RmTransferRecord, DateTime>> TransferDue(StoreData d, RmEntryRecord p, DateTime? cutoffDate = null)
        {
            var due = new List<KeyValuePair<RmTransferRecord, DateTime>>();
            RmScheduleRecord s = Schedule(d, ActiveScheduleId(d, p));
            DateTime start = RetentionStart(d, p, cutoffDate);
            if (s == null || start == default(DateTime))
                return due;
            DateTime at = start.AddMonths(s.RetentionMonths);
            foreach (RmTransferRecord t in Transfers(s))
            {
                due.Add(new KeyValuePair<RmTransferRecord, DateTime>(t, at));
                at = at.AddMonths(t.RetentionMonths);
            }
            return due;
        }

        public static DateTime FinalDispositionEligibility(StoreData d, RmEntryRecord p, DateTime? cutoffDate = null)
        {
            RmScheduleRecord s = Schedule(d, ActiveScheduleId(d, p));
            DateTime start = RetentionStart(d, p, cutoffDate);
            if (s == null || start == default(DateTime) || s.FinalDisposition == (int)Records.DispositionType.Keep)
                return default(DateTime);
            return start.AddMonths(s.RetentionMonths + s.Transfers.Sum(t => t.RetentionMonths));
        }

        public static bool IsEligibleForFinalDisposition(StoreData d, RmEntryRecord p)
        {
            DateTime elig = FinalDispositionEligibility(d, p);
            return elig != default(DateTime) && elig <= DateTime.Now && p.DispositionState != (int)Records.DispositionState.Confirmed;
        }

        /// <summary>The next transfer not yet confirmed, if it is due.</summary>
        public static RmTransferRecord DueTransfer(StoreData d, RmEntryRecord p)
        {
            foreach (var due in TransferDue(d, p))
                if (!p.TransferDates.ContainsKey(due.Key.Id))
                    return due.Value <= DateTime.Now ? due.Key : null;
            return null;
        }

        /// <summary>The next review of the vital record after a review on the date, by its record folder's review cycle or interval; the default date when the folder sets no review.</summary>
        public static DateTime NextReview(StoreData d, int recordId, DateTime reviewDate)
        {
            RmEntryRecord folder = Above(d, recordId, RmEntryRecord.Folder);
            if (folder.ReviewCycleId > 0)
                return NextCycleDate(d, folder.ReviewCycleId, reviewDate.Date.AddDays(1));
            switch ((Records.ReviewIntervalUnit)folder.ReviewUnit)
            {
                case Records.ReviewIntervalUnit.Days: return reviewDate.Date.AddDays(folder.ReviewInterval);
                case Records.ReviewIntervalUnit.Weeks: return reviewDate.Date.AddDays(7 * folder.ReviewInterval);
                case Records.ReviewIntervalUnit.Months: return reviewDate.Date.AddMonths(folder.ReviewInterval);
                case Records.ReviewIntervalUnit.Years: return reviewDate.Date.AddYears(folder.ReviewInterval);
                default: return default(DateTime);
            }
        }

        /// <summary>
        /// Whether the entry is in the records state a search names: RecordFolder or Record (what it
        /// is), EligibleForCutoff, EligibleForDisposition, Frozen (a freeze is put on the entry
        /// itself), ReviewDue (a vital record whose next review has come) or InUse (checked out).
        /// </summary>
        public static bool HasState(StoreData d, EntryRecord e, string state)
        {
            RmEntryRecord p = Props(d, e.Id);
            switch (state.ToLowerInvariant())
            {
                case "recordfolder": return p != null && p.Kind == RmEntryRecord.Folder;
                case "record": return p != null && p.Kind == RmEntryRecord.Record;
                case "eligibleforcutoff": return p != null && p.Kind != RmEntryRecord.Series && IsEligibleForCutoff(d, p);
                case "eligiblefordisposition": return p != null && p.Kind != RmEntryRecord.Series && IsEligibleForFinalDisposition(d, p) && FreezesOn(d, e.Id).Count == 0;
                case "frozen": return d.RmFreezes.Any(f => f.Entries.ContainsKey(e.Id));
                case "reviewdue":
                    if (p == null || p.Kind != RmEntryRecord.Record)
                        return false;
                    DateTime next = NextReview(d, e.Id, p.LastReviewDate != default(DateTime) ? p.LastReviewDate : p.FilingDate);
                    return next != default(DateTime) && next <= DateTime.Today;
                case "inuse": return e.LockOwnerSid != null;
                default: throw new ObnevioRepositoryException("Unknown records state " + state + ".", 21);
            }
        }

        /// <summary>The records in the folder that have a schedule of their own (they are disposed of on their own).</summary>
        public static IEnumerable<RmEntryRecord> IndependentRecords(StoreData d, int folderId)
        {
            return Entries.Descendants(d, folderId).Select(e => Props(d, e.Id))
                .Where(p => p != null && p.Kind == RmEntryRecord.Record && p.DispositionScheduleId != 0 && Above(d, p.EntryId, RmEntryRecord.Folder)?.EntryId == folderId)
                .ToList();
        }

        public static RmEntryRecord Copy(RmEntryRecord p)
        {
            var c = (RmEntryRecord)p.Clone();
            c.EventDates = new Dictionary<int, DateTime>(p.EventDates);
            c.TransferDates = new Dictionary<int, DateTime>(p.TransferDates);
            return c;
        }

        /// <summary>Records management changes, the definitions included, need the records management privilege.</summary>
        internal static void DemandManage(StoreData d, Session session)
        {
            if ((Security.PrivilegesOf(d, session.GetSids(d)) & (int)(Privileges.RecordsManagement | Privileges.Administrator)) == 0)
                throw new AccessDeniedException("The records management privilege is needed.");
        }

        /// <summary>Writes changed properties, refusing what the entry's state does not allow.</summary>
        public static void Save(StoreData d, Session session, RmEntryRecord changed)
        {
            RmEntryRecord old = Require(d, changed.EntryId, changed.Kind);
            Entries.Demand(d, session, Entries.Get(d, changed.EntryId), EntryRights.WMe);
            bool onlyReview = old.IsClosed == changed.IsClosed && old.CutoffCriterionId == changed.CutoffCriterionId
                && old.DispositionScheduleId == changed.DispositionScheduleId && old.TriggerDate == changed.TriggerDate
                && old.EventDates.Count == changed.EventDates.Count && !old.EventDates.Except(changed.EventDates).Any()
                && old.FilingDate == changed.FilingDate;
            if (!onlyReview)
                DemandNotFrozen(d, changed.EntryId);
            if (old.IsClosed && !changed.IsClosed && old.IsCutoff)
                throw new ObnevioRepositoryException("A record folder that has been cut off cannot be reopened.", 9032);
            if (old.IsCutoff && (old.CutoffCriterionId != changed.CutoffCriterionId || old.EventDates.Count != changed.EventDates.Count || old.EventDates.Except(changed.EventDates).Any()))
                throw new ObnevioRepositoryException("The cutoff of an entry that has been cut off cannot change.", 9033);
            if (changed.CutoffCriterionId != 0 && Criterion(d, changed.CutoffCriterionId) == null)
                throw new ObjectNotFoundException("Cutoff criterion " + changed.CutoffCriterionId + " not found.");
            if (changed.DispositionScheduleId != 0 && Schedule(d, changed.DispositionScheduleId) == null)
                throw new ObjectNotFoundException("Disposition schedule " + changed.DispositionScheduleId + " not found.");
            if (changed.IsClosed && !old.IsClosed)
                changed.ClosedDate = DateTime.Now;
            if (!changed.IsClosed)
                changed.ClosedDate = default(DateTime);
            // Cutoff, transfers and disposition are the server's own: properties read before them keep what they became.
            RmEntryRecord saved = Copy(changed);
            saved.IsCutoff = old.IsCutoff;
            saved.CutoffDate = old.CutoffDate;
            saved.LocationId = old.LocationId;
            saved.DispositionState = old.DispositionState;
            saved.DispositionDate = old.DispositionDate;
            saved.TransferDates = new Dictionary<int, DateTime>(old.TransferDates);
            d.RmEntries[changed.EntryId] = saved;
        }

        /// <summary>Makes the entry a record series, record folder or record, with the defaults of the series or folder above it.</summary>
        public static RmEntryRecord Set(StoreData d, Session session, int entryId, int kind)
        {
            DemandManage(d, session);
            EntryRecord e = Entries.GetVisible(d, session, entryId);
            RmEntryRecord p = Props(d, entryId);
            if (p != null && p.Kind == kind)
                return p;
            if (p != null)
                throw new ObnevioRepositoryException("Entry " + entryId + " is already a " + KindName(p.Kind) + ".", 9034);
            if (kind == RmEntryRecord.Record && Above(d, entryId, RmEntryRecord.Folder) == null)
                throw new ObnevioRepositoryException("A record must be in a record folder.", 9035);
            p = new RmEntryRecord { EntryId = entryId, Kind = kind, FilingDate = DateTime.Now };
            RmEntryRecord parent = kind == RmEntryRecord.Folder ? Above(d, entryId, RmEntryRecord.Series) : null;
            if (parent != null)
            {
                p.Authority = parent.Authority;
                p.IsPermanent = parent.IsPermanent;
                p.ReviewCycleId = parent.ReviewCycleId;
                p.ReviewInterval = parent.ReviewInterval;
                p.ReviewUnit = parent.ReviewUnit;
                p.CutoffCriterionId = parent.CutoffCriterionId;
                p.DispositionScheduleId = parent.DispositionScheduleId;
            }
            d.RmEntries[entryId] = p;
            if (kind == RmEntryRecord.Folder)
                FileRecords(d, entryId);
            return p;
        }

        /// <summary>
        /// Files the documents that are not records yet, the entry and those under it, as records when a record
        /// folder is above them, filed now: when a folder becomes a record folder, and when an entry is created,
        /// imported, copied or moved into a folder.
        /// </summary>
        public static void FileRecords(StoreData d, int entryId)
        {
            foreach (EntryRecord doc in new[] { Entries.Get(d, entryId) }.Concat(Entries.Descendants(d, entryId))
                .Where(x => x.Type == EntryType.Document && Props(d, x.Id) == null && Above(d, x.Id, RmEntryRecord.Folder) != null).ToList())
                d.RmEntries[doc.Id] = new RmEntryRecord { EntryId = doc.Id, Kind = RmEntryRecord.Record, FilingDate = DateTime.Now };
        }

        public static void Unset(StoreData d, Session session, int entryId, int kind)
        {
            DemandManage(d, session);
            RmEntryRecord p = Require(d, entryId, kind);
            DemandNotFrozen(d, entryId);
            if (p.IsCutoff)
                throw new ObnevioRepositoryException("An entry that has been cut off stays a " + KindName(kind) + ".", 9036);
            d.RmEntries.Remove(entryId);
            if (kind == RmEntryRecord.Folder)
                foreach (EntryRecord doc in Entries.Descendants(d, entryId).ToList())
                    if (Props(d, doc.Id)?.Kind == RmEntryRecord.Record && Above(d, doc.Id, RmEntryRecord.Folder) == null)
                        d.RmEntries.Remove(doc.Id);
        }

        /// <summary>Cuts off a record folder or record that is eligible for cutoff; a folder is closed with it.</summary>
        public static void Cutoff(StoreData d, Session session, int entryId)
        {
            DemandManage(d, session);
            RmEntryRecord p = Props(d, entryId);
            if (p == null || p.Kind == RmEntryRecord.Series)
                throw new ObnevioRepositoryException("Entry " + entryId + " is not a record folder or record.", 9030);
            DemandNotFrozen(d, entryId);
            if (IsCutoff(d, p))
                throw new ObnevioRepositoryException("Entry " + entryId + " has already been cut off.", 9037);
            if (!IsEligibleForCutoff(d, p))
                throw new ObnevioRepositoryException("Entry " + entryId + " is not eligible for cutoff.", 9038);
            RmEntryRecord h = CutoffHolder(d, p);
            h.IsCutoff = true;
            h.CutoffDate = DateTime.Now;
            if (h.Kind == RmEntryRecord.Folder && !h.IsClosed)
            {
                h.IsClosed = true;
                h.ClosedDate = h.CutoffDate;
            }
        }

        public static void UnCutoff(StoreData d, Session session, int entryId)
        {
            DemandManage(d, session);
            RmEntryRecord p = Props(d, entryId);
            if (p == null || p.Kind == RmEntryRecord.Series)
                throw new ObnevioRepositoryException("Entry " + entryId + " is not a record folder or record.", 9030);
            DemandNotFrozen(d, entryId);
            RmEntryRecord h = CutoffHolder(d, p);
            if (!h.IsCutoff)
                throw new ObnevioRepositoryException("Entry " + entryId + " has not been cut off.", 9039);
            if (h.LocationId != HomeLocationId || h.TransferDates.Count > 0)
                throw new ObnevioRepositoryException("Entry " + entryId + " has been transferred and cannot be un-cut off.", 9040);
            h.IsCutoff = false;
            h.CutoffDate = default(DateTime);
        }

        /// <summary>Records a transfer of the entry's active schedule that is due.</summary>
        public static void ConfirmTransfer(StoreData d, Session session, int entryId, int transferId)
        {
            DemandManage(d, session);
            RmEntryRecord p = Props(d, entryId);
            if (p == null || p.Kind == RmEntryRecord.Series)
                throw new ObnevioRepositoryException("Entry " + entryId + " is not a record folder or record.", 9030);
            DemandNotFrozen(d, entryId);
            var due = TransferDue(d, p).FirstOrDefault(t => t.Key.Id == transferId);
            if (due.Key == null)
                throw new ObjectNotFoundException("Transfer " + transferId + " is not in the entry's disposition schedule.");
            if (p.TransferDates.ContainsKey(transferId))
                throw new ObnevioRepositoryException("Transfer " + transferId + " has already been confirmed.", 9041);
            if (due.Value > DateTime.Now)
                throw new ObnevioRepositoryException("Entry " + entryId + " is not eligible for this transfer.", 9042);
            p.TransferDates[transferId] = DateTime.Now;
            p.LocationId = due.Key.LocationId;
        }

        /// <summary>Carries out the final disposition of an eligible record folder or record: destroys it (or its contents, keeping the metadata) or accessions it.</summary>
        public static bool ConfirmFinalDisposition(StoreData d, Session session, int entryId)
        {
            DemandManage(d, session);
            RmEntryRecord p = Props(d, entryId);
            if (p == null || p.Kind == RmEntryRecord.Series)
                throw new ObnevioRepositoryException("Entry " + entryId + " is not a record folder or record.", 9030);
            DemandNotFrozen(d, entryId);
            if (!IsEligibleForFinalDisposition(d, p))
                throw new ObnevioRepositoryException("Entry " + entryId + " is not eligible for final disposition.", 9043);
            RmScheduleRecord s = Schedule(d, ActiveScheduleId(d, p));
            var entries = new List<int> { entryId };
            entries.AddRange(Entries.Descendants(d, entryId).Select(e => e.Id));
            bool keepEntries = s.FinalDisposition == (int)Records.DispositionType.Accession || s.DispositionAction != (int)Records.RetentionInstructions.Destroy;
            if (s.DispositionAction != (int)Records.RetentionInstructions.RetainAllData)
                foreach (int id in entries)
                {
                    EntryRecord e = Entries.Get(d, id);
                    e.Pages.Clear();
                    e.Edoc = null;
                }
            if (!keepEntries)
            {
                foreach (int id in entries)
                {
                    d.Entries.Remove(id);
                    d.RmEntries.Remove(id);
                }
                return true;
            }
            p.DispositionState = (int)Records.DispositionState.Confirmed;
            p.DispositionDate = DateTime.Now;
            if (s.FinalDisposition == (int)Records.DispositionType.Accession && s.FinalLocationId > 0)
                p.LocationId = s.FinalLocationId;
            RmEntryRecord folder = p.Kind == RmEntryRecord.Record ? Above(d, entryId, RmEntryRecord.Folder) : null;
            if (folder != null && folder.DispositionState == (int)Records.DispositionState.Indeterminate)
                folder.DispositionState = (int)Records.DispositionState.Partial;
            return false;
        }
    }
}
