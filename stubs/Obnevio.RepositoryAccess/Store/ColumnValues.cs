// Stand-in for the repository server: the value of a system column for an entry.
using System;
using System.Linq;

namespace Obnevio.RepositoryAccess.Store
{
    internal static class ColumnValues
    {
        public static object Get(StoreData data, EntryListingBase listing, EntryRecord e, SystemColumn column)
        {
            EntryRecord target = null;
            if (e.Type == EntryType.Shortcut)
                data.Entries.TryGetValue(e.TargetId, out target);
            TemplateRecord template = data.Templates.FirstOrDefault(t => t.Id == e.TemplateId);
            RmEntryRecord rm = RecordRules.Props(data, e.Id);
            if (rm != null && rm.Kind == RmEntryRecord.Series)
                rm = null;
            switch (column)
            {
                case SystemColumn.Id: return e.Id;
                case SystemColumn.Name:
                case SystemColumn.DisplayName: return e.Name;
                case SystemColumn.EntryType: return e.Type;
                case SystemColumn.LinkType: return e.Type;
                case SystemColumn.ParentId: return e.ParentId;
                case SystemColumn.FullPath: return Entries.PathOf(data, e);
                case SystemColumn.PathToParent:
                    EntryRecord parent;
                    return data.Entries.TryGetValue(e.ParentId, out parent) ? Entries.PathOf(data, parent) : "\\";
                case SystemColumn.Flags: return e.Flags;
                case SystemColumn.TemplateName: return template != null ? template.Name : "";
                case SystemColumn.TemplateId: return e.TemplateId;
                case SystemColumn.TemplateColor: return template != null ? template.Color : "";
                case SystemColumn.VolumeName: return e.VolumeName;
                case SystemColumn.CreationTime: return e.Created;
                case SystemColumn.LastModificationTime: return e.Modified;
                case SystemColumn.PageCount: return e.Pages.Count;
                case SystemColumn.HighestPageNum: return e.Pages.Count;
                case SystemColumn.NumberOfPagesOcred:
                    if (e.Type != EntryType.Document || e.Pages.Count == 0) return OcrState.NotApplicable;
                    int withText = e.Pages.Count(p => p.HasText);
                    return withText == 0 ? OcrState.NoPages : withText == e.Pages.Count ? OcrState.AllPages : OcrState.SomePages;
                case SystemColumn.MimeType: return e.Edoc != null ? e.Edoc.MimeType : "";
                case SystemColumn.Extension: return e.Edoc != null ? e.Edoc.Extension : "";
                case SystemColumn.Permissions: return (EntryRights)listing.Rights[e.Id];
                case SystemColumn.VersionNumber: return e.Versions.Count == 0 ? 0 : e.Versions.Max(v => v.Version);
                case SystemColumn.IsLatestVersion: return true;
                case SystemColumn.HasChildFolders: return Entries.Children(data, e.Id).Any(c => c.Type == EntryType.Folder || c.Type == EntryType.RecordSeries);
                case SystemColumn.HitCount:
                    int hits;
                    return listing.HitCounts.TryGetValue(e.Id, out hits) ? hits : 0;
                case SystemColumn.RelevanceRanking:
                    int rank;
                    return listing.HitCounts.TryGetValue(e.Id, out rank) ? rank : 0;
                case SystemColumn.IsIndexed: return e.Pages.Any(p => p.HasText);
                case SystemColumn.IsNotIndexable: return false;
                case SystemColumn.CreatorSid: return e.CreatorSid;
                case SystemColumn.CreatorName: return Entries.AccountName(data, e.CreatorSid);
                case SystemColumn.OwnerSid: return e.CreatorSid;
                case SystemColumn.OwnerName: return Entries.AccountName(data, e.CreatorSid);
                case SystemColumn.ModifierSid: return e.ModifierSid;
                case SystemColumn.ModifierName: return Entries.AccountName(data, e.ModifierSid);
                case SystemColumn.Tags: return e.Tags.Count > 0;
                case SystemColumn.Uuid: return e.Uuid;
                case SystemColumn.ElectronicSize: return e.Edoc != null ? e.Edoc.Size : 0L;
                case SystemColumn.TotalDocumentSize: return (e.Edoc != null ? e.Edoc.Size : 0L) + e.Pages.Sum(p => p.ImageSize);
                case SystemColumn.Comment: return e.Comment;
                case SystemColumn.LockOwnerName:
                case SystemColumn.CheckedOutByName: return e.LockOwnerSid != null ? Entries.AccountName(data, e.LockOwnerSid) : "";
                case SystemColumn.LockOwnerSid:
                case SystemColumn.CheckedOutBySid: return e.LockOwnerSid != null ? new LfPortable.Security.Principal.LFSecurityIdentifier(e.LockOwnerSid) : null;
                case SystemColumn.LockType: return e.LockOwnerSid != null ? LockType.CheckedOut : LockType.None;
                case SystemColumn.EntryInfoEntryLocked: return e.LockOwnerSid != null ? Entries.AccountName(data, e.LockOwnerSid) : "";
                case SystemColumn.IsLocked:
                case SystemColumn.IsCheckedOut: return e.LockOwnerSid != null;
                case SystemColumn.Versioned: return e.IsVersioned;
                case SystemColumn.EdocLastModified: return e.Edoc != null ? (object)e.Edoc.Modified : null;
                case SystemColumn.HasElectronicDocument: return e.Edoc != null;
                case SystemColumn.HasText: return e.Pages.Any(p => p.HasText);
                case SystemColumn.HasImage: return e.Pages.Any(p => p.HasImage);
                case SystemColumn.HasThumbnail: return e.Pages.Any(p => p.HasImage);
                case SystemColumn.TargetId: return e.Type == EntryType.Shortcut ? e.TargetId : e.Id;
                case SystemColumn.TargetType: return target != null ? target.Type : e.Type;
                case SystemColumn.IsLinked: return e.Type == EntryType.Shortcut;
                case SystemColumn.RecordContainerEntryId: return 0;
                case SystemColumn.DocumentSignatureCount: return data.Signatures.Count(s => s.EntryId == e.Id);
                case SystemColumn.HasSignatures: return data.Signatures.Any(s => s.EntryId == e.Id);
                case SystemColumn.HasNoSignatures: return !data.Signatures.Any(s => s.EntryId == e.Id);
                case SystemColumn.IsRecord: return e.Type == EntryType.RecordSeries;
                case SystemColumn.IsPulledForDisposition: return false;
                case SystemColumn.PDFFlag: return e.Edoc != null ? e.Edoc.Extension : null;
                case SystemColumn.RecordFolderDepth: return RecordRules.Props(data, e.Id)?.Kind == RmEntryRecord.Folder ? (object)e.Id : null;
                case SystemColumn.RsIsEligibleForCutoff: return rm != null ? (object)RecordRules.IsEligibleForCutoff(data, rm) : null;
                case SystemColumn.RsCutoffAfter: return Date(rm != null ? RecordRules.CutoffEligibility(data, rm) : default(DateTime));
                case SystemColumn.RsIsVital:
                    RmEntryRecord reviewed = rm != null && rm.Kind == RmEntryRecord.Record ? RecordRules.Above(data, e.Id, RmEntryRecord.Folder) : rm;
                    return reviewed != null ? (object)(reviewed.ReviewCycleId != 0 || reviewed.ReviewInterval != 0) : null;
                case SystemColumn.StBlDispositionCategoryName: return rm != null ? RecordRules.Schedule(data, RecordRules.ActiveScheduleId(data, rm))?.Name : null;
                case SystemColumn.StDispositionDue: return Date(rm != null ? RecordRules.FinalDispositionEligibility(data, rm) : default(DateTime));
                default: return null;
            }
        }

        /// <summary>A records date (kept in local time) as listings hand dates, in UTC; null when it is not known.</summary>
        static object Date(DateTime date)
        {
            return date == default(DateTime) ? null : (object)date.ToUniversalTime();
        }
    }
}
