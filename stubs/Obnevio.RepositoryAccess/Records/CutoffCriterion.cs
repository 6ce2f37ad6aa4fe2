// Stand-in for the repository client SDK: static queries of cutoff criteria.
using System;
using System.Linq;
using Obnevio.RepositoryAccess.Store;

namespace Obnevio.RepositoryAccess.Records
{
    public static class CutoffCriterion
    {
        public static CutoffCriterionInfoReader EnumAll(ISession session)
        {
            Session s = Entries.Of(session);
            return new CutoffCriterionInfoReader(s.Store.Read(data => data.RmCutoffs.OrderBy(r => r.Name).Select(r => (ICutoffCriterionInfo)new CutoffCriterionInfo(r, s)).ToList()));
        }

        public static CutoffCriterionInfo GetInfo(int id, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new CutoffCriterionInfo(RecordRules.Find(data.RmCutoffs, r => r.Id == id, "Cutoff criterion " + id), s));
        }

        public static CutoffCriterionInfo GetInfo(string name, ISession session)
        {
            Session s = Entries.Of(session);
            return s.Store.Read(data => new CutoffCriterionInfo(RecordRules.Find(data.RmCutoffs, r => string.Equals(r.Name, name, StringComparison.OrdinalIgnoreCase), "Cutoff criterion " + name), s));
        }

        /// <summary>Creates the criterion; with uniqueName a taken name gets " (2)", " (3)" and so on.</summary>
        public static CutoffCriterionInfo Create(CutoffCriterionInfo info, bool uniqueName, ISession session)
        {
            Session s = Entries.Of(session);
            if (uniqueName)
                info.Name = s.Store.Read(data => RecordsNames.Free(data.RmCutoffs.Select(r => r.Name), info.Name));
            return GetInfo(info.Save(s), s);
        }
    }
}
