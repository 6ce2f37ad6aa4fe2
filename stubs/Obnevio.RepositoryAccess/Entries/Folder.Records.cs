// Stand-in for the repository client SDK: record series lookups and creation.
using System;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess
{
    public static partial class Folder
    {
        public static RecordSeriesInfo GetRecordSeriesInfo(int seriesId, ISession session)
        {
            RecordSeriesInfo series = Entry.GetEntryInfo(seriesId, session) as RecordSeriesInfo;
            if (series == null)
                throw new ObjectNotFoundException("Record series " + seriesId + " not found.");
            return series;
        }

        /// <summary>Creates a record series with the code in the folder (the root folder or another series) and gives its id.</summary>
        public static int CreateRecordSeries(FolderInfo parent, string name, string code, EntryNameOption option, ISession session)
        {
            Session s = Entries.Of(session);
            int id = s.Store.Write(data =>
            {
                EntryRecord p = Entries.GetVisible(data, s, parent.Id);
                if (p.Id != RepositoryStore.RootFolderId && p.Type != EntryType.RecordSeries)
                    throw new ObnevioRepositoryException("A record series can only be made in the root folder or in another record series.", 9051);
                EntryRecord e = Entries.Create(data, s, parent.Id, name, EntryType.RecordSeries, option);
                RecordRules.Set(data, s, e.Id, RmEntryRecord.Series).Code = code ?? "";
                return e.Id;
            });
            s.Store.Audit(s.UserName, "CreateRecordSeries", id, name);
            return id;
        }
    }
}
