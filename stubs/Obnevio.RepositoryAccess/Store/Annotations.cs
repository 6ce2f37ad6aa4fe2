// Stand-in for the repository server: the annotations of pages, as the session may see and change them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obnevio.RepositoryAccess.Store
{
    internal static class Annotations
    {
        /// <summary>
        /// The annotations of a page the session may see, in z-order: a private annotation only
        /// by its creator and the trustees its access list names.
        /// </summary>
        public static List<AnnotationRecord> OfPage(StoreData data, Session session, int entryId, int pageId)
        {
            Entries.Demand(data, session, Entries.GetVisible(data, session, entryId), EntryRights.Rea);
            HashSet<string> sids = session.GetSids(data);
            return data.Annotations
                .Where(a => a.EntryId == entryId && a.PageId == pageId && (!a.IsPrivate || sids.Contains(a.CreatorSid) || a.Trustees.Any(sids.Contains)))
                .OrderBy(a => a.ZOrder).ThenBy(a => a.Id).ToList();
        }

        /// <summary>
        /// Stores the changes of a page's annotations: the records given (new ones, with Id 0, get
        /// an id, their creator and creation time) and the removal of the ids given. Needs the
        /// right to annotate the document.
        /// </summary>
        public static void Save(StoreData data, Session session, int entryId, int pageId, IEnumerable<AnnotationRecord> changed, IEnumerable<int> removed)
        {
            EntryRecord e = Entries.GetVisible(data, session, entryId);
            Entries.Demand(data, session, e, EntryRights.Ann);
            if (!e.Pages.Any(p => p.PageId == pageId))
                throw new ObjectNotFoundException("Page " + pageId + " not found.");
            DateTime now = DateTime.UtcNow;
            foreach (int id in removed)
            {
                data.Annotations.RemoveAll(a => a.Id == id && a.EntryId == entryId);
            }
            foreach (AnnotationRecord a in changed)
            {
                if (a.Id == 0)
                {
                    a.Id = data.NextAnnotationId++;
                    a.CreatorSid = session.GetAccount(data).Sid;
                    a.Created = now;
                    a.EntryId = entryId;
                    a.PageId = pageId;
                }
                a.Modified = now;
                data.Annotations.RemoveAll(x => x.Id == a.Id);
                data.Annotations.Add(a);
            }
            e.Modified = now;
        }
    }
}
